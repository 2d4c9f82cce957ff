/// <summary>
/// Server state; ResponseData.ServerModeError casts mode to EServerState.
/// </summary>
public class ServerStatus {
	public int mode { get; set; }
	public string time { get; set; }
	public string type { get; set; }
}
