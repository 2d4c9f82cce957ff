/*
 * Shows a small gold or alchemy drop popping up at an enemy's screen position. DropItem spawns the
 * prefab and sound for the type and places it. Update waits for the spawn animation, starts the
 * tween, and destroys the object three seconds later.
 */
using UnityEngine;

public class BattleDropSmall : MonoBehaviour
{
	enum EState
	{
		eINIT,
		eDROP,
		eEFFECT,
		eEND,
	}
	EState m_state = EState.eDROP;
	BattleMain m_battleMain;
	Vector3 m_dropPos;
	Vector3 m_targetPos;

	float m_time;
	float m_velocity;

	public Animation m_anim;
	public UITweener m_tween;
	Vector3 m_basePos;
	Vector2 m_pointOffset1;
	Vector2 m_pointOffset2;

	// Use this for initialization
	void Start ()
	{
		m_battleMain = FindObjectOfType<BattleMain>();
	}

	// Update is called once per frame
	void Update ()
	{
		switch (m_state)
		{
			case EState.eDROP:
				if (!m_anim.isPlaying)
				{
					m_state = EState.eEFFECT;
					m_tween.PlayForward();
				}
				break;
			case EState.eEFFECT:
				// Counts seconds after the tween starts; at 3 the object is removed.
				m_time += Time.deltaTime;
				if (m_time >= 3)
				{//〜秒後
					m_state = EState.eEND;
					Destroy(gameObject);
				}
				break;
			case EState.eEND:
				break;
		}
	}

	public static void DropItem(Vector3 pos, Camera camera, Camera uiCamera, BattleStats.EDropItemType type)
	{
		GameObject obj = null;
		// The type picks both the prefab and its sound.
		switch (type)
		{
			case BattleStats.EDropItemType.eGOLG:
				obj = Instantiate(Resources.Load("Battle/drop_item01")) as GameObject;
				Sound_Manager.SE.PlaySE(ESEBattleKind.eDROP_GOLG, false);
				break;
			case BattleStats.EDropItemType.eALCHEMY:
				obj = Instantiate(Resources.Load("Battle/drop_item02")) as GameObject;
				Sound_Manager.SE.PlaySE(ESEBattleKind.eDROP_ALCHEMY, false);
				break;
		}
		obj.transform.parent = uiCamera.transform.parent;
		obj.transform.localScale = Vector3.one;

		BattleDropSmall drop = obj.GetComponent<BattleDropSmall>();
		//まず3D位置から2D座標へ変換
		Vector3 screenPos = camera.WorldToScreenPoint(pos);
		screenPos.y += 0.5f;
		screenPos.z = 0;

		//次に2D座標から画面内座標へ変換
		obj.transform.position = uiCamera.ScreenToWorldPoint(screenPos);
		drop.m_basePos = obj.transform.position;
		float offset = 0.2f;
		if (obj.transform.position.x < 0)
		{
			offset *= -1f;
		}
		drop.m_pointOffset1 = new Vector2(offset, -0.3f);
		drop.m_pointOffset2 = new Vector2(offset, 0.3f);
	}
}
