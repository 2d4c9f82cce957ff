using System.Collections.Generic;

//-------------------
// 獲得アイテム系
public class ResponseGet {
    /// <summary>
    /// 獲得アイテム一覧
    /// </summary>
    public List<GetItemInfo> item { get; set; }
    /// <summary>
    /// 獲得装備一覧
    /// </summary>
    public List<GetEquipInfo> equip { get; set; }
    /// <summary>
    /// 獲得キャラクター一覧
    /// </summary>
    public List<GetCharaInfo> chara { get; set; }
    /// <summary>
    /// 獲得素材一覧
    /// </summary>
    public List<GetMaterialInfo> material { get; set; }
    /// <summary>
    /// 解放クエスト一覧
    /// </summary>
    public List<GetQuestInfo> quest { get; set; }
    /// <summary>
    /// 獲得ブーストアイテム一覧
    /// </summary>
    public List<GetModifierInfo> modifier { get; set; }
    /// <summary>
    /// 差出箱一覧
    /// </summary>
    public List<GetPresentInfo> present { get; set; }

    // 新規キャラクター一覧取得.
    public List<GetCharaInfo> GetNewCharacters() {
        // Returns an empty list rather than null when there are no characters.
        if (this.chara == null) return new List<GetCharaInfo>();

        List<GetCharaInfo> newCharacters = new List<GetCharaInfo>();
        foreach (var info in this.chara) {
            // Any positive flag marks the character as newly gained.
            if (info.@new > 0) {
                newCharacters.Add(info);
            }
        }
        return newCharacters;
    }

    /// <summary>
    /// 獲得アイテムデータ
    /// </summary>
    public class GetItemInfo {
        /// <summary>
        /// 武器CN
        /// </summary>
        public int cn { get; set; }
        /// <summary>
        /// 獲得数
        /// </summary>
        public int count { get; set; }
        /// <summary>
        /// 新規フラグ
        /// </summary>
        public int @new { get; set; }
    }
    /// <summary>
    /// 獲得装備データ
    /// </summary>
    public class GetEquipInfo {
        /// <summary>
        /// 装備開花ID
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// 装備CN
        /// </summary>
        public int cn { get; set; }
        /// <summary>
        /// 新規フラグ
        /// </summary>
        public int @new { get; set; }
        /// <summary>
        /// 制限解放レベル
        /// </summary>
        public int level { get; set; }
    }
    /// <summary>
    /// 獲得キャラクターデータ
    /// </summary>
    public class GetCharaInfo {
        /// <summary>
        /// キャラクターCN
        /// </summary>
        public int cn { get; set; }
        /// <summary>
        /// 新規フラグ
        /// </summary>
        public int @new { get; set; }
        /// <summary>
        /// 開春図鑑情報
        /// </summary>
        public CharaNote note { get; set; }
    }
    //--------------------
    //--------------------
    // 解放クエスト系
    //--------------------
    /// <summary>
    /// 解放クエストデータ
    /// </summary>
    public class GetQuestInfo {
        /// <summary>
        /// クエストCN
        /// </summary>
        public int cn { get; set; }
    }
    //--------------------
    //--------------------
    // 獲得素材系
    //--------------------
    /// <summary>
    /// 獲得素材データ
    /// </summary>
    public class GetMaterialInfo {
        /// <summary>
        /// 素材ID
        /// </summary>
        public int cn { get; set; }
        /// <summary>
        /// 個数
        /// </summary>
        public int count { get; set; }
        /// <summary>
        /// 新規フラグ
        /// </summary>
        public int @new { get; set; }
    }
    //--------------------
    //--------------------
    // 獲得ブーストアイテム系
    //--------------------
    /// <summary>
    /// 獲得ブーストアイテムデータ
    /// </summary>
    public class GetModifierInfo {
        /// <summary>
        /// ブーストアイテムID
        /// </summary>
        public int cn { get; set; }
        /// <summary>
        /// 個数
        /// </summary>
        public int count { get; set; }
        /// <summary>
        /// 新規フラグ
        /// </summary>
        public int @new { get; set; }
    }
    //--------------
    //--------------
    // 差出箱系
    //--------------
    /// <summary>
    /// 差出箱
    /// </summary>
    public class GetPresentInfo {
        /// <summary>
        /// 獲得アイテム一覧
        /// </summary>
        public List<GetItemInfo> item { get; set; }
        /// <summary>
        /// 獲得装備一覧(未実装)
        /// </summary>
        public List<GetEquipInfo> equip { get; set; }
        /// <summary>
        /// 獲得キャラクター一覧(未実装)
        /// </summary>
        public List<GetCharaInfo> chara { get; set; }
        /// <summary>
        /// 獲得素材一覧
        /// </summary>
        public List<GetMaterialInfo> material { get; set; }
        /// <summary>
        /// 獲得ブーストアイテム
        /// </summary>
        public List<GetModifierInfo> modifier { get; set; }
    }
    //----------------------
    //----------------------
    // 開春図鑑系
    //----------------------
    /// <summary>
    /// 開春図鑑データ
    /// </summary>
    public class CharaNote {
        /// <summary>
        /// 突破限界情報
        /// </summary>
        public List<CharaNoteLevelCap> level_cap { get; set; }
    }
    /// <summary>
    /// 突破制限レベル情報
    /// </summary>
    public class CharaNoteLevelCap {
        /// <summary>
        /// 開放段階
        /// </summary>
        public int up { get; set; }
        /// <summary>
        /// 装備CN
        /// </summary>
        public int equip_id { get; set; }
    }
}
