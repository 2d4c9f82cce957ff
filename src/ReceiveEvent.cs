/// <summary>
/// Callback signature that takes a ResponseData and returns nothing.
/// </summary>
public delegate void ReceiveEvent( ResponseData dt );
