/// <summary>
/// Called when a request has finished, with the action the reply (or its popups) ended in.
/// </summary>
public delegate void APIResult( EAction act );
