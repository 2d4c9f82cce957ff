/*
 * Pops up a short label over a character reporting a flick result: which attack was used, or why
 * none was. Spawn builds it and registers it to follow the target with a rising priority. The
 * label is destroyed after 1.5 seconds.
 */
using UnityEngine;

public class BattleFlickInfo : MonoBehaviour
{
	public UISprite m_arrow;
	public UISprite m_miss;
	public UILabel m_text;

	public enum EInfoType
	{
		eLEFT,
		eUP,
		eNOT_FLICK,
		eSEALED,
		eLACK,
		eLEFT_MISS,
		eUP_MISS
	};

	/// <summary>
	/// Shared counter giving each spawned info a higher priority than the last.
	/// </summary>
	public static int siPrio = 0;
	// Use this for initialization
	
	public void Init(BattleFlickInfo.EInfoType type, BattlePlayer chara)
	{
		
		switch (type)
		{
			// Arrow cases use attack name 0 with a blue left arrow, or name 1 with a red up arrow.
			// The miss variants also show the miss mark.
			case BattleFlickInfo.EInfoType.eLEFT:
				m_miss.gameObject.SetActive(false);
				m_arrow.spriteName = "flick_arrow_02";
				m_arrow.color = new Color(0, 0, 1, 1);
				m_text.text = chara.m_param.m_flickAttackName[0];
				break;
			case BattleFlickInfo.EInfoType.eUP:
				m_miss.gameObject.SetActive(false);
				m_arrow.spriteName = "flick_arrow_01";
				m_arrow.color = new Color(1, 0, 0, 1);
				m_text.text = chara.m_param.m_flickAttackName[1];
				break;
			// Failure cases hide the arrow and show fixed text in place of an attack name. Init
			// never re-shows the arrow, which works because each Spawn makes a fresh instance.
			case BattleFlickInfo.EInfoType.eNOT_FLICK:
				m_miss.gameObject.SetActive(true);
				m_arrow.gameObject.SetActive(false);
				m_text.text = "なし";
				break;
			case BattleFlickInfo.EInfoType.eSEALED:
				m_miss.gameObject.SetActive(true);
				m_arrow.gameObject.SetActive(false);
				m_text.text = "封印";
				break;
			case BattleFlickInfo.EInfoType.eLACK:
				m_miss.gameObject.SetActive(true);
				m_arrow.gameObject.SetActive(false);
				m_text.text = "不足";
				break;
			case BattleFlickInfo.EInfoType.eLEFT_MISS:
				m_miss.gameObject.SetActive(true);
				m_arrow.spriteName = "flick_arrow_02";
				m_arrow.color = new Color(0, 0, 1, 1);
				m_text.text = chara.m_param.m_flickAttackName[0];
				break;
			case BattleFlickInfo.EInfoType.eUP_MISS:
				m_miss.gameObject.SetActive(true);
				m_arrow.spriteName = "flick_arrow_01";
				m_arrow.color = new Color(1, 0, 0, 1);
				m_text.text = chara.m_param.m_flickAttackName[1];
				break;
		}
	}

	public static GameObject Spawn(GameObject target, BattleFlickInfo.EInfoType type, BattlePlayer chara)
	{
		GameObject obj = Instantiate(Resources.Load("Battle/flick_atk_00")) as GameObject;
		
		BattleFlickInfo info = obj.GetComponent<BattleFlickInfo>();
		obj.transform.position = new Vector3(1000, 1000, 1000);
		info.Init(type, chara);
		// Every info uses the same offset above the target.
		FollowUIManager.Regist(target, obj, new Vector3(0, 1, -1), siPrio++);
		// The popup removes itself 1.5 seconds after spawning; the returned reference becomes
		// invalid after that.
		Destroy(obj, 1.5f);
		return obj;
	}
}
