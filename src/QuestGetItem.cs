/*
 * Shows the quest-clear reward banner, then hands off to the unlock popup. Open checks that a
 * reward exists, shows the first one found in the order item, material, equipment, modifier, and
 * starts the in-animation. Update waits for that animation to end and for any key or touch, moves
 * to ePOPUP, and asks UnlockManager for the popup with PopupEnd as its callback. PopupEnd closes
 * the banner, and IsPlaying reports true from Open until then.
 */
using UnityEngine;

public class QuestGetItem : MonoBehaviour {

	public UITexture m_sIcon;
	public GameObject m_sNewIcon;
	public UILabel m_sItemName;
	public UILabel m_sMessage;
	public AnimationController m_sAnim;
	public BoxCollider m_collider;

	/// <summary>
	/// Starts closed, so IsPlaying is false until Open runs.
	/// </summary>
	private EStep m_step = EStep.eCLOSE;
	public bool OpenCheck()
	{
		int check_value = 0;
		
		// No reward means the bonus or quest info is missing, or all four bonus lists are null or
		// empty; check_value stays 0, so the method returns true only when some reward exists.
		bool bNoneReward = QuestManager.Bonus == null || QuestManager.Info == null
							|| ( ( QuestManager.Bonus.item == null || 0 >= QuestManager.Bonus.item.Count )
							&& ( QuestManager.Bonus.equip == null || 0 >= QuestManager.Bonus.equip.Count )
							&& ( QuestManager.Bonus.material == null || 0 >= QuestManager.Bonus.material.Count )
							&& ( QuestManager.Bonus.modifier == null || 0 >= QuestManager.Bonus.modifier.Count ) );
		
		return check_value == ( bNoneReward ? 1 : 0 ); 
	}
	
	public void Open()
	{
		if( !OpenCheck() )
		{
			return ;
		}
		
		gameObject.SetActive(true);
		if( m_collider != null )
		{
			m_collider.enabled = true;
		}
		m_step = EStep.eOPEN;
		// Enabling the component lets Update run; PopupEnd disables it again.
		enabled = true;
		Sound_Manager.SE.PlaySE(ESEMenuKind.eWHALE_SELL,false);
		
		if( QuestManager.Bonus.item != null && 0 < QuestManager.Bonus.item.Count )
		{
			Master.ItemInfo info = MasterData.Item.Find( QuestManager.Bonus.item[0].cn );
			m_sMessage.text = "クエストクリア報酬として\r\n「" + info.name + "」を\r\n手に入れました！";
			m_sItemName.text = info.name;
			AttachAssetBundleTexture.Set( m_sIcon , 
			                             GameStateManager.GetItemIconTexturePath(info , true)  ,
			                             null , true);
			
			if( m_sNewIcon != null ){
				m_sNewIcon.SetActive( QuestManager.Bonus.item[0].@new > 0 );
			}
		}
		else if( QuestManager.Bonus.material != null && 0 < QuestManager.Bonus.material.Count )
		{
			Master.MaterialInfo info = MasterData.Material.Find(QuestManager.Bonus.material[0].cn);
			m_sMessage.text = "クエストクリア報酬として\r\n「" + info.name + "」を\r\n手に入れました！";
			m_sItemName.text = info.name;
			AttachAssetBundleTexture.Set( m_sIcon , 
			                             GameStateManager.GetMaterialIconTexturePath(info.cn)  ,
			                             null , true);

			if( m_sNewIcon != null ){
				m_sNewIcon.SetActive( QuestManager.Bonus.material[0].@new > 0 );
			}
		}
		else if( QuestManager.Bonus.equip != null && 0 < QuestManager.Bonus.equip.Count 
				&& QuestManager.Info != null )
		{
			// Equipment and modifier rewards show the quest's reward_icon_cn common icon instead
			// of an icon of their own, and need QuestManager.Info.
			AttachAssetBundleTexture.Set( m_sIcon , 
			                              GameStateManager.GetCommonIconTexturePath(QuestManager.Info.reward_icon_cn , false) , 
			                             null , true);
			
			Master.EquipInfo info = MasterData.Equip.Find(QuestManager.Bonus.equip[0].cn);
			m_sMessage.text = "クエストクリア報酬として\r\n「" + info.name + "」を\r\n手に入れました！";
			m_sItemName.text = info.name;

			if( m_sNewIcon != null ){
				m_sNewIcon.SetActive( QuestManager.Bonus.equip[0].@new > 0 );
			}
		}
		else if( QuestManager.Bonus.modifier != null && 0 < QuestManager.Bonus.modifier.Count
				&& QuestManager.Info != null )
		{
			AttachAssetBundleTexture.Set( m_sIcon , 
			                             GameStateManager.GetCommonIconTexturePath(QuestManager.Info.reward_icon_cn , false) , 
			                             null , true);
			
			Master.ModifierInfo info = MasterData.Modifier.Find(QuestManager.Bonus.modifier[0].cn);
			m_sMessage.text = "クエストクリア報酬として\r\n「" + info.name + "」を\r\n手に入れました！";
			m_sItemName.text = info.name;

			if( m_sNewIcon != null ){
				m_sNewIcon.SetActive( QuestManager.Bonus.modifier[0].@new > 0 );
			}
		}
		
		//AnimeStart
		m_sAnim.PlayInAnimation();
	}

	void Update()
	{
		// The eOPEN check handles the tap only once, because the step moves to ePOPUP before the
		// popup is created and later frames skip this block.
		if( m_sAnim.IsInAnimationEnd() && m_step == EStep.eOPEN )
		{
			if( Input.anyKeyDown || 0 < Input.touchCount )
			{
				m_step = EStep.ePOPUP;
				UnlockManager.CreateGetUnlockPopup(QuestManager.Bonus , PopupEnd);
			}
		}
	}

	private void PopupEnd()
	{
		// The collider is switched off and the step reset before the out-animation plays, so
		// IsPlaying turns false immediately.
		if( m_collider != null )
		{
			m_collider.enabled = false;
		}
		enabled = false;
		m_step = EStep.eCLOSE;
		m_sAnim.PlayOutAnimation();
	}
	
	public bool IsPlaying()
	{
		return m_step != EStep.eCLOSE;
	}
	
	private enum EStep
	{
		eOPEN	,	//開始演出中.
		ePOPUP	,	//アンロックポップアップ生成して待ち.
		eCLOSE	,	//演出終了.
	}
}
