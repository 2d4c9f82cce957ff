/// <summary>
/// API情報
/// </summary>
public class ResponseAPI {
    /// <summary>
    /// Cast to EAPIState by ResponseData.APIError; purchase_result carries its own separate status
    /// for purchases.
    /// </summary>
    public int status { get; set; }
    public long seq { get; set; }
    public string error_code { get; set; }
    public ComposeResult compose_result { get; set; }
    public PurchaseState purchase_result { get; set; }

    public class ComposeResult {
        public int forge { get; set; }
    }
    public class PurchaseState {
        public int status { get; set; }
    }
}
