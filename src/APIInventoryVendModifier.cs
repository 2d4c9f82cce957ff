/*
 * Builds the sell request for inventory/VendModifier. Init turns each InventoryModifier into a cn
 * and count pair in Info.modifier, which GetResJson serializes.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class APIInventoryVendModifier : APIBase
{
    class Info
    {
        public class IDList
        {
            // アイテムのマスタＩＤ(Catalog.cn)
            public int cn { get; set; }

            // 売る数
            public int count { get; set; }
        }
        // 売るアイテムリスト
        public List<IDList> modifier = new List<IDList>();
    }
    Info m_sInfo = new Info();

    public APIInventoryVendModifier() : base() { }

    public void Init(InventoryModifier[] list)
    {
        // list must be non-null. Entries are appended, so a second Init adds to the first list
        // rather than replacing it.
        for (int i = 0; i < list.Length; ++i)
        {
            Info.IDList ins = new Info.IDList();

            ins.cn = list[i].cn;

            ins.count = list[i].count;

            m_sInfo.modifier.Add(ins);
        }
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "inventory/VendModifier";
    }

    public override IEnumerator Receive(ResponseData data)
    {
        // Ends at once, so nothing from the response is stored.
        yield break;
    }
}
