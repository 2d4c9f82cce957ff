/*
 * Announces an achievement reward in a popup. Open fills the icon, name and message from the first
 * non-empty reward list, plays the in-animation and enables Update. Update then closes the popup
 * on any key or touch once that animation has ended. IsPlaying reports true from Open until
 * PopupEnd starts the out-animation.
 */
using UnityEngine;

public class BattleResultRankingItem : MonoBehaviour
{
	public	UITexture		m_sIcon;
	public	GameObject			m_sNewIcon;
	public	UILabel			m_sItemName;
	public	UILabel			m_sMessage;
	public	AnimationController	m_sAnim;
	public	BoxCollider		m_collider;
	/// <summary>
	/// Starts closed so IsPlaying is false before the first Open.
	/// </summary>
	EStep					m_step = EStep.eCLOSE;

	/// <summary>
	/// 開く
	/// </summary>
	/// <param name="achieve">実績</param>
	public void Open(Master.AchieveRewardDetail achieve)
	{
		gameObject.SetActive(true);

		if (m_collider != null)
		{
			m_collider.enabled = true;
		}

		m_step = EStep.eOPEN;
		// Enabling the component lets Update poll for the closing input.
		enabled = true;

		Sound_Manager.SE.PlaySE(ESEMenuKind.eWHALE_SELL);

		// Reward lists are tried in the order item, material, equip, modifier, and only the first
		// element of the first non-empty list is shown; if all are empty only the sound and
		// animation run.
		if (achieve.reward.item != null && 0 < achieve.reward.item.Length)
		{
			Master.ItemInfo itemInfo = MasterData.Item.Find(achieve.reward.item[0].cn);
			string num = string.Empty;
			// The count suffix is added only for a positive count, so 3 gives "× 3" and 0 gives
			// none.
			if (achieve.reward.item[0].count > 0)
			{
				num = "× " + achieve.reward.item[0].count;
			}
			m_sMessage.text = "達成報酬として\r\n" + "「" + itemInfo.name + num + "」" + "がプレゼントに送られました！";
			m_sItemName.text = itemInfo.name;
			AttachAssetBundleTexture.Set(m_sIcon, GameStateManager.GetItemIconTexturePath(itemInfo, true));
		}
		else if (achieve.reward.material != null && 0 < achieve.reward.material.Length)
		{
			Master.MaterialInfo materialInfo = MasterData.Material.Find(achieve.reward.material[0].cn);
			string num = string.Empty;
			if (achieve.reward.material[0].count > 0)
			{
				num = "× " + achieve.reward.material[0].count;
			}
			m_sMessage.text = "達成報酬として\r\n" + "「" + materialInfo.name + num + "」" + "がプレゼントに送られました！";
			m_sItemName.text = materialInfo.name;
			AttachAssetBundleTexture.Set(m_sIcon, GameStateManager.GetMaterialIconTexturePath(materialInfo.cn));
		}
		else if (achieve.reward.equip != null && 0 < achieve.reward.equip.Length)
		{
			Master.EquipInfo info = MasterData.Equip.Find(achieve.reward.equip[0].cn);
			Master.RarityInfo rarityInfo = MasterData.Rarity.Find(info.rarity_cn);
			int iconId = 0;
			// Rarity stars 1 to 5 select common icons 400 to 404; any other star value leaves
			// iconId at 0.
			switch (rarityInfo.star)
			{
			case 1:
				iconId = 400;
				break;
			case 2:
				iconId = 401;
				break;
			case 3:
				iconId = 402;
				break;
			case 4:
				iconId = 403;
				break;
			case 5:
				iconId = 404;
				break;
			}
			AttachAssetBundleTexture.Set(m_sIcon, GameStateManager.GetCommonIconTexturePath(iconId));

			Master.EquipInfo equipInfo = MasterData.Equip.Find(achieve.reward.equip[0].cn);
			m_sMessage.text = "達成報酬として\r\n" + "「" + equipInfo.name + "」" + "がプレゼントに送られました！";
			m_sItemName.text = equipInfo.name;
		}
		else if (achieve.reward.modifier != null && 0 < achieve.reward.modifier.Length)
		{
			// Modifier rewards always use common icon 400.
			AttachAssetBundleTexture.Set(m_sIcon, GameStateManager.GetCommonIconTexturePath(400));

			string num = string.Empty;
			if (achieve.reward.modifier[0].count > 0)
			{
				num = "× " + achieve.reward.modifier[0].count;
			}

			Master.ModifierInfo modifierInfo = MasterData.Modifier.Find(achieve.reward.modifier[0].cn);
			m_sMessage.text = "達成報酬として\r\n" + "「" + modifierInfo.name + num + "」" + "がプレゼントに送られました！";
			m_sItemName.text = modifierInfo.name;
		}

		m_sAnim.PlayInAnimation();
	}
	
	private void Update()
	{
		// Input is ignored until the in-animation has ended, so the popup cannot close during it.
		if (m_sAnim.IsInAnimationEnd() == true && m_step == EStep.eOPEN)
		{
			if (Input.anyKeyDown == true || 0 < Input.touchCount)
			{
				PopupEnd();
			}
		}
	}
	
	/// <summary>
	/// ポップアップ終了
	/// </summary>
	private void PopupEnd()
	{
		if (m_collider != null)
		{
			m_collider.enabled = false;
		}
		// Disabling the component stops Update, so later input cannot call PopupEnd again.
		this.enabled = false;
		m_step = EStep.eCLOSE;
		m_sAnim.PlayOutAnimation();
	}
	
	/// <summary>
	/// 非アクティブかどうか
	/// </summary>
	/// <returns></returns>
	public bool IsPlaying()
	{
		return m_step != EStep.eCLOSE;
	}
	
	/// <summary>
	/// 更新ステップ
	/// </summary>
	private enum EStep
	{
		eOPEN,
		ePOPUP,
		eCLOSE,
	}
}
