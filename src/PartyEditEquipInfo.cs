/*
 * Shows one party member's summary row: portrait, name tinted by party slot, level, AI name,
 * equipment cost against capacity, HP/ATK/DEF totals, weapon element, type icons and the six
 * equipped item names. Init stores the character id, slot index and equipment ids, then runs
 * InitParam and InitEquipList, which both read those fields. OnChangeAI opens a popup and updates
 * the AI label from its callback.
 */
using UnityEngine;

public class PartyEditEquipInfo : MonoBehaviour
{
	public UITexture		m_sIcon;
	public ElementIcon			m_sElement;
	public UISprite[]		m_asWeaponType;
	public UILabel		m_sName;
	public UILabel		m_sLevel;
	public UILabel		m_sCost;
	public UILabel		m_sHP;
	public UILabel		m_sATK;
	public UILabel		m_sDEF;
	public UILabel		m_sAI;
	public UILabel		m_sWewapon;
	public UILabel		m_sShield;
	public UILabel		m_sHead;
	public UILabel		m_sBody;
	public UILabel		m_sAcc1;
	public UILabel		m_sAcc2;
	
	private int			m_iID = -1;
	/// <summary>
	/// Zero-based party slot index; it picks the outline colour of the name.
	/// </summary>
	private int			m_iNo;
	private CharaEquipInfo		m_sEquip;
	
	public int			UnitID { get { return m_iID; } }
	/// <summary>装備情報</summary>
	public CharaEquipInfo		EquipInfo { get { return m_sEquip; } }
	
	/// <summary>初期化</summary>
	/// <param name="charaID">キャラクターID</param>
	public void Init(int charaID, CharaEquipInfo equip, int no)
	{
		m_iID = charaID;
		m_iNo = no;
		m_sEquip = equip;
		
		AttachAssetBundleTexture.Set(m_sIcon, GameStateManager.GetHomeCharaIcon(charaID), null, true);
		
		InitParam();
		InitEquipList();
		
	}
	
	
	/// <summary>情報を表示する</summary>
	private void InitParam()
	{
		Master.CharaInfo kChara = MasterData.Chara.Find(m_iID);
		CharaInfo kUnitInfo = GameStateManager.CharaList.Find(m_iID);
		// The master record and the owned record must both exist. Level data may be missing, which
		// leaves capacity and base stats at zero.
		Master.LevelInfo rLevel = kChara.GetLevelInfo(kUnitInfo.level);
		
		//名前
		m_sName.text = kChara.name;
		m_sName.effectColor = GameDefine.sPARTY_MEMBER_COL[m_iNo];
		
		//レベル
		m_sLevel.text = kUnitInfo.level.ToString();
		
		//コスト
		int iCost = GameStateManager.GetCost(m_sEquip);
		int iMaxCost = (rLevel != null) ? rLevel.equip_capacity : 0;
		
		//装備コスト拡張中は、その値も含める
		if( 0 < kUnitInfo.extend && !GameStateManager.CheckCloseDate(kUnitInfo.extend_expire, true) )
		{
			iMaxCost += kUnitInfo.extend;	//満了していなければ足す
		}
		
		// Cost above capacity is shown in red; cost equal to capacity stays white.
		if( iCost > iMaxCost )
		{
			//コスト越過
			m_sCost.color = Color.red;
		}
		else
		{
			m_sCost.color = Color.white;
		}
		m_sCost.text = iCost.ToString();
		
		if( 0 < kUnitInfo.behavior )
		{
			Master.ItemInfo kAI = MasterData.Item.Find(kUnitInfo.behavior);
			
			m_sAI.text = kAI.name;
		}
		else
		{
			m_sAI.text = "なし";
		}
		
		//パラメーター
		int iHP = 0;
		int iATK = 0;
		int iDEF = 0;
		if( rLevel != null )
		{
			iHP = rLevel.hp;
			iATK = rLevel.atk;
			iDEF = rLevel.def;
		}
		
		Master.LevelInfo rParam = null;
		
		//武器
		rParam = GetParam(m_sEquip.wpn_m);
		
		if( rParam != null)
		{
			iATK += rParam.atk;
			iDEF += rParam.def;
			iHP += rParam.hp;
			
			InventoryEquipInfo kInventoryInfo = GameStateManager.Inventory.GetEquip(m_sEquip.wpn_m);
			
			m_sElement.InitNone();
			if( kInventoryInfo != null )
			{	
				Master.EquipInfo kEquipInfo = MasterData.Equip.Find(kInventoryInfo.cn);
			
				m_sElement.Init( kEquipInfo.affe );
			}
		}
		else
		{//素手の場合
			m_sElement.InitNone();
			int iDefaultCn = GameStateManager.GetDefaultEquipCn( kUnitInfo.cn, EEquipmentPart.eMAIN_WEAPON );
			Master.EquipInfo kEquipInfo = MasterData.Equip.Find( iDefaultCn );
				
			m_sElement.Init( kEquipInfo.affe );
		}
		
		//盾
		rParam = GetParam(m_sEquip.wpn_s);
		if( rParam != null)
		{
			iATK += rParam.atk;
			iDEF += rParam.def;
			iHP += rParam.hp;
		}
		//頭
		rParam = GetParam(m_sEquip.head);
		if( rParam != null)
		{
			iATK += rParam.atk;
			iDEF += rParam.def;
			iHP += rParam.hp;
		}
		//胴
		rParam = GetParam(m_sEquip.body);
		if( rParam != null)
		{
			iATK += rParam.atk;
			iDEF += rParam.def;
			iHP += rParam.hp;
		}
		//アクセ
		rParam = GetParam(m_sEquip.acce_1);
		if( rParam != null)
		{
			iATK += rParam.atk;
			iDEF += rParam.def;
			iHP += rParam.hp;
		}
		//アクセ2
		rParam = GetParam(m_sEquip.acce_2);
		if( rParam != null)
		{
			iATK += rParam.atk;
			iDEF += rParam.def;
			iHP += rParam.hp;
		}	
		
		//武器の相性が良い。
		if( GameStateManager.CheckGoodEquipType( m_sEquip.wpn_m, m_iID ) )
		{
			iATK = (int)((float)iATK*1.20f);
		}
		
		//武器のアイコンを置き換える
		if( 0 < m_sEquip.wpn_m )
		{
			InventoryEquipInfo equip = GameStateManager.Inventory.GetEquip( m_sEquip.wpn_m );
			SetWeaponIcon( equip != null ? equip.cn : (int)kChara.naked.wpn_m );
		}
		else
		{
			SetWeaponIcon((int)kChara.naked.wpn_m );
		}
		
		
		m_sHP.text = iHP.ToString();
		m_sATK.text = iATK.ToString();
		m_sDEF.text = iDEF.ToString();
	}
	
	/// <summary>
	/// アイコンを更新する
	/// </summary>
	private void SetWeaponIcon( int cn )
	{
		
		foreach( UISprite s in m_asWeaponType )
		{
			s.spriteName = GameStateManager.GetWeaponSpriteName( cn );
		}
	}
	
	/// <summary>パラメーター情報を取得する</summary>
	private Master.LevelInfo GetParam(long id)
	{
		// Looks up the inventory entry, then the level params for its cn and level; returns null
		// when the id is not in the inventory.
		InventoryEquipInfo kInfo = GameStateManager.Inventory.GetEquip(id);
		
		if( kInfo == null )	return null;
		
		return MasterData.GetEquipParam( kInfo.cn, kInfo.level );
	}
	
	/// <summary>装備品一覧を初期化する</summary>
	private void InitEquipList()
	{
		SetEquip(m_sWewapon, m_sEquip.wpn_m);
		SetEquip(m_sShield, m_sEquip.wpn_s);
		SetEquip(m_sHead, m_sEquip.head);
		SetEquip(m_sBody, m_sEquip.body);
		SetEquip(m_sAcc1, m_sEquip.acce_1);
		SetEquip(m_sAcc2, m_sEquip.acce_2);
		
	}
	/// <summary>装備品をラベルに設定する</summary>
	private void SetEquip(UILabel label, long inventoryID)
	{
		// Hides the label's parent row when the id has no inventory entry; an id unknown to master
		// data shows a placeholder name instead.
		InventoryEquipInfo kInfo = GameStateManager.Inventory.GetEquip(inventoryID);
		if( kInfo != null)
		{
			Master.EquipInfo kEquip = MasterData.Equip.Find(kInfo.cn);
			if( kEquip != null)
			{
				label.text = kEquip.name;
			}
			else
			{
				label.text = "未知の装備品";
			}
			label.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			label.transform.parent.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// AI編集ボタン押下
	/// </summary>
	public void OnChangeAI()
	{
		// Places the popup at z -10. Its callback looks up the chosen AI as an item and shows its
		// name.
		GameObject kObj = Instantiate(Resources.Load("UI/Common/root_popup_AI")) as GameObject;
		Vector3 vPos = Vector3.zero;
		vPos.z = -10f;
		kObj.transform.localPosition = vPos;
		
		PartyEditPopupAI kCompo = kObj.GetComponent< PartyEditPopupAI >();
		kCompo.Init( m_iID, (int ai)=>
		{
			Master.ItemInfo kAI = MasterData.Item.Find(ai);
			
			m_sAI.text = kAI.name;
		} 
		);
	}
}
