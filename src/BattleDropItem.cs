/*
 * Animates a dropped item chest from an enemy's screen position into its slot in BattleDropItemUI.
 * DropItem spawns and sets it up. Update waits for the spawn animation, then flies it along a
 * cubic Bezier curve. On arrival it destroys the chest and tells the drop UI to fill the slot with
 * the item's grade.
 */
using UnityEngine;

public class BattleDropItem : MonoBehaviour
{
	enum EState
	{
		eINIT,
		eDROP,
		eEFFECT,
		eEND,
	}
	/// <summary>
	/// Starts in eDROP; Update moves it to eEFFECT, then to eEND.
	/// </summary>
	EState m_state = EState.eDROP;
	BattleMain m_battleMain;
	EDropGrade m_grade;
	int m_id;
	Vector3 m_dropPos;
	Vector3 m_targetPos;

	float m_time;
	float m_velocity;

	static ESEBattleKind[] scDropSE = new ESEBattleKind[4]
	{
		ESEBattleKind.eDROP_BOX_N,
		ESEBattleKind.eDROP_BOX_N,
		ESEBattleKind.eDROP_BOX_R,
		ESEBattleKind.eDROP_BOX_SR,
	};
	public UISprite m_icon;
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
					// The target is read only after the spawn animation ends, from the slot chosen
					// by m_id.
					m_targetPos = m_battleMain.m_dropUI.m_box[m_id].transform.position;
					m_state = EState.eEFFECT;
					m_tween.PlayForward();
				}
				break;
			case EState.eEFFECT:
				// The flight waits while time is stopped.
				if (Time.timeScale <= 0)
				{
					return;
				}
				// Speed ramps by 0.1 per second up to 0.03 of the path per frame. m_time advances
				// by that amount each frame, so once capped the path finishes in about 34 frames.
				m_velocity += Time.deltaTime * 0.1f;
				if (m_velocity >= 0.03f)
				{
					m_velocity = 0.03f;
				}

				m_time += m_velocity;
				if (m_time >= 1)
				{
					m_time = 1;
				}
				{
					Vector2 start = new Vector2(m_basePos.x, m_basePos.y);
					Vector2 end = new Vector2(m_targetPos.x, m_targetPos.y);
					// Control points sit beside the start, bowing the path sideways before it
					// reaches the slot.
					Vector2 point = BezierCurveControl.BezierCurve(start, start + m_pointOffset1, start + m_pointOffset2, end, m_time);
					transform.position = new Vector3(point.x, point.y, 0);
				}
				if (m_time >= 1)
				{//到着したら消す
					m_state = EState.eEND;
					// Destroy takes effect after this frame, so the slot update below still runs.
					Destroy(gameObject);
					m_battleMain.m_dropUI.SetBoxInfo(m_id, m_grade);
				}
				break;
			case EState.eEND:
				break;
		}
	}

	//id = droplistから見つからない時は0とか
	public static void DropItem(Vector3 pos, Camera camera, Camera uiCamera, EDropGrade grade, int wave, int no, int id)
	{
		GameObject obj = Instantiate(Resources.Load("Battle/drop_item00")) as GameObject;
		obj.transform.parent = uiCamera.transform.parent;
		obj.transform.localScale = Vector3.one;

		BattleDropItem drop = obj.GetComponent<BattleDropItem>();
		drop.m_icon.spriteName = "item_icon01" + ((int)(grade)) + "_btl";
		drop.m_grade = grade;

		//まず3D位置から2D座標へ変換
		Vector3 screenPos = camera.WorldToScreenPoint(pos);
		// Small upward nudge in screen pixels; z is cleared before mapping into the UI camera's
		// space.
		screenPos.y += 0.5f;
		screenPos.z = 0;

		//次に2D座標から画面内座標へ変換
		obj.transform.position = uiCamera.ScreenToWorldPoint(screenPos);
		drop.m_basePos = obj.transform.position;
		float offset = 0.2f;
		// Drops left of center bow left, and all others bow right.
		if (obj.transform.position.x < 0)
		{
			offset *= -1f;
		}
		drop.m_pointOffset1 = new Vector2(offset, -0.3f);
		drop.m_pointOffset2 = new Vector2(offset, 0.3f);
		drop.m_id = id;
		// The sound is chosen by grade; the first two grades share a sound.
		Sound_Manager.SE.PlaySE(scDropSE[(int)grade], false);
	}
}
