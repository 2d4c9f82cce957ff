/*
 * Fills an element table with six rows, one per element index 0 to 5, each with a value label and
 * an arrow sprite, plus the icon for the gear's own element and a grid of status-effect cells. The
 * InitAttack overloads turn their inputs into a six-slot equipment array (main weapon, sub weapon,
 * head, body, accessory 1, accessory 2) and hand it to the array overload. That overload sums
 * attack and scales it per defending element. The InitDef overloads build the same array for the
 * array InitDef, which averages resistance rates and merges status tolerances from all slots.
 * Every render path passes through Reset first, so nothing from a previous call stays on screen.
 */
using UnityEngine;
using System.Collections.Generic;


public class PartyEditEquipElementTable : MonoBehaviour
{
	public UIGrid	m_sStateGrid;
	public ElementIcon	m_sSelfElement;
	public UILabel[]	m_sEffect;
	public UISprite[]	m_sArrow;
	[System.Serializable]
	public class AddState
	{
		public UISprite sIcon;
		public UILabel sPow;
	}
	public AddState[] m_sAddState;
	
	/// <summary>
	/// Arrow tint for neutral and unfavourable rows; favourable rows switch to white.
	/// </summary>
	protected readonly Color csBASE_ARROW = new Color(0.84705883f, 0.21568628f, 0.21568628f);

	protected void Reset()
	{
		// Restores the empty look: values "0", status cells hidden, all six arrows neutral and the
		// self element icon cleared. Arrows are indexed 0 to 5 directly, so six arrows are
		// required.
		for( int i=0; i<m_sEffect.Length; i++ )	m_sEffect[i].text = "0";
		
		for( int i=0; i<m_sAddState.Length; i++ )	m_sAddState[i].sIcon.transform.parent.gameObject.SetActive(false);

		for( int i=0; i<6; i++ )
		{
			m_sArrow[i].spriteName = "genus_arrow_03";
			m_sArrow[i].color = csBASE_ARROW;
		}

		m_sSelfElement.DispNone = true;
		m_sSelfElement.InitNone();
	}

	/// <summary>
	/// 攻撃属性表示
	/// </summary>
	/// <param name="wpn"></param>
	public virtual void InitAttack(int charaID, InventoryEquipInfo wpn)
	{
		Reset();
		
		// Asking the inventory for id 0 returns null, so a missing weapon reaches the array
		// overload as an empty slot, where the main slot falls back to the character's default
		// weapon. No level is passed here, so the default level 1 feeds the character's base
		// attack.
		if( wpn == null )	
		{
			wpn = GetEquipInfoFromInventory( charaID, 0, EEquipmentPart.eMAIN_WEAPON );
		}
		InitAttack(new InventoryEquipInfo[6]{ wpn, null, null, null, null, null }, charaID );
	}
	
	/// <summary>
	/// 攻撃属性表示
	/// </summary>
	/// <param name="chara"></param>
	/// <param name="equip"></param>
	public virtual void InitAttack(int charaID, long[] equipList)
	{
		// equipList needs at least six ids in slot order; an id of zero or less leaves that slot
		// null.
		InventoryEquipInfo[] acEquipment = new InventoryEquipInfo[6]
		{
			GetEquipInfoFromInventory( charaID, equipList[0], EEquipmentPart.eMAIN_WEAPON ),
			GetEquipInfoFromInventory( charaID, equipList[1], EEquipmentPart.eSUB_WEAPON ),
			GetEquipInfoFromInventory( charaID, equipList[2], EEquipmentPart.eHEAD ),
			GetEquipInfoFromInventory( charaID, equipList[3], EEquipmentPart.eBODY ),
			GetEquipInfoFromInventory( charaID, equipList[4], EEquipmentPart.eACCESSORY_1 ),
			GetEquipInfoFromInventory( charaID, equipList[5], EEquipmentPart.eACCESSORY_2 ),
		};
		
		// The owned character record is read without a null check, so charaID must be in the owned
		// list.
		CharaInfo kChara = GameStateManager.CharaList.Find( charaID );
		
		InitAttack( acEquipment, charaID, kChara.level );
		
	}
	
	/// <summary>
	/// 攻撃属性表示
	/// </summary>
	/// <param name="chara"></param>
	/// <param name="equip"></param>
	public virtual void InitAttack(MainUnit chara, EquipInfoList info)
	{
		// Slots are rebuilt from master cn and level rather than taken from the inventory; a
		// missing item or a cn of zero or less leaves the slot null.
		InventoryEquipInfo[] acEquipment = new InventoryEquipInfo[6]
		{
			GetEquipInfo( chara.cn, info.wpn_m, EEquipmentPart.eMAIN_WEAPON ),
			GetEquipInfo( chara.cn, info.wpn_s, EEquipmentPart.eSUB_WEAPON ),
			GetEquipInfo( chara.cn, info.head, EEquipmentPart.eHEAD ),
			GetEquipInfo( chara.cn, info.body, EEquipmentPart.eBODY ),
			GetEquipInfo( chara.cn, info.acce1, EEquipmentPart.eACCESSORY_1 ),
			GetEquipInfo( chara.cn, info.acce2, EEquipmentPart.eACCESSORY_2 ),
		};

		InitAttack( acEquipment, chara.cn, chara.level );
	}
	
	
	/// <summary>
	/// 攻撃属性表示
	/// </summary>
	/// <param name="equipment"></param>
	public virtual void InitAttack(InventoryEquipInfo[] equipment, int charaID=-1, int charaLevel=1		)
	{
		Reset();

		// Starts from a neutral table; these "100%" values stay on screen if the main weapon
		// cannot be resolved below.
		for( int i=0; i<6; i++ )
		{
			m_sArrow[i].spriteName = "genus_arrow_03";
			m_sArrow[i].color = csBASE_ARROW;
			m_sArrow[i].flip = UIBasicSprite.Flip.Nothing;
			m_sEffect[i].text = "100%";
		}
		
		//現在装備中の武器を参照する
		InventoryEquipInfo kMainInfo = equipment[0];
		
		//デバッグ用.装備が無ければ素手
		Master.EquipInfo kMain = null;
		
		// Slot 0 is the main weapon. When it is empty, the character's default weapon supplies the
		// element and the effects, but it adds no attack because it is not in the equipment array.
		if( kMainInfo != null )
		{
			kMain = MasterData.Equip.Find(kMainInfo.cn);
		}
		else
		{
			kMain = MasterData.Equip.Find( GameStateManager.GetDefaultEquipCn( charaID, EEquipmentPart.eMAIN_WEAPON) );
		}

		float iATK = 0;
		// Sums the atk of every non-null slot at that slot's own level; a slot without level data
		// adds nothing.
		foreach( InventoryEquipInfo kInfo in equipment )
		{
			if( kInfo == null )
				continue;
			
			Master.LevelInfo kEqipLevel = MasterData.Equip.GetLevelInfo(kInfo.cn, kInfo.level);
			
			if( kEqipLevel != null )
			{
				iATK += kEqipLevel.atk;
			}
		}
		
		//charaIDがプラスだったら実際にキャラクターの値を参照して抜く.
		//プラスだったらPartyEditCanvas以外から呼ばれているのである。
		if( 0 < charaID )
		{
			Master.CharaInfo kChara = MasterData.Chara.Find(charaID);
			iATK += kChara.GetLevelInfo( charaLevel ).atk;
		}

		// A failed master lookup leaves kMain null and skips the good-type bonus.
		if( kMain != null && GameStateManager.CheckGoodEquipTypeFromCn( kMain.cn, charaID ) )
		{
			// A good weapon type raises attack by 20% and truncates: 105 becomes 126, and 101
			// becomes 121.
			iATK = (int)(iATK*1.20f);
		}

		if( kMain != null )
		{
			// Before the element checks, every row shows the same raw attack.
			for( int i=0; i<6; i++ )	
			{
				m_sArrow[i].spriteName = "genus_arrow_03";
				m_sArrow[i].color = csBASE_ARROW;
				m_sEffect[i].text = iATK.ToString();
			}
			m_sSelfElement.Init(kMain.affe);
			
			if( kMain.affe != null )
			{
				// Only the weapon's main ATK element drives the rows; without one, every row keeps
				// the raw attack.
				Master.EquipElement kEle = kMain.GetElementInfo(EElementPriority.eMAIN, EParamType.eATK);
				if( kEle != null )
				{
					for( int s = 0; s < 6; s++ )
					{
						// Row s shows the weapon element's compatibility against defending element
						// s.
						EElementCompatible kType = BattleDefine.GetElementCompatible((EElement)kEle.cn, (EElement)s);

						// The multiplier is the compatibility rate plus the element power divided
						// by scElementCompDivideRate; the product is truncated to an int.
						int iDisplayATK = (int)(iATK*(BattleDefine.scEleRate[(int)kType] + (kEle.power/BattleDefine.scElementCompDivideRate)));
						
						m_sEffect[s].text = iDisplayATK.ToString();
						
						switch(kType)
						{
							case EElementCompatible.eSTRONG:
								{
									m_sArrow[s].spriteName = "genus_arrow_04";
									m_sArrow[s].color = Color.white;
								}break;
								
							// A normal matchup keeps the neutral arrow set above.
							case EElementCompatible.eNORMAL:
								{
								}break;
								
							case EElementCompatible.eWEAK:
								{
									m_sArrow[s].spriteName = "genus_arrow_02";
									m_sArrow[s].color = csBASE_ARROW;
								}break;
								
							case EElementCompatible.eWEAKEST:
								{
									m_sArrow[s].spriteName = "genus_arrow_02";
									m_sArrow[s].color = csBASE_ARROW;
								}break;
						}
					}
				}
			}
				
			if( kMain.infl != null )
			{
				// Each infl entry uses the m_sAddState cell with the same index. An entry skipped
				// for a zero cn or power therefore leaves a hidden gap rather than shifting later
				// entries up.
				for( int s = 0; s < kMain.infl.Length; s++ )
				{
					if( kMain.infl[s].cn == 0 || kMain.infl[s].power == 0 )
					{
						Debug.LogWarning("状態異常の設定値がおかしい : " + kMain.infl[s].cn + " : " + kMain.infl[s].power + "%");
					}
					else
					{
						m_sAddState[s].sPow.text = Mathf.Clamp (kMain.infl[s].power,0,100) + "%";
						// The icon name pads cn to two digits, so cn 5 gives state_icon_05. The
						// shown power is clamped to 0 to 100.
						m_sAddState[s].sIcon.spriteName = "state_icon_" + kMain.infl[s].cn.ToString("D2");
						m_sAddState[s].sIcon.transform.parent.gameObject.SetActive( true );
					}
				}
			}
			
			// Asks the grid to lay out again after cell visibility changed.
			m_sStateGrid.repositionNow = true;
		}
	}
	public virtual void InitDef(InventoryEquipInfo[] equipment)
	{
		//現在装備中のものだけ表示する
		InventoryEquipInfo kBody = (2<=equipment.Length)? equipment[2] : null;
		InventoryEquipInfo kAcce = (3<=equipment.Length)? equipment[3] : null;

		Reset();

		for( int i=0; i<6; i++ )
		{
			m_sArrow[i].spriteName = "genus_arrow_03";
			m_sArrow[i].color = csBASE_ARROW;		
			// Defence rows use vertically flipped arrows, while attack rows are unflipped.
			m_sArrow[i].flip = UIBasicSprite.Flip.Vertically;
			m_sEffect[i].text = "100%";
		}
		
		Master.EquipElement kWeapon = null;
		List< Master.EquipElement > kElementList = new List< Master.EquipElement >();
		
		if( kBody != null )
		{
			Master.EquipInfo kMain = MasterData.Equip.Find(kBody.cn);
		
			if( kMain != null )
			{
				kWeapon = kMain.GetElementInfo(EElementPriority.eMAIN, EParamType.eDEF);
				
				// The first entry is kept only when its element and its power are both positive.
				if( kWeapon != null && 0 < kWeapon.cn && 0 < kWeapon.power )
				{
					kElementList.Add( kWeapon.Clone() );
				}
			}
		}
		Master.EquipElement kAccessory = null;
		if( kAcce != null )
		{
			Master.EquipInfo kSub = MasterData.Equip.Find(kAcce.cn);
			if( kSub != null )
			{
				kAccessory = kSub.GetElementInfo(EElementPriority.eMAIN, EParamType.eDEF);
				if( kAccessory != null )
				{
					// An accessory element that matches the first entry adds its power to it, so
					// powers 20 and 30 of one element become a single entry of 50. Otherwise the
					// accessory element becomes its own entry.
					if( 0 < kElementList.Count && kAccessory.cn == kElementList[0].cn )
					{
						kElementList[0].power += kAccessory.power;
					}
					else
					{
						kElementList.Add( kAccessory.Clone() );
					}
				}
			}
		}
		m_sSelfElement.DispNone = true;
		// The self icon is set before the placeholder below is added, so it shows only real
		// elements.
		m_sSelfElement.Init(kElementList.ToArray());
		
		if( kElementList.Count <= 0 )
		{
			// With no element at all, a placeholder of element 0 and power 0 gives the averaging
			// below one entry to divide by.
			Master.EquipElement kNoneEle = new Master.EquipElement();
			kNoneEle.cn = 0;
			kNoneEle.no = 0;
			kNoneEle.power = 0;
			kElementList.Add( kNoneEle );
		}
		if( 0 < kElementList.Count )
		{
			//各属性別で集計しないとダメ、見ただけでは被属性の際、区別がつかねぇ
			CompatibleInfo[] akCompatible = new CompatibleInfo[6];
			for( int b = 0; b < akCompatible.Length; b++ )
			{
				akCompatible[b] = new CompatibleInfo();
				akCompatible[b].eCompatible = EElementCompatible.eWEAKEST;
				akCompatible[b].fValue = 0;
				akCompatible[b].iDivide = 0;
			}
			
			for( int s = 0; s < kElementList.Count; s++ )
			{
				Master.EquipElement kEle = kElementList[s];
				//一個ずつ攻撃してくる属性と相性チェック.
				for( int i=0; i<6; i++ )
				{
					// Here attacking element i is checked against the armour element, the reverse
					// order of the attack table.
					EElementCompatible kType = BattleDefine.GetElementCompatible((EElement)i, (EElement)kEle.cn);
					
					float fEleValue = BattleDefine.scEleRate[(int)kType];
					float fEquipValue = kEle.power/BattleDefine.scElementCompDivideRate;
					
					// Element power lowers the incoming rate but never below zero.
					float fValue = Mathf.Clamp(fEleValue-fEquipValue, 0, 999);
					
					akCompatible[i].eCompatible = kType;
					akCompatible[i].fValue +=  fValue;
				}
			}
			
			for( int i=0; i<akCompatible.Length; i++ )
			{
				float fResult = akCompatible[i].fValue;
				// Averages over the entries. Two elements giving 1.5 and 1.0 for one row yield
				// 1.25, which is shown as 125 percent and marked as a weak point because 125 is
				// above 100.
				fResult /= kElementList.Count;
				
				m_sEffect[i].text = fResult.ToString("P0");
				// The comparison uses truncated hundredths, so 0.999 counts as 99 and is treated
				// as resisted.
				int iResult = (int)(fResult*100);
				if( iResult == 100 )
				{
					//等倍
					m_sArrow[i].spriteName = "genus_arrow_03";
					m_sArrow[i].color = csBASE_ARROW;
				}
				else if( 100 < iResult )
				{
					//弱点
					m_sArrow[i].spriteName = "genus_arrow_04";
					m_sArrow[i].color = Color.white;
				}
				else
				{
					//半減
					m_sArrow[i].spriteName = "genus_arrow_02";
					m_sArrow[i].color = csBASE_ARROW;
				}
			}
		}

		List< Master.EquipElement > kStateList = new List< Master.EquipElement >();
		
		//攻撃用から見ると足りない気がするので、上と同じく統合する
		for( int i=0; i<equipment.Length; i++ )
		{
			if( equipment[i] == null )	continue;
			
			Master.EquipInfo kInfo = MasterData.Equip.Find(equipment[i].cn);
			if( kInfo != null)
			{
				for( int s=0; s<kInfo.tole.Length; s++ )
				{
					if( kInfo.tole[s] != null && 0 < kInfo.tole[s].cn )
					{
						bool bConline = false;
						
						//既に入っているなら加算してから登録
						for( int c=0; c<kStateList.Count; c++ )
						{
							if( kStateList[c].cn == kInfo.tole[s].cn )
							{
								kStateList[c].power += kInfo.tole[s].power;
								bConline = true;
								break;
							}
						}
						if( !bConline )
						{
							kStateList.Add( kInfo.tole[s].Clone() );
						}
					}
				}
			}
		}
		// Cell i shows merged entry i, so m_sAddState needs as many cells as there are distinct
		// statuses. Zero-power entries are logged and their cells stay hidden.
		for( int i=0; i<kStateList.Count; i++ )
		{
			if( kStateList[i].cn == 0 || kStateList[i].power == 0 )
			{
				Debug.LogWarning("状態異常の設定値がおかしい : " + kStateList[i].cn + " : " + kStateList[i].power + "%");
			}
			else
			{
				m_sAddState[i].sPow.text = Mathf.Clamp (kStateList[i].power,0,100) + "%";
				m_sAddState[i].sIcon.spriteName = "state_icon_" + kStateList[i].cn.ToString("D2");
				m_sAddState[i].sIcon.transform.parent.gameObject.SetActive( true );
			}
		}
		
		m_sStateGrid.repositionNow = true;
	}
	
	
	public virtual void InitDef(InventoryEquipInfo inventory)
	{
		// The item must exist in master data because its type is read directly. It goes into the
		// slot matching its category, and slot 5 is always null. Only the head and body categories
		// reach the resistance rows.
		Master.EquipInfo kMain = MasterData.Equip.Find(inventory.cn);
		EEquipCategory eCategory = (EEquipCategory)MasterData.Equip.FindType(kMain.type).category;
		
		//先に乗せる。
		InventoryEquipInfo[] akEquip = new InventoryEquipInfo[6]
		{
			(eCategory==EEquipCategory.eWEAPON)? inventory : null,
			(eCategory==EEquipCategory.eSHIELD)? inventory : null,
			(eCategory==EEquipCategory.eHEAD)? inventory : null,
			(eCategory==EEquipCategory.eBODY)? inventory : null,
			(eCategory==EEquipCategory.eACCESSORY)? inventory : null,
			null
		};
		
		InitDef( akEquip );
	}
	
	public virtual void InitDef( int charaID, PartyEditEquipSet info )
	{
		//先に乗せる。
		InventoryEquipInfo[] akEquip = new InventoryEquipInfo[6]
		{
			(info.m_sMainWeapon.Equip != null)?info.m_sMainWeapon.Equip:GetEquipInfo( charaID, null, EEquipmentPart.eMAIN_WEAPON ),
			(info.m_sSubWeapon.Equip != null)?info.m_sSubWeapon.Equip:GetEquipInfo( charaID, null, EEquipmentPart.eSUB_WEAPON ),
			(info.m_sHead.Equip != null)?info.m_sHead.Equip:GetEquipInfo( charaID, null, EEquipmentPart.eHEAD ),
			(info.m_sBody.Equip != null)?info.m_sBody.Equip:GetEquipInfo( charaID, null, EEquipmentPart.eBODY ),
			(info.m_sAcc1.Equip != null)?info.m_sAcc1.Equip:GetEquipInfo( charaID, null, EEquipmentPart.eACCESSORY_1 ),
			(info.m_sAcc2.Equip != null)?info.m_sAcc2.Equip:GetEquipInfo( charaID, null, EEquipmentPart.eACCESSORY_2 ),
		};
		
		InitDef( akEquip );
	}
	
	
	public virtual void InitDef( int charaID, long[] equipList )
	{
		// Needs six ids in slot order; ids of zero or less leave the slot null.
		InventoryEquipInfo[] akEquip = new InventoryEquipInfo[6]
		{
			GetEquipInfoFromInventory( charaID, equipList[0], EEquipmentPart.eMAIN_WEAPON ),
			GetEquipInfoFromInventory( charaID, equipList[1], EEquipmentPart.eSUB_WEAPON ),
			GetEquipInfoFromInventory( charaID, equipList[2], EEquipmentPart.eHEAD ),
			GetEquipInfoFromInventory( charaID, equipList[3], EEquipmentPart.eBODY ),
			GetEquipInfoFromInventory( charaID, equipList[4], EEquipmentPart.eACCESSORY_1 ),
			GetEquipInfoFromInventory( charaID, equipList[5], EEquipmentPart.eACCESSORY_2 ),
		};
		
		InitDef( akEquip );
	}
	
	public InventoryEquipInfo GetEquipInfoFromInventory( int charaCn, long id, EEquipmentPart part )
	{
		// Returns the inventory entry for a positive id; zero or negative ids return null without
		// a lookup.
		if( 0 < id )
		{
			return GameStateManager.Inventory.GetEquip(id);
		}
		return null;
	}
	
	public virtual void InitDef( int charaID, EquipInfoList info )
	{
		InventoryEquipInfo[] akEquip = new InventoryEquipInfo[6]
		{
			GetEquipInfo( charaID, info.wpn_m, EEquipmentPart.eMAIN_WEAPON ),
			GetEquipInfo( charaID, info.wpn_s, EEquipmentPart.eSUB_WEAPON ),
			GetEquipInfo( charaID, info.head, EEquipmentPart.eHEAD ),
			GetEquipInfo( charaID, info.body, EEquipmentPart.eBODY ),
			GetEquipInfo( charaID, info.acce1, EEquipmentPart.eACCESSORY_1 ),
			GetEquipInfo( charaID, info.acce2, EEquipmentPart.eACCESSORY_2 ),
		};
		
		InitDef( akEquip );
	}
	
	private InventoryEquipInfo GetEquipInfo( int charaCn, EquipItemInfo equip, EEquipmentPart part )
	{
		// Builds a new entry from the master cn and level. It returns null when there is no item
		// or its cn is not positive.
		if( equip != null && 0 < equip.cn )
		{
			return new InventoryEquipInfo( equip.cn, equip.level );
		}
		return null;
	}

	
	/// <summary>
	/// Per-attacking-element accumulator for InitDef: fValue sums the clamped rates of all entries
	/// before they are averaged, and eCompatible keeps the last compatibility computed.
	/// </summary>
	private class CompatibleInfo
	{
		public EElementCompatible	eCompatible;
		public float				fValue;
		public int					iDivide;
	}
}
