/// <summary>
/// Session state; ResponseData.SessionError casts status to ESessionState.
/// </summary>
public class SessionInfo {
    public int id { get; set; }
    public int counter { get; set; }
    public int status { get; set; }
}
