/*
 * Shows scroll hint arrows for four directions. Start hides every arrow, then finds the grid's
 * outermost children: lowest and highest y for down and up, largest and smallest x for right and
 * left. Each frame an arrow is shown unless the centred child is the end item for its direction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldMap_ScrollListArrow : MonoBehaviour
{

	/*
	 * Enum宣言
	 */
	enum EDir
	{
		eLEFT,
		eRIGHT,
		eUP,
		eDOWN,
	};

	/**
	 * メンバ変数.
	 */
	public UIScrollView		m_sScrollView;
	public UICenterOnChild	m_sCenter;
	public GameObject[]		m_goObject = new GameObject[4];
	public GameObject[]		m_goArrow = new GameObject[4];

	/**
	 * 開始.
	 */
	void Start()
	{
		for( int i = 0;
				i < m_goObject.Length; ++i )
		{
			if( null == m_goArrow[ i ] )
			{
				continue;
			}
			m_goArrow[ i ].SetActive( false );
		}
		m_sCenter = m_sScrollView.GetComponentInChildren<UICenterOnChild>();

		// 端の判定する.
		List<GameObject>	lObj = new List<GameObject>();
		Transform	tBase = m_sScrollView.GetComponentInChildren<UIGrid>().transform;
		for( int i = 0;
					i < tBase.childCount; ++i )
		{
			Transform	tChild = tBase.GetChild( i );
			lObj.Add( tChild.gameObject );
		}
		// With fewer than two children no end items are chosen here.
		if( 2 > lObj.Count )
		{
			// ２個いかんは処理しない
			return;
		}

		// 縦方向.
		lObj.Sort( new VerticalSort() );
		m_goObject[ (int)EDir.eDOWN ]
				= lObj[ 0 ];
		m_goObject[ (int)EDir.eUP ]
				= lObj[ lObj.Count - 1 ];
		// 横方向.
		lObj.Sort( new HorizontalSort() );
		m_goObject[ (int)EDir.eRIGHT ]
				= lObj[ 0 ];
		m_goObject[ (int)EDir.eLEFT ]
				= lObj[ lObj.Count - 1 ];
	}

	public class HorizontalSort : IComparer<GameObject> {
		public int Compare(GameObject x, GameObject y) {
			if (x.transform.localPosition.x == y.transform.localPosition.x) {
				return 0;
			}
			// Larger x sorts first, so this orders the children from right to left.
			return (x.transform.localPosition.x - y.transform.localPosition.x) > 0 ? -1 : 1;
		}
	}
	public class VerticalSort : IComparer<GameObject> {
		public int Compare(GameObject x, GameObject y) {
			if (x.transform.localPosition.y == y.transform.localPosition.y) {
				return 0;
			}
			// Smaller y sorts first, giving ascending order.
			return (x.transform.localPosition.y - y.transform.localPosition.y) > 0 ? 1 : -1;
		}
	}

	/**
	 * 更新.
	 */
	void Update()
	{
		for( int i = 0;
				i < m_goObject.Length; ++i )
		{
			if( null == m_goArrow[ i ] )
			{
				continue;
			}
			// An arrow stays visible until its end item is centred, showing there is more to
			// scroll that way.
			if( m_sCenter.centeredObject != m_goObject[ i ] )
			{
				m_goArrow[ i ].SetActive( true );
			}
			else
			{
				m_goArrow[ i ].SetActive( false );
			}
			
		}
	}
}
