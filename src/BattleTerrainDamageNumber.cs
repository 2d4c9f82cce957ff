using UnityEngine;

/// <summary>
/// 地形・状態異常ダメージの数字: the damage the volcano, poison or burn did, over the character
/// until its animation ends, coloured by its cause.
/// </summary>
public class BattleTerrainDamageNumber : MonoBehaviour
{
	public enum ENumberType
	{
		eVOLCANO,
		ePOISON,
		eBURN,
	}

	private static readonly Color[] scColor =
	{
		new Color(1.0f, 0.5f, 0.0f),	// eVOLCANO
		new Color(0.6f, 0.2f, 0.8f),	// ePOISON
		new Color(1.0f, 0.2f, 0.2f),	// eBURN
	};

	public static int siPrio = 0;
	public UILabel m_damage;
	private Animation m_sAnim;

	public void Update()
	{
		if (m_sAnim && !m_sAnim.isPlaying) {
			Destroy(gameObject);
		}
	}

	public void Init(int num, ENumberType type)
	{
		m_damage.text = num.ToString();
		m_damage.color = scColor[(int)type];
		m_sAnim = gameObject.GetComponentInChildren<Animation>();
	}

	public static void Spawn(GameObject target, int num, ENumberType type)
	{
		GameObject obj = Instantiate(Resources.Load("Battle/hp_num_terrain")) as GameObject;
		obj.GetComponent<BattleTerrainDamageNumber>().Init(num, type);
		FollowUIManager.Regist(target, obj, new Vector3(0.0f, 1.0f, -1.0f), siPrio++);
	}
}
