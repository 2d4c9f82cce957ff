using System.Collections.Generic;

/// <summary>
/// 汎用URL一覧
/// </summary>
public class URLInfoList {
    /// <summary>
    /// key:ParamName
    /// value:URL
    /// </summary>
    public Dictionary<string, string> list { get; set; }

    /// <summary>
    /// 指定URLパラメータ名のURLを返す
    /// </summary>
    /// <param name="key">URLパラメータ名</param>
    /// <returns></returns>
    public string Find(string key)
    {
        // TryGetValue overwrites url. An unknown key returns null, not string.Empty.
        string url = string.Empty;
        this.list.TryGetValue(key, out url);
        return url;
    }
}
