/*
 * Lets the player rearrange a party by swapping slots. m_aiPosition maps each slot index to a
 * character number, with -1 for empty. Set fills it from a PartyInfo and shows names by number;
 * Select picks one slot and then swaps it with the next one picked. OnAnimFinish does nothing on
 * the first animation end after Set, and on the next one it hands the positions to the callback
 * and hides the window.
 */
using UnityEngine;

public class PartyEditPositionWindow : MonoBehaviour {
	#region 外部
	// hierarchy
	public UITweenReset		m_sReset;			//!< 反映用のスクリプト
	public PartyEditPositionWindowGrid[]
							m_asGridList;
	public int[]			m_aiPosition;	//!< 現在の入れ替え位置
	
	// member
	public PartyInfo					m_sPartyInfo;
	bool								m_bOpen;
	int									m_iSelectPosi	= -1;
	public UILabel[]					m_asCharaName;

	public delegate void DecideFormation(int[] list);
	DecideFormation		m_sDecideEvent;

	#endregion

	public void OnAnimFinish(){
		if( m_bOpen ){
			if( null != m_sDecideEvent ){
				m_sDecideEvent( m_aiPosition );
			}

			m_sDecideEvent = null;
			this.gameObject.SetActive( false );
		}
		m_bOpen = true;
	}

	public void Set( PartyInfo info, DecideFormation decide = null ){
		m_sPartyInfo = info;

		Init();
		for( int i = 0 ; i < info.chara.Count ; ++i ){
			Master.CharaInfo chara = MasterData.Chara.Find( info.chara[i].cn );

			// Slot position maps to the character number, and the name label index is that number
			// minus 1, for example number 2 uses label 1.
			m_aiPosition[ info.chara[i].position ] = info.chara[i].no;

			int index = info.chara[i].no -1;
			if( null != chara && m_asCharaName.Length > index ){
				m_asCharaName[index].text = chara.name;
			}
		}

		this.gameObject.SetActive( true );
		m_iSelectPosi = -1;
		m_bOpen = false;

		for( int i = 0, count = m_asGridList.Length ; i < count ; ++i ){
			m_asGridList[i].Init(m_aiPosition[i]);
		}

		m_sDecideEvent = decide;
	}

	void Set( int no, int index ){
		m_asGridList[index].Init(no);
		m_aiPosition[ index ] = no;
	}

	public void Init(){
		m_aiPosition = new int[m_asGridList.Length];
		for( int i = 0 ; i < m_aiPosition.Length ; ++i ){
			m_aiPosition[i] = -1;
		}

		for( int i = 0 ; i < m_asCharaName.Length ; ++i ){
			m_asCharaName[i].text = "Empty";
		}
	}

	// 選択された場所を切り替える
	public void Select( PartyEditPositionWindowGrid own ){
		for( int i = 0 ; i < m_asGridList.Length ; ++i ){
			if( m_asGridList[i] == own ){
				// With no selection, only an occupied slot can be picked; the second pick swaps
				// even with an empty slot, for example slot 0 holding 3 and an empty slot 4 give
				// slot 4 holding 3 and slot 0 holding -1.
				if( 0 > m_iSelectPosi ){
					// キャラが設定されていない位置は選択できない
					if( 0 > m_asGridList[i].No ){
						return;
					}
					m_iSelectPosi = i;
					m_asGridList[i].Select(true);
				}
				else{
					// Picking the selected slot again swaps it with itself, which only clears the
					// selection.
					int tmp = m_aiPosition[i];
					Set( m_aiPosition[m_iSelectPosi], i );
					Set( tmp, m_iSelectPosi );
					m_iSelectPosi = -1;
				}
			}
		}
	}
}
