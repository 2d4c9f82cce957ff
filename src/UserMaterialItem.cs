/*
 * Pairs an inventory material with its master record, and GetList builds such pairs for every
 * owned material that has a master entry. The nested NewInfo keeps "new" flags in PlayerPrefs as
 * bits, 32 material cns per int key. Regist sets a flag for a material not yet in the inventory,
 * and Check reports the flag and clears it.
 */
using System.Collections.Generic;

public class UserMaterialItem
{
    public InventoryMaterialInfo m_userMaterial;
    public Master.MaterialInfo m_masterMaterial;
   
    //----------------------------------------
    // 見た機能
    public class NewInfo
    {
        const string saveNameHeader = "NewMats_";
        public static bool Regist(int cn)
        {
            if (GameStateManager.Inventory == null
                || GameStateManager.Inventory.material == null
                || GameStateManager.Inventory.GetMaterial(cn) != null)
            {
                // No flag is set when inventory data is missing or the material is already owned,
                // so only a first acquisition marks it.
                return false;
            }
            // Bit address, e.g. cn 70 gives key NewMats_2 and bit 1<<6 (64).
            int header = cn / 32;
            int search = 0x01 << (cn % 32);

            int bit = UnityEngine.PlayerPrefs.GetInt(saveNameHeader + header, 0) | search;

            UnityEngine.PlayerPrefs.SetInt(saveNameHeader + header, bit);
            return true;
        }
        public static bool Check(int cn)
        {
            int header = cn / 32;
            int search = 0x01 << (cn % 32);
            string key = (saveNameHeader + header.ToString());
            if (!UnityEngine.PlayerPrefs.HasKey(key)) { return false; }// データがないならない

            // 存在チェック
            int data = UnityEngine.PlayerPrefs.GetInt(key, 0);
            // A found flag is cleared below, so Check returns true for it only once.
            bool findFlag = (data & search) != 0;

            if (findFlag)
            {
                if (data == cn)
                {
                    // 削除
                    UnityEngine.PlayerPrefs.DeleteKey(key);
                }
                else
                {
                    // 更新
                    UnityEngine.PlayerPrefs.SetInt(key, (data & ~search));
                }
            }
            return findFlag;
        }
    }
    /// <summary>
    /// アイテムクラスコンストラクタ
    /// </summary>
    public UserMaterialItem(InventoryMaterialInfo user, Master.MaterialInfo master = null)
    {
        // Falls back to the master table when no record is passed; the result can still be null.
        if (master == null)
        {
            // なければ、masterから検索
            master = MasterData.Material.Find(user.cn);
        }
        m_userMaterial = user;
        m_masterMaterial = master;
    }

    public static List<UserMaterialItem> GetList()
    {
        var list = new List<UserMaterialItem>();

        // インベントリ初期化チェック
        if (GameStateManager.Inventory == null)
        {
            // An uninitialised inventory yields an empty list, not null.
            return list;
        }

        foreach (var 素材 in GameStateManager.Inventory.material)
        {
            var mater = MasterData.Material.Find(素材.cn);
            // Inventory entries without a master record are skipped.
            if (mater == null)
            {
                continue;
            }
            var item = new UserMaterialItem(素材, mater);
            list.Add(item);
        }
        return list;
    }
    
}
