/*
 * Shows or hides the direction arrows of a scroll list. Reset takes the children of the centering
 * object, orders them along the scroll axis and stores the two end items in the EDir slots. From
 * then on, Update shows an arrow while its end item is out of view. Update does nothing until
 * Reset has found at least two children.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScrollListArrow : MonoBehaviour {
	public		UIScrollView		m_sScrollView;
	public		UICenterOnChild		m_sCenter;

	public		GameObject[]		m_goObject	= new GameObject[4];
	public		GameObject[]		m_goArrow	= new GameObject[4];

	private		bool				m_bUpdate;

	/// <summary>
	/// Indexes both m_goObject and m_goArrow, so the arrow in each slot belongs to the end item in
	/// the same slot.
	/// </summary>
	private enum EDir {
		eLEFT	= 0,
		eRIGHT	= 1,
		eUP		= 2,
		eDOWN	= 3,
	}


	public		void		Reset()
	{

		//アローを全て消す
		for( var i = 0; i < m_goArrow.Length; ++i )
		{
			if( null == m_goArrow[i] ) { continue; }
			m_goArrow[i].SetActive(false);
		}

		//ぶら下がっているオブジェクト
		List<GameObject> goList = new List<GameObject>();
		Transform goRoot = m_sCenter.transform;
		for( var i = 0; i < goRoot.childCount; ++i )
		{
			Transform obj = goRoot.GetChild(i);
			goList.Add( obj.gameObject );
		}
		// Cleared before the count check, so a list of fewer than two children leaves every arrow
		// hidden and stops updates.
		m_bUpdate	= false;

		//要素が２個以上ない場合は何もしない
		if( 2 > goList.Count ) { return; }

		//アップデート開始
		m_bUpdate	= true;

		//垂直のスクロール
		if ( m_sScrollView.movement == UIScrollView.Movement.Vertical ) {
			//リストをソート
			goList.Sort( new VerticalSort() );
			m_goObject[(int)EDir.eDOWN]	= goList[0];
			m_goObject[(int)EDir.eUP]	= goList[goList.Count-1];

		}
		else {
			//リストをソート
			goList.Sort( new HorizontalSort() );
			m_goObject[(int)EDir.eRIGHT]	= goList[0];
			m_goObject[(int)EDir.eLEFT]		= goList[goList.Count-1];
		}
	}

	// Use this for initialization
	void Start () {
		for( var i = 0; i < m_goObject.Length; ++i )
		{
			if( null == m_goArrow[i] ) { continue; }
			m_goArrow[i].SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if( false == m_bUpdate ) { return; }

		for( var i = 0; i < m_goObject.Length; ++i )
		{
			if( null == m_goArrow[i] ) { continue; }

			UIWidget widget	= m_goObject[i].GetComponentInChildren<UIWidget>();

			bool bActive	= false;
			// Without a widget, the end item counts as reached only while it is the centered
			// child; with a widget, while that widget is visible.
			if( null == widget )
			{
				bActive		= m_sCenter.centeredObject != m_goObject[i];
			}
			else
			{
				bActive		= ! widget.isVisible;
			}

			if( bActive )
			{
				m_goArrow[i].SetActive(true);
			}
			else
			{
				m_goArrow[i].SetActive(false);
			}

		}

	}




	public class HorizontalSort : IComparer<GameObject>
	{
		public HorizontalSort(){}
		public int Compare(GameObject x, GameObject y)
		{
			if( x.transform.localPosition.x == y.transform.localPosition.x ) { return 0; }
			// Orders by descending x, so positions 0, 200, 400 sort to 400, 200, 0: the rightmost
			// item lands first and fills eRIGHT.
			return ( 0.0f < x.transform.localPosition.x - y.transform.localPosition.x ) ? -1 : 1;
		}
	}

	public class VerticalSort : IComparer<GameObject>
	{
		public VerticalSort(){}
		public int Compare(GameObject x, GameObject y)
		{
			if( x.transform.localPosition.y == y.transform.localPosition.y ) { return 0; }
			// Orders by ascending y, so the lowest item comes first and fills eDOWN, and the
			// highest comes last and fills eUP.
			return ( 0.0f < x.transform.localPosition.y - y.transform.localPosition.y ) ? 1 : -1;
		}
	}
}
