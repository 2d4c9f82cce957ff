/*
 * Shows a flick hint arrow, left or up, labeled with the character's matching flick attack name
 * and attached to a target through FollowUIManager. Spawn creates and initializes the prefab and
 * registers it. The returned object stays until the caller removes it.
 */
using UnityEngine;

public class BattleFlickGuide : MonoBehaviour
{
	public UISprite m_arrow;
	public UISprite m_bg;
	BattleFlickGuide.EInfoType m_type = EInfoType.eLEFT;
	BattlePlayer m_chara;
	public UILabel m_textUp;
	public UILabel m_textLeft;

	public enum EInfoType
	{
		eLEFT,
		eUP,
	};


	
	/// <summary>
	/// Shared counter giving each registered guide a rising priority.
	/// </summary>
	public static int siPrio = 0;
	// Use this for initialization
	
	public void Awake()
	{
	}
	
	// Update is called once per frame
	public void  Update()
	{
	
	}

	public void Init(BattleFlickGuide.EInfoType type, BattlePlayer chara)
	{
		m_type = type;
		m_chara = chara;
		switch (type)
		{
			// Left uses attack name 0, a blue arrow and the left label. Up uses name 1, a red
			// arrow and the upper label.
			case BattleFlickGuide.EInfoType.eLEFT:
				m_arrow.spriteName = "flick_arrow_02";
				m_bg.spriteName = "flick_base_01";
				m_arrow.color = new Color(0,0,1,1);
				m_textLeft.text = chara.m_param.m_flickAttackName[0];
				m_textUp.gameObject.SetActive(false);
				m_textLeft.gameObject.SetActive(true);
				break;
			case BattleFlickGuide.EInfoType.eUP:
				m_arrow.spriteName = "flick_arrow_01";
				m_bg.spriteName = "flick_base_01_0";
				m_arrow.color = new Color(1,0, 0, 1);
				m_textUp.text = chara.m_param.m_flickAttackName[1];
				m_textUp.gameObject.SetActive(true);
				m_textLeft.gameObject.SetActive(false);
				break;
		}
	}

	public static GameObject Spawn(GameObject target, BattleFlickGuide.EInfoType type, BattlePlayer chara)
	{
		GameObject obj = Instantiate(Resources.Load("Battle/flick_atk_01")) as GameObject;
		BattleFlickGuide info = obj.GetComponent<BattleFlickGuide>();
		// Starts at a far-off position before being registered to follow target.
		obj.transform.position = new Vector3(1000, 1000, 1000);
		info.Init(type, chara);
		// Up guides are offset straight above the target, and left guides are offset left and
		// lower.
		if (type == BattleFlickGuide.EInfoType.eUP)
		{
			FollowUIManager.Regist(target, obj, new Vector3(0, 1, -1), siPrio++);
		}
		else
		{
			FollowUIManager.Regist(target, obj, new Vector3(-0.5f, 0.5f,- 1), siPrio++);
		}
		obj.transform.localScale = new Vector3(1, 1, 1);
		return obj;
	}

	void OnDragOver()
	{
	}
}
