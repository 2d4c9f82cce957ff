/// <summary>
/// Accumulates points per character number: Add sums pt into the FavParam whose cn matches, or
/// appends a new FavInfo when none does, and Clear empties the list.
/// </summary>
public class FavParam
{
    public int cn { get; set; }
    public int point { get; set; }
}

public class FavInfo
{
    public FavParam chara;
}

//-------------------------------------------------------------------------------
// 親愛度リスト
public class FavParamList
{
    public FavParamList()
    {
        friendly = new System.Collections.Generic.List<FavInfo>();
    }

    public System.Collections.Generic.List<FavInfo> friendly { get; set; }

    /// <summary>
    /// キャラと親愛度を追加.
    /// </summary>
    public void Add(int chCN, int pt)
    {
        // This is a linear search. Adding only through Add keeps one entry per cn, and a negative
        // pt lowers that entry's total.
        for (int i = 0; i < friendly.Count; ++i)
        {
            if (friendly[i].chara.cn == chCN)
            {
                friendly[i].chara.point += pt;
                return;
            }
        }
        FavInfo info = new FavInfo();
        info.chara = new FavParam();
        info.chara.cn = chCN;
        info.chara.point = pt;

        friendly.Add(info);
    }

    /// <summary>
    /// リストクリア.
    /// </summary>
    public void Clear()
    {
        friendly.Clear();
    }
}
