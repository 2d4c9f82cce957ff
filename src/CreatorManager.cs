/*
 * Drives an equipment modification screen: the player picks a base equipment item, then a plan
 * icon whose modifier sets the shown status and its alchemy point cost. Confirming compares that
 * cost with the player's alchemy points, opening a top-up popup when short and a confirmation
 * popup otherwise. Accepting sends the modification request; on progress the creation animation
 * plays, then both lists are rebuilt. m_selectEquip and m_selectPlanIcon hold the shared
 * selection, and OnExecute needs both set. Both popups are created on first use and destroyed with
 * this object.
 */
using System;
using System.Linq;
using UnityEngine;

public class CreatorManager : MonoBehaviour
{
	public PlanListWindow m_palnWindow;

	public EquipListWindow m_baseWindow;

	public EquipMixCost m_cost;

	public CreatorReady m_ready;

	public EquipMixConfirm m_confirm;

	public CreatorStatusBase m_status;

	public AnimationController m_baseWindowAnim;

	public AnimationController m_planWindowAnim;

	public MixBackManager m_mixBackManager;

	public UIButton m_btnBack;

	public UIButton m_btnBaseBack;

	private PlanIcon m_selectPlanIcon;

	private UserEquipItem m_selectEquip;

	/// <summary>
	/// Alchemy point cost of the selected plan, or 0 when none is selected; OnConfirm and
	/// OnRenkinAddFinish compare it with the inventory count.
	/// </summary>
	private int m_needCost;

	private PopupAddRenkin	m_renkinAddDiag	= null;

	private void Awake()
	{
	}

	private void Start()
	{
		Reset();
	}

	private void Reset()
	{
		CreatePlanList();
		CreateEquipList();
		// Passing null clears the highlight and resets the status, the cost display and m_needCost
		// to 0.
		OnPlanIcon(null);
	}

	private void CreatePlanList()
	{
		m_palnWindow.CreateItemList();
	}

	private void CreateEquipList()
	{
		m_baseWindow.CreateEquipList(UserEquipItemList.CreateList());
	}

	public void OnPlanIcon(PlanIcon icon)
	{
		Debug.Log("OnPlanIcon");
		SetSelectIcon(icon);
		if (icon != null && icon.Modifier != null)
		{
			m_status.SetModifier(icon.Modifier.cn);
			m_ready.SetParam(icon.Modifier.cn);
			Master.PriceInfo priceInfo = MasterData.Price.Find(icon.Modifier.price_cn);
			Master.PriceItem priceItem;
			if (priceInfo.item.Length >= 2)
			{
				Debug.Log("warning other Vend");
			}
			// Only the alchemy point entry of the price is used. If there is none, m_needCost
			// keeps its previous value.
			priceItem = priceInfo.item.FirstOrDefault((Master.PriceItem x) => x.cn == (int)EItem.eALCHEMY_POINT);
			if (priceItem != null)
			{
				m_cost.SetCost(priceItem.count);
				m_needCost = priceItem.count;
			}
		}
		else
		{
			m_status.SetModifierNone();
			m_cost.SetCost(0);
			m_needCost = 0;
		}
	}

	public void OnEquipIcon(EquipListIcon icon)
	{
		Debug.Log("OnEquipIcon");
		m_selectEquip = icon.GetEquip();
		m_status.SetEquip(m_selectEquip);
		// The plan selection is dropped because the plan list is rebuilt, filtered by the new
		// base's equipment type.
		SetSelectIcon(null);
		m_palnWindow.EquipType = (EEquipType)m_selectEquip.m_masterData.type;
		m_palnWindow.CreateItemList();
		ChangePlanWindow();
		m_status.SetModifierNone();
		m_cost.SetCost(0);
		m_needCost = 0;
	}

	private void OnRenkinAddFinish()
	{
		int	total = GameStateManager.GetInventoryItemNum((int)EItem.eALCHEMY_POINT);
		// Equal amounts are enough: a cost of 30 with 30 points goes straight on to confirmation.
		if(m_needCost <= total)
		{
			//	錬金できる状態になったのでそのまま錬金
			this.OnConfirm();
		}
		m_cost.UpdatePoss();
		return;
	}

	public void OnConfirm()
	{
		int	total = GameStateManager.GetInventoryItemNum((int)EItem.eALCHEMY_POINT);
		if(m_needCost > total)
		{
			//	錬金材料が足りなかったら追加発生ダイアログを呼び出す
			if( null == m_renkinAddDiag )
			{
				m_renkinAddDiag = PopupAddRenkin.Create();
			}
			// The dialog gets only the shortfall: with a cost of 50 and 20 points held, it asks
			// for 30.
			m_renkinAddDiag.Init( (m_needCost - total), OnRenkinAddFinish );	//	足りない分をダイアログ
			return;
		}
		if (null == m_confirm)
		{
			GameObject original = Resources.Load("UI/Common/PopupEquipMix01") as GameObject;
			GameObject gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
			m_confirm = gameObject.GetComponent<EquipMixConfirm>();
		}
		m_confirm.Init(m_selectPlanIcon, OnConfirmResult);
	}

	private void OnConfirmResult(EAction result)
	{
		if (result == EAction.ePROGRESS)
		{
			OnExecute();
		}
	}

	public void OnExecute()
	{
		if (m_selectEquip == null || m_selectPlanIcon == null || m_selectPlanIcon.Modifier == null)
		{
			Debug.Log("ベースか設計図がありません");
			return;
		}
		long	id				= m_selectEquip.GetID();
		int		modifier_cn		= m_selectPlanIcon.Modifier.cn;
		NetworkManager.InventoryModifierEquip(id, modifier_cn, delegate(EAction result)
		{
			if (result == EAction.ePROGRESS)
			{
				StartExecuteAnimation(id, modifier_cn);
			}
		});
	}

	private void StartExecuteAnimation(long equipId, int modifierCn)
	{
		m_planWindowAnim.PlayOutAnimation();
		m_mixBackManager.ExecCreator(equipId, modifierCn, delegate
		{
			// The item is looked up again by its user id so the status shows the modified data.
			m_selectEquip = UserEquipItem.Find(m_selectEquip.m_userData.id);
			m_status.SetEquip(m_selectEquip);
			Reset();
			m_planWindowAnim.PlayInAnimation();
		});
	}

	private void SetSelectIcon(PlanIcon selectIcon)
	{
		// The old icon is unhighlighted before the new one is stored, so at most one icon shows
		// the effect.
		if (m_selectPlanIcon != null)
		{
			m_selectPlanIcon.SetSelectEffect(false);
		}
		m_selectPlanIcon = selectIcon;
		if (m_selectPlanIcon != null)
		{
			m_selectPlanIcon.SetSelectEffect(true);
		}
	}

	public void ChangeBaseWindow()
	{
		m_planWindowAnim.PlayOutAnimation();
		m_baseWindowAnim.PlayInAnimation();
		m_btnBack.enabled = false;
		m_btnBaseBack.enabled = true;
	}

	public void ChangePlanWindow()
	{
		m_baseWindowAnim.PlayOutAnimation();
		m_planWindowAnim.PlayInAnimation();
		m_btnBack.enabled = true;
		m_btnBaseBack.enabled = false;
	}

	private void	OnDestroy()
	{
		// Both popups are separately instantiated objects, so they are destroyed here along with
		// this screen.
		if( null != m_confirm )
		{
			GameObject.Destroy(m_confirm.gameObject);
			m_confirm	= null;
		}
		if( null != m_renkinAddDiag )
		{
			GameObject.Destroy(m_renkinAddDiag.gameObject);
			m_renkinAddDiag	= null;
		}
	}
}
