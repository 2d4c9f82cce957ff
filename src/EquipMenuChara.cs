/*
 * Drives the character model shown in the equipment menu. It turns equipped item ids into model
 * ids through the EquipMenuManager's list of owned items, then rebuilds the matching parts of
 * MenuCharaModel. Init builds the whole model from a six-slot id array, while each Equip method
 * replaces one part and can replay m_effect by switching it off and on. A body change rebuilds the
 * body and then reapplies head and weapons from the manager's current status, so those parts are
 * set again after every body swap.
 */
using UnityEngine;


public class EquipMenuChara : MonoBehaviour 
{
	public MenuCharaModel m_charaModel;

	public GameObject m_effect;
    private CharaParamBase m_param;

	private EquipMenuManager m_manager;

	void Start()
	{
		// Init repeats this lookup, so it still works if called before Start has run.
		m_manager = FindObjectOfType<EquipMenuManager>();
	}

	void OnEnable()
	{
		// Keeps the equip effect hidden whenever the object is enabled.
		m_effect.gameObject.SetActive(false);
	}

	//============================================================================================================
	//	
	//============================================================================================================
	public void Init(long[] equipList)
	{
		if(m_manager == null)
			m_manager = FindObjectOfType<EquipMenuManager>();

		// equipList needs at least six entries. As EquipBody reads them, slot 0 is the main
		// weapon, 1 the sub weapon and 2 the helm.
		int[] modelList = new int[6];
		modelList[0] = GetModelId(equipList[0]);
		modelList[1] = GetModelId(equipList[1]);
		modelList[2] = GetModelId(equipList[2]);
		modelList[3] = GetModelId(equipList[3]);
		modelList[4] = GetModelId(equipList[4]);
		modelList[5] = GetModelId(equipList[5]);
        // Weapon type and character id are set before CreateCharaModel builds the model from the
        // list.
        m_charaModel.SetWeapon(GetMainWeaponEquipType(equipList[0]));
        m_charaModel.SetCharaID(m_manager.m_charaId);
        m_charaModel.CreateCharaModel(modelList);
	}

	//============================================================================================================
	//	
	//============================================================================================================
	EEquipmentType GetMainWeaponEquipType(long itemId)
	{
		return GameStateManager.GetMainWeaponEquipType(m_manager.m_charaId, itemId);
	}

    EEquipmentType GetDefaultWeaponEquipType()
    {
        return GameStateManager.GetDefaultWeaponEquipType(m_manager.m_charaId);
    }
    
    //============================================================================================================
    //	
    //============================================================================================================
	void Update()
	{
	}
	
	int GetModelId(long itemId)
	{
		int modelId = 0;
		// An id of 0 means an empty slot and gives model 0. An id not found among owned items logs
		// a warning and also gives 0.
		if (itemId != 0)
		{
			// 装備中のアイテム
			UserEquipItem item = m_manager.GetUserEquipItemList().FindID(itemId);
			if (item == null)
			{
				Debug.LogWarning("所持情報にない");
			}
			else
			{
				modelId = item.model_id;
			}
		}
		
		return modelId;
	}
	
	//============================================================================================================
	//	
	//============================================================================================================
	public void EquipHelm(long id, bool bOnEffect = true)
	{
		int modelId = GetModelId(id);
		// 頭は共通なので、素体もつけてやる必要がある
		m_charaModel.SetupHelm(modelId);
		// Face and hair are set up again after every helm change, including an empty helm with
		// model 0.
		m_charaModel.SetupFace();
        m_charaModel.SetupHair();

		if (bOnEffect)
		{
			// Switching the effect off before on restarts it, even while it is still active from a
			// previous change.
			m_effect.SetActive(false);
			m_effect.SetActive(true);
		}
	}

	//============================================================================================================
	//	
	//============================================================================================================
	public void EquipMainWeapon(long id, bool bOnEffect = true)
	{
		// An empty slot, a missing owned item and a missing master entry all fall back to the
		// character's default weapon and the stay motion.
		if (id == 0)
		{
            SetDefaultMainWeapon(bOnEffect);
            m_charaModel.ChangeMotion();
            m_charaModel.SetMotion(CharaModel.ECharaMotion.eSTAY);

            return;
		}

		UserEquipItem equip = m_manager.GetUserEquipItemList().FindID(id);
		if (equip == null)
		{
            Debug.LogWarning("アイテム情報がない");
            SetDefaultMainWeapon(bOnEffect);
            m_charaModel.ChangeMotion();
            m_charaModel.SetMotion(CharaModel.ECharaMotion.eSTAY);

            return;
		}

		Master.EquipInfo masterEquip = MasterData.Equip.Find(equip.m_masterData.cn);
		if (masterEquip == null)
		{
            Debug.LogWarning("アイテム情報がない");
            SetDefaultMainWeapon(bOnEffect);
            m_charaModel.ChangeMotion();
            m_charaModel.SetMotion(CharaModel.ECharaMotion.eSTAY);

            return;
		}

		// The weapon type comes from the master entry's type and is set before the weapon model
		// and the motion are changed.
		m_charaModel.SetWeapon(GameUtil.EquipTypeToEquipmentType((EEquipType)masterEquip.type));
		m_charaModel.SetupMainWeapon(equip.model_id);
		m_charaModel.ChangeMotion();
		m_charaModel.SetMotion(CharaModel.ECharaMotion.eSTAY);
		if (bOnEffect)
		{
			m_effect.SetActive(false);
			m_effect.SetActive(true);
		}
	}

    void SetDefaultMainWeapon(bool bOnEffect = true)
    {
        // Without a master character or naked-equipment entry, the defaults stay: sword type and
        // model cn 0.
        int cn = 0;
        EEquipmentType weaponType = EEquipmentType.eSWORD;
        Master.CharaInfo masterChara = MasterData.Chara.Find(m_manager.m_charaId);
        if (masterChara != null && masterChara.naked != null)
        {
            Master.EquipInfo masterEquip = MasterData.Equip.Find((int)masterChara.naked.wpn_m);
            if (masterEquip != null)
            {
                // The master entry's family_cn is used as the model id.
                cn = masterEquip.family_cn;
                weaponType = GameUtil.EquipTypeToEquipmentType((EEquipType)masterEquip.type);
            }
        }
        m_charaModel.SetWeapon(weaponType);
        m_charaModel.SetupMainWeapon(cn);
        if (bOnEffect)
        {
            m_effect.SetActive(false);
            m_effect.SetActive(true);
        }
    }

	//============================================================================================================
	//	
	//============================================================================================================
	public void EquipSubWeapon(long id, bool bOnEffect = true)
	{
		int modelId = GetModelId(id);
		// アイテムが有効なら、差し替え
		m_charaModel.SetupSubWeapon(modelId);
		
		if (bOnEffect)
		{
			m_effect.SetActive(false);
			m_effect.SetActive(true);
		}
	}

	//============================================================================================================
	//	
	//============================================================================================================
	public void EquipBody(long id, bool bOnEffect = true)
	{
		// Current equipment is read from the manager's status, not from id, so helm and weapons
		// are reapplied from what is actually equipped.
		long[] equipList = m_manager.m_status.GetEquipments();
		
		int modelId = GetModelId(id);

        m_charaModel.SetupBody(modelId);
		// アイテムが有効なら、差し替え

		// 武器差し替え
		// 頭差し替え
		EquipHelm(equipList[2], false);
		// The main weapon is reapplied before the check below, so GetWeapon reports its type.
		EquipMainWeapon(equipList[0], false);

        // For dual swords and knuckles, the sub weapon is not reapplied.
        if (m_charaModel.GetWeapon() != EEquipmentType.eDUALSWORD && m_charaModel.GetWeapon() != EEquipmentType.eKNUKCLE)
        {
            EquipSubWeapon(equipList[1], false);
        }

        // Motion is set up once, after all parts are in place.
        m_charaModel.SetupMotion();
        m_charaModel.SetMotion(CharaModel.ECharaMotion.eSTAY);

		if (bOnEffect)
		{
			m_effect.SetActive(false);
			m_effect.SetActive(true);
		}
	}

	//============================================================================================================
	//	
	//============================================================================================================
	public void RevertEquip()
	{
	}


	//============================================================================================================
	//	小デバ用モデルの選出
	//	用途がなくなったので、呼び出しは削除してあります
	//============================================================================================================
	int GetTestModelID(int cn)
	{
		// An unknown cn returns 1. Otherwise equipment types are grouped, each group shares one
		// return value, and types not listed give 0.
		Master.EquipInfo testInfo = MasterData.Equip.Find(cn);
		if (testInfo == null)
		{
			return 1;	// とりあえず剣
		}

		// かなり適当。ほぼ同じ格好のモーションを選択
		switch ((EEquipType)testInfo.type)
		{
			case EEquipType.eSWORD:
			case EEquipType.eBLADE:
			case EEquipType.eDUALSWORD:
				return 1;

			case EEquipType.eKNUKCLE:
			case EEquipType.eMACE:
			case EEquipType.eHAMMER:
				return 2;

			case EEquipType.eRAPIER:
			case EEquipType.eSPEAR:
			case EEquipType.eLANCE:
				return 3;

			case EEquipType.eBOW:
			case EEquipType.eGUN:
			case EEquipType.eRIFLE:
				return 4;

			case EEquipType.eROD:
			case EEquipType.eSTAFF:
			case EEquipType.eHARP:
				return 5;

			case EEquipType.eSHIELD:
			case EEquipType.eSHIELD_M:
			case EEquipType.eSHIELD_F:
			case EEquipType.eSHIELD_MF:
				return 6;

			case EEquipType.eHELM:
			case EEquipType.eHELM_M:
			case EEquipType.eHELM_F:
			case EEquipType.eHELM_MF:
				return 7;

			case EEquipType.eBODY:
			case EEquipType.eBODY_M:
			case EEquipType.eBODY_F:
			case EEquipType.eBODY_MF:
				return 8;

			case EEquipType.eACCESSORY:
			case EEquipType.eACCESSORY_M:
			case EEquipType.eACCESSORY_F:
			case EEquipType.eACCESSORY_MF:
				return 9;
		}

		return 0;
	}
}
