/// <summary>
/// サーバーからクライアントへのデバッグ情報
/// </summary>
public class ResponseDebug {
    /// <summary>
    /// Debug text sent by the server to the client.
    /// </summary>
    public string trace { get; set; }
    public string message { get; set; }
}
