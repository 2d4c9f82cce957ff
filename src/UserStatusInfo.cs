/// <summary>
/// Holds the user status reached as UserInfo.status. ap carries current, maximum and recovery
/// values, party gives the main party number, and times stay as unparsed strings.
/// </summary>
public class ApInfo {
    public int now { get; set; }
    public int max { get; set; }
    public string recv_last { get; set; }
    public int recv_itv { get; set; }
    public int recv_val { get; set; }
    public string recv_max { get; set; }
}

public class MainParty {
    public int main_no { get; set; }
}

public class UserStatusInfo {
    public ApInfo ap { get; set; }
    public int rank { get; set; }
    public int rank_exp { get; set; }
    public MainParty party { get; set; }
    public string last_login { get; set; }
    public string last_access { get; set; }
    public int account { get; set; }
}
