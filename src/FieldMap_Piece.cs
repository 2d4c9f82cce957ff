/*
 * Marker variant whose own icon also serves as the piece position. Init hides the map icon and
 * count before base.Init. StatusUpdate colours the icon by status and then refreshes the badge
 * count. A tap opens the locked-location popup or moves the piece and opens the quest window.
 */
using UnityEngine;

public class FieldMap_Piece : FieldMap_ObjectBase
{
    //==-- dim
    public UISprite m_sIcon;
    public UISprite m_sEventIcon;
    public UISprite m_sNextIcon;

    public UISprite m_sNumberSeal;
    public UILabel m_sNumberSealNum;


    //----==== method ====----//
    // 初期化
    public override void Init()
    {
        //　地図アイコン非表示
        m_sMapIcon.gameObject.SetActive(false);
        // Hidden first so that base.Init's StatusUpdate can show them again through SetMapIcon for
        // enabled locations.
        m_sMapNum.gameObject.SetActive(false);

        base.Init();
    }


    // マップ状態更新
    public override void StatusUpdate()
    {
        base.StatusUpdate();

        if (m_status == EStatus.eENABLE)
        {
            m_bUnlock = true;
            m_sIcon.color = Color.white;
            SetMapIcon();
        }
        else
        {
            m_sEventIcon.gameObject.SetActive(false);
            // The seal hidden here can be shown again by InitQuestNum below when the badge count
            // is positive.
            m_sNumberSeal.gameObject.SetActive(false);
            m_sIcon.color = Color.gray;
        }

        InitQuestNum();
    }


    // スポットタップ時処理
    public override void OnTap()
    {
        // チュートリアル中のタッチ制限
        if (null!=FieldTutorialManager.m_instance
         && false==FieldTutorialManager.m_instance.TapLocation(m_iLocationID)
        ) {
            return;
        }

        // The debug flag lets a locked spot be entered.
        if (m_bUnlock == false && !DebugSatatus.GetState(DebugSatatus.EType.eIGNORE_QUEST_ERR))
        {
            PopupQuest.Create(m_iLocationID, m_status == EStatus.eVISSIBLE);
        }
        else
        {
            MovePiece(() =>
            {
                FieldMapManager.m_instance.OpenQuestWindow(m_iLocationID);
            }
            );
        }
    }

    public void InitQuestNum()
    {
        Master.LocationInfo loation = MasterData.World.FindLocation(1, m_iLocationID, 1, 1);
        int num = GetBadgeNum();
        if (0 < num)
        {
            m_sNumberSealNum.text = num.ToString();
            m_sNumberSeal.gameObject.SetActive(true);
        }
        else
        {
            m_sNumberSeal.gameObject.SetActive(false);
        }

    }

    // 次目印を表示
    public override void SetNextIcon()
    {
        m_sNextIcon.gameObject.SetActive(true);
    }

    public override EObjType GetObjType()
    {
        return EObjType.ePIECE;
    }

    public override Vector3 GetPiecePos()
    {
        // The piece stands at the icon rather than at the object's transform.
        return m_sIcon.transform.position;
    }

}
