/// <summary>
/// Groups the master tables reached through ResponseData.master.data, one Master type per property,
/// such as master.data.quest for quests.
/// </summary>
public class ResponseMaster {
    /// <summary>
    /// Each property is an independent reference, and any table not set stays null, so callers
    /// check the one they read.
    /// </summary>
    public class MasterData {
        public Master.MasterItem item { get; set; }// アイテム
        public Master.MasterChara chara { get; set; }// キャラクター
        public Master.MasterEquip equip { get; set; }// 装備
        public Master.MasterEnemy enemy { get; set; }// エネミー
        public Master.MasterAttribute attribute { get; set; }// 属性
        public Master.MasterElement elemental { get; set; }// 付加属性
        public Master.MasterQuest quest { get; set; }// クエスト
        public Master.MasterWorld world { get; set; }// ワールド
        public Master.MasterShop shop { get; set; }// ショップ
        public Master.MasterGacha gacha { get; set; }// ガチャ
        public Master.MasterUser user { get; set; }// ユーザー
        public Master.MasterMaterial material { get; set; }// 素材
        public Master.MasterModifier modifier { get; set; }// ブーストアイテム
        public Master.MasterDropGrade drop_grade { get; set; }// ドロップ評価
        public Master.MasterTimezone timezone { get; set; }// 時間帯
        public Master.MasterWeather weather { get; set; }// 天候
        public Master.MasterLandform landform { get; set; }// 地形
        public Master.MasterUnlock unlock { get; set; }// 機能開放
        public Master.MasterAbility ability { get; set; }// アビリティ
        public Master.MasterSkill skill { get; set; }// スキル
        public Master.MasterBenediction benediction { get; set; }// 加護
        public Master.MasterVend vend { get; set; }// 神撰箱
        public Master.MasterPrice price { get; set; }// 金額表示
        public Master.MasterRarity rarity { get; set; }// 装備レアリティ
        public Master.MasterRecipe recipe { get; set; }// 装備進化
        public Master.MasterFlickAction flick_action { get; set; }// フリックアクション内容
        public Master.MasterRaid raid { get; set; }//マスターレイド
        public Master.MasterSerialcode serialcode { get; set; }//リダイレクトIDマスター
        public Master.MasterWord words { get; set; }// ゲーム中の言葉
        public Master.MasterBoost boost { get; set; }// 練磨のブースト素材情報
        public Master.MasterMission mission { get; set; }// ミッション
        public Master.MasterRanking ranking { get; set; }// ランキング
    }
    public MasterData data { get; set; }
}
