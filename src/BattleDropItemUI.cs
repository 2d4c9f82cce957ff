/*
 * Holds the battle's drop display: chest slots filled by BattleDropItem, and gold and alchemy
 * counters copied from BattleStats on request.
 */
using UnityEngine;

public class BattleDropItemUI : MonoBehaviour
{
	public UISprite[] m_box;
	int m_droppedNum = 0;
	
	public UILabel m_alchemyNum;
	public UILabel m_golgNum;
	int m_golgNow;
	int m_golgTotal;
	
	int m_alchemyNow;
	int m_alchemyTotal;

	public BattleStats m_stats;

	// Update is called once per frame
	void Update () 
	{
	
	}

	public Vector3 SetBoxInfo(int id, EDropGrade grade)
	{
		m_box[id].gameObject.SetActive(true);
		// Slot sprite numbers start at 1, so grade 0 gives drop_item001. The method returns the
		// slot's world position.
		m_box[id].spriteName = "drop_item00" + ((int)grade + 1);
		m_droppedNum += 1;
		return m_box[id].transform.position;
	}

	public void UpdateGolgNum()
	{
		m_golgNum.text = m_stats.GolgNum.ToString();
	}

	public void UpdateAlchemyNum()
	{
		m_alchemyNum.text = m_stats.AlchemyNum.ToString();
	}
}
