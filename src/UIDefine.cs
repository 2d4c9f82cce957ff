/*
 * Builds atlas sprite names by appending zero-padded enum or id numbers to fixed prefixes, and
 * maps equipment types to the modifier classes used for armor-class icons. GetModifierTypeID is
 * the shared lookup: the list-based and EEquipType sprite helpers pass through it, so anything
 * outside its table ends up as the eNONE icon. GetShadowIcon keeps its own table, which also folds
 * the gender variants of helm and body into the base class.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class UIDefine : MonoBehaviour
{
	private	static	readonly	string[]	scElementIconName	= { "nothing", "fire", "water", "ground", "light", "dark" };
	public		static float GetFlickArrowRotation(EHeavyAttackType type)
	{
		switch(type)
		{
			case EHeavyAttackType.eFLICK_LEFT	:	return  90.0f;
			case EHeavyAttackType.eFLICK_UP		:	return  0.0f;
			case EHeavyAttackType.eFLICK_DOWN	:	return 180.0f;
		}
		// Any other flick type, including unknown values, gets 0, the same rotation as up.
		return 0;
	}

	public		static	string	GetElementIconName(EElement element)
	{
		// The enum value is padded to three digits, so a value of 2 gives "nature_icon002".
		return "nature_icon" + (((int)element).ToString("D3"));
	}

	public		static	string	GetAilmentSpriteName(EStatusAilment ailent)
	{
		return "state_icon_" + (((int)ailent).ToString("D2"));
	}

	public		static	string	GetAtkTypeIconName(EAttackType atk, EHandType hand)
	{
		// An attack type of 5 gives "armortype_icon005", and a two-handed weapon adds "_w" to give
		// "armortype_icon005_w".
		string str	= "armortype_icon" + string.Format("{0:D3}",(int)atk);
		if( hand == EHandType.eBOTH ) {
			str		+= "_w";
		}
		return str;
	}

	public		static	string	GetGenderIconName(EEquipType type)
	{
		// The gender comes from the equipment type via GameStateManager and is padded to two
		// digits.
		return "gender_icon" + (((int)GameStateManager.GetEquipGenderType( type )).ToString("D2"));
	}

	//キャラアイコン
	public	static	string	GetCharaIconName(int cn)
	{
		// Padded to four digits, so 12 gives "btl_icon_chara0012".
		return "btl_icon_chara" + cn.ToString("D4");
	}
	//キャラアイコン(選択時)
	public	static	string	GetCharaNoneIconName()
	{
		return "btl_icon_chara_none";
	}

	//武器ID取得
	public	static	EModEquipType		GetModifierTypeID(int type)
	{
		// The table is rebuilt on every call. All shield and accessory variants fold into one
		// class each, while helm and body keep separate M and F classes.
		Dictionary<EEquipType, EModEquipType>	table	= new Dictionary<EEquipType, EModEquipType>
		{

			{ EEquipType.eSWORD	,EModEquipType.eSWORD	},
			{ EEquipType.eBLADE	,EModEquipType.eBLADE	},
			{ EEquipType.eDUALSWORD	,EModEquipType.eDUALSWORD	},

			{ EEquipType.eKNUKCLE	,EModEquipType.eKNUKCLE	},

			{ EEquipType.eMACE	,EModEquipType.eMACE	},
			{ EEquipType.eHAMMER	,EModEquipType.eHAMMER	},

			{ EEquipType.eRAPIER	,EModEquipType.eRAPIER	},
			{ EEquipType.eSPEAR	,EModEquipType.eSPEAR	},
			{ EEquipType.eLANCE	,EModEquipType.eLANCE	},

			{ EEquipType.eBOW	,EModEquipType.eBOW	},
			{ EEquipType.eGUN	,EModEquipType.eGUN	},
			{ EEquipType.eRIFLE	,EModEquipType.eRIFLE	},

			{ EEquipType.eROD	,EModEquipType.eROD	},
			{ EEquipType.eSTAFF	,EModEquipType.eSTAFF	},
			{ EEquipType.eHARP	,EModEquipType.eHARP	},

			//盾一タイプ
			{ EEquipType.eSHIELD		, EModEquipType.eSHIELD		},
			{ EEquipType.eSHIELD_M		, EModEquipType.eSHIELD		},
			{ EEquipType.eSHIELD_F		, EModEquipType.eSHIELD		},
			{ EEquipType.eSHIELD_MF		, EModEquipType.eSHIELD		},

			//頭一タイプ
			{ EEquipType.eHELM		, EModEquipType.eHELM		},
			{ EEquipType.eHELM_M		, EModEquipType.eHELM_M		},
			{ EEquipType.eHELM_F		, EModEquipType.eHELM_F		},
			{ EEquipType.eHELM_MF		, EModEquipType.eHELM_M		},	//MFは一致したのM

			//身体系
			{ EEquipType.eBODY		, EModEquipType.eBODY		},
			{ EEquipType.eBODY_M		, EModEquipType.eBODY_M		},
			{ EEquipType.eBODY_F		, EModEquipType.eBODY_F		},
			{ EEquipType.eBODY_MF		, EModEquipType.eBODY_M		},

			//アクセサリ
			{ EEquipType.eACCESSORY		, EModEquipType.eACCESSORY		},
			{ EEquipType.eACCESSORY_M	, EModEquipType.eACCESSORY		},
			{ EEquipType.eACCESSORY_F	, EModEquipType.eACCESSORY		},
			{ EEquipType.eACCESSORY_MF	, EModEquipType.eACCESSORY		}
		};
		// The int is cast to EEquipType unchecked; any value without an entry returns eNONE.
		if( table.ContainsKey( (EEquipType)type )) { return table[(EEquipType)type]; }

		return	EModEquipType.eNONE;
	}


	//テクスチャが存在しないIDは１０００
	public	static	int		GetShadowIcon(int type)
	{
		// Unlike GetModifierTypeID, every helm and body variant maps to the plain eHELM or eBODY
		// class.
		Dictionary<EEquipType, EModEquipType>	table	= new Dictionary<EEquipType, EModEquipType>
		{

			{ EEquipType.eSWORD	,EModEquipType.eSWORD	},
			{ EEquipType.eBLADE	,EModEquipType.eBLADE	},
			{ EEquipType.eDUALSWORD	,EModEquipType.eDUALSWORD	},

			{ EEquipType.eKNUKCLE	,EModEquipType.eKNUKCLE	},

			{ EEquipType.eMACE	,EModEquipType.eMACE	},
			{ EEquipType.eHAMMER	,EModEquipType.eHAMMER	},

			{ EEquipType.eRAPIER	,EModEquipType.eRAPIER	},
			{ EEquipType.eSPEAR	,EModEquipType.eSPEAR	},
			{ EEquipType.eLANCE	,EModEquipType.eLANCE	},

			{ EEquipType.eBOW	,EModEquipType.eBOW	},
			{ EEquipType.eGUN	,EModEquipType.eGUN	},
			{ EEquipType.eRIFLE	,EModEquipType.eRIFLE	},

			{ EEquipType.eROD	,EModEquipType.eROD	},
			{ EEquipType.eSTAFF	,EModEquipType.eSTAFF	},
			{ EEquipType.eHARP	,EModEquipType.eHARP	},

			//盾一タイプ
			{ EEquipType.eSHIELD		, EModEquipType.eSHIELD		},
			{ EEquipType.eSHIELD_M		, EModEquipType.eSHIELD		},
			{ EEquipType.eSHIELD_F		, EModEquipType.eSHIELD		},
			{ EEquipType.eSHIELD_MF		, EModEquipType.eSHIELD		},

			//頭一タイプ
			{ EEquipType.eHELM		, EModEquipType.eHELM		},
			{ EEquipType.eHELM_M		, EModEquipType.eHELM		},
			{ EEquipType.eHELM_F		, EModEquipType.eHELM		},
			{ EEquipType.eHELM_MF		, EModEquipType.eHELM		},

			//身体系
			{ EEquipType.eBODY		, EModEquipType.eBODY		},
			{ EEquipType.eBODY_M		, EModEquipType.eBODY		},
			{ EEquipType.eBODY_F		, EModEquipType.eBODY		},
			{ EEquipType.eBODY_MF		, EModEquipType.eBODY		},

			//アクセサリ
			{ EEquipType.eACCESSORY		, EModEquipType.eACCESSORY		},
			{ EEquipType.eACCESSORY_M	, EModEquipType.eACCESSORY		},
			{ EEquipType.eACCESSORY_F	, EModEquipType.eACCESSORY		},
			{ EEquipType.eACCESSORY_MF	, EModEquipType.eACCESSORY		}
		};
		// The result is the EModEquipType value returned as an int.
		if( table.ContainsKey( (EEquipType)type )) { return (int)(table[(EEquipType)type]); }

		return	1000;
	}

	public	static	EModEquipType		GetModifierType(Master.ModifierEquipType[] list)
	{
		//ビルドなら最初のIDで返す
		if( list == null || list.Length <= 0 ) { return EModEquipType.eNONE; }
		// With exactly one entry the mapping is direct; a null or empty list has already returned
		// eNONE.
		if( 1 == list.Length ) { return GetModifierTypeID(list[0].type); }

		//剣一タイプ			1101	ムラクモ改, 1102	ムラクモ叢雲, 1103	ムラクモ祓い
		if( list.Any(x => x.type == 1101) && list.Any(x => x.type == 1102) && list.Any(x => x.type == 1103) ) { return EModEquipType.eHELM_A; }

		//鎧一タイプ			1201	龍鱗の胸当て, 1202	鱗の鎧	, 1203	龍鱗の守護鎧
		if( list.Any(x => x.type == 1201) && list.Any(x => x.type == 1202) && list.Any(x => x.type == 1203) ) { return EModEquipType.eBODY_A; }


		// Reached when neither three-id set is complete, as with {1101, 1102}; then only the first
		// entry decides. A set counts with its ids in any order, and the 1101 set is checked
		// first.
		return GetModifierTypeID(list[0].type);
	}

	//装備武器補正
	public		static	string	GetModifierTypeSpriteName(Master.ModifierEquipType[] list)
	{
		// Resolves the list to a class, then to "armorclass_icon_" plus the class number in three
		// digits.
		return GetArmorClassSpriteName( GetModifierType(list) );
	}

	//武器のスプライトキー
	public	static	string	GetArmorClassSpriteName(EEquipType type)
	{
		// Routes through GetModifierTypeID, so gender variants share the icon of the class they
		// fold into, and unmapped types get the eNONE icon.
		return GetArmorClassSpriteName( GetModifierTypeID((int)type) );
	}
	//武器のスプライトキー
	public	static	string	GetArmorClassSpriteName(EModEquipType classType)
	{
		return "armorclass_icon_" + ((int)classType).ToString("D3");
	}
}
