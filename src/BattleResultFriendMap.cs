/*
 * Shows the explore map received from the assist user, with the item count before and after.
 * IsSkip does the filtering and also stores the found map in m_sGetMap, which Start then reads, so
 * IsSkip must run before Start. Next reports true until Start has run, and OnEnd asks the manager
 * to move on.
 */
using UnityEngine;

//バトルリザルトのフレンドからの地図受け取り
public class BattleResultFriendMap : BattleResultBase
{
    //テキストフォーマット[0]：ユーザー名、[1]：アイテム名
    private const string FORMAT_MESSAGE = "「{0}」さんから\r\n「{1}」を\r\n受け取りました。";
    //アイコンフォーマット[0]：所持メダルID
    private const string FORMAT_ICON = "map_icon{0:000}";

    //メッセージラベル
    public UILabel m_message;
    //所持数ラベル[0]：設定前、[1]：設定後
    public UILabel m_numBefore;
    public UILabel m_numAfter;
    //アイコン画像[0]：設定前、[1]：設定後
    public UITexture m_iconBefore;
    public UITexture m_iconAfter;

    private bool isNext;
    private Master.ItemInfo m_sGetMap;

    /// <summary>
    /// The step is shown only for an assist user whose correlation is nonfriend and whose bind
    /// status is Bind. This battle's rewards must also include an ExploreMap item, and the user's
    /// container must hold one.
    /// </summary>
    public override bool IsSkip()
    {
        AssistCandidateUserInfo assistUser = GetResultManager().GetAssistUser();
        if (assistUser == null || (int)GameDefine.EFriendCorrelation.nonfriend != assistUser.correlation)
        {
            return true;
        }

        if ((int)GameDefine.EUserStatus.Bind != assistUser.bind_status)
        {
            return true;
        }

        if (GameStateManager.ResData.get == null || GameStateManager.ResData.get.item == null)
        {
            return true;
        }

        bool isGetMap = false;
        foreach (ResponseGet.GetItemInfo item in GameStateManager.ResData.get.item)
        {
            Master.ItemInfo itemInfo = MasterData.Item.Find (item.cn);
            if (itemInfo != null)
            {
                if ((int)GameDefine.EItemType.ExploreMap == itemInfo.type)
                {
                    isGetMap = true;
                }
            }
        }

        if (!isGetMap)
        {
            return true;
        }

        FindGetMap (assistUser);
        return m_sGetMap == null ? true : false;
    }

    private void FindGetMap(AssistCandidateUserInfo info)
    {
        if (info == null)
        {
            return;
        }

        if (info.container == null)
        {
            return;
        }

        Master.ItemInfo itemInfo = null;
        // Keeps the first ExploreMap item; if none is found, m_sGetMap stays unchanged.
        foreach (ContainerItem item in info.container.item)
        {
            itemInfo = MasterData.Item.Find (item.item_cn);
            if (itemInfo != null)
            {
                if ((int)GameDefine.EItemType.ExploreMap == itemInfo.type)
                {
                    m_sGetMap = itemInfo;
                    break;
                }
            }
        }
    }

    private void Start()
    {
        AssistCandidateUserInfo info = GetResultManager().GetAssistUser();
        m_message.text = string.Format(FORMAT_MESSAGE, info.user.name, m_sGetMap.name);

        Master.ItemInfo item = MasterData.Item.Find(m_sGetMap.cn);
        string path = GameStateManager.GetItemIconTexturePath(item);
        AttachAssetBundleTexture.Set(m_iconBefore, path);
        AttachAssetBundleTexture.Set(m_iconAfter, path);

        int afterNum = GameStateManager.Inventory.GetItemCount(m_sGetMap.cn);
        // The inventory count is taken as the after value and one less as the before value, so 3
        // held shows 2 then 3.
        int beforeNum = afterNum - 1;
        m_numBefore.text = beforeNum.ToString();
        m_numAfter.text = afterNum.ToString();

        isNext = true;
    }

    public void OnEnd()
    {
        m_resultManager.OnNext();
    }

    public override bool Next()
    {
        return !isNext;
    }
}
