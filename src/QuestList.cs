/*
 * Declares the data shapes used in battle requests. DropInfo groups DropTreasureInfo and
 * DropItemInfo lists, and UseInfo lists consumed items by item_cn and item_count.
 */
using LitJson;
public class DropTreasureInfo{
    public int wave_no { get; set; }
    public int forward_no { get; set; }
}

public class DropItemInfo{
        public int cn { get; set; }   // マスターのカタログ番号
        public int total_count { get; set; } //　ドロップ量
}

/// <summary>
/// Either list may be null, and LitJson then writes it as null.
/// </summary>
public class DropInfo
{
    public System.Collections.Generic.List<DropTreasureInfo> treasure { get; set; }
    public System.Collections.Generic.List<DropItemInfo> item { get; set; }
}

public class UseInfo
{
    public System.Collections.Generic.List<Item> item { get; set; }

    public class Item {
        public int item_cn { get; set; }  // アイテムのマスターのカタログ番号
        public int item_count { get; set;}   // 消費量
    }
}
