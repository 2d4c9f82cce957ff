using UnityEngine;



/// <summary>
/// Effect that flies along a cubic Bezier from the start point to a character over one second, then
/// destroys itself.
/// </summary>
public class BattleSlotEffect : MonoBehaviour 
{
	//移動先 基準
	private Vector2 m_basePos;
	//移動先
	private Vector2 m_targetPos;

	//ベジェ曲線の補助点1
	public Vector2 m_pointOffset1;
	//ベジェ曲線の補助点2
	public Vector2 m_pointOffset2;

	private float m_time = 0;

	//バトルメイン
	BattleMain m_battleMain;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		m_time += Time.deltaTime;
		
		// Time is clamped to 1 so the last frame lands exactly on the target before the object is
		// destroyed.
		if (m_time >= 1.0f)
			m_time = 1.0f;
		
		Vector2 posA = new Vector2(m_basePos.x, m_basePos.y);
		Vector2 posB = new Vector2(m_targetPos.x, m_targetPos.y);
		
		//ベジエを求める
		Vector2 wayPos =  BezierCurveControl.BezierCurve(posA, posA + m_pointOffset1, posA + m_pointOffset2, posB, m_time);
		
		transform.position = new Vector3(wayPos.x, wayPos.y, 0);

		if (m_time >= 1.0f)
		{
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(Vector2 basePos, int charaId)
	{
		m_battleMain = FindObjectOfType<BattleMain>();

		m_basePos = basePos;

		// The target is read once at Init; later movement of the character is not followed.
		m_targetPos = m_battleMain.m_charaInfo[charaId].transform.position;
	}
}
