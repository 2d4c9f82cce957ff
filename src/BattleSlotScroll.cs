/*
 * Drives one slot reel. Update runs a small state machine that enables the NGUI scroll view and
 * spins it by m_speed each frame. StopSlot then snaps the centred item into place, records its
 * character number and reports it to the shared BattleSlotManager. On the next Update the step
 * passes from eSTOP to eEND, which IsEnd reports. Reset returns the reel to eINIT and refills its
 * items from scSlotReel and the battle's players, and DispAddNumber stores the value that
 * CreateEffect later turns into drop effects.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleSlotScroll : MonoBehaviour {

	// 表示するリール数 (BattleSlotManager's three slot results)
	public static readonly int scMaxSlotView = 3;

	/// <summary>
	/// スロット回転のステップ
	/// </summary>
	public enum EStep {
		eINIT,
		eEXEC,
		eSTOP,
		eEND,
	}

	void Awake() {
		m_step = EStep.eINIT;

		m_slotManager = FindObjectOfType<BattleSlotManager>();
	}

	void Start() {
	}

	void Update() {

		switch( m_step ) {
		case EStep.eINIT:
			// Entering eEXEC re-enables the scroll view that StopSlot disabled and whose wheel
			// factor it zeroed.
			m_scroll.scrollWheelFactor = 0.25f;
			m_scroll.enabled = true;

			m_step = EStep.eEXEC;
			break;
		case EStep.eEXEC:
			// Dividing by timeScale keeps the spin speed the same in real time when the game is
			// slowed or sped up; while timeScale is zero the reel does not move.
			if( Time.timeScale > 0.0f ) {
				// With m_speed 0.25 at timeScale 1 and a 60 fps frame (deltaTime about 0.0167),
				// the reel scrolls 0.25 per frame. At timeScale 0.5 the scaled deltaTime halves,
				// and the division restores 0.25.
				m_scroll.Scroll( 60 * Time.deltaTime * m_speed / Time.timeScale );
			}

			break;
		case EStep.eSTOP:
			// eSTOP lasts one frame, so IsEnd turns true only on the Update after StopSlot.
			m_step = EStep.eEND;
			break;
		case EStep.eEND:
			break;
		}
	}

	public void StopSlot() {
		// Ignored unless the reel is spinning, so calls after the first stop do nothing.
		if( m_step != EStep.eEXEC ) {
			return;
		}

		m_center.Recenter();
		GameObject	centerObj	= m_center.centeredObject;
		if( centerObj != null ) {
			// 止まっているオブジェクトを取得
			int	slot_no	= -1;
			for( int i = 0;i < m_slotList.Count;i++ ) {
				if( centerObj == m_slotList[i] ) {
					slot_no	= i;
					break;
				}
			}
			m_target	= m_slotList[slot_no];

			// 上下に動いている箇所を合わせる調整
			Vector3	pos	= m_target.transform.localPosition;
			Vector3	listpos	= m_scroll.transform.localPosition;
			// Moves the list so the chosen item's local y is cancelled out, putting the item
			// exactly at the centre instead of wherever the spin left it. UpdatePosition then
			// refreshes the scroll view for the new position.
			m_scroll.transform.localPosition	= new Vector3( listpos.x, -pos.y, listpos.z );
			m_scroll.UpdatePosition();

			// A zero wheel factor and a disabled view keep the reel from being moved after it
			// stops.
			m_scroll.scrollWheelFactor	= 0.0f;
			m_scroll.enabled	= false;

			// エフェクトを作成
			GameObject	effect	= (GameObject)GameObject.Instantiate(m_effectPrefab);
			effect.transform.localPosition	= Vector3.zero;
			effect.transform.position	= m_target.transform.position;
			effect.transform.localRotation	= Quaternion.identity;
			// The stop effect removes itself after one second.
			Destroy(effect, 1.0f);

			// SE
			Sound_Manager.SE.PlaySE( ESEBattleKind.eSLOT_STOP );

			m_step	= EStep.eSTOP;

			BattleSlotItem item	= m_target.GetComponent<BattleSlotItem>();
			// Negative character numbers mean the item has no character; CreateEffect checks for
			// this.
			m_charaId	= item.GetCharaNo();
			m_slotManager.UpdateAddNumber( m_slotID, item );
			m_slotManager.QuakeSlot();
			if( item.GetCharaInfo()
			 && 1 <= item.GetCharaInfo().m_param.m_charaId ) {
				Sound_Manager.VO.PlayBattleVoice( EVoiceBattleKind.eSLOT_DECIDE, item.GetCharaInfo().m_param.m_charaId );
			}

			// 座席を止める
			Sound_Manager.SE.PlaySE( ESEBattleKind.eSLOT_STOP );
		}
	}

	public void CreateEffect() {

		// Spawns one drop effect per full ten of the value last passed to DispAddNumber: 35 gives
		// 3, and anything under 10 gives none. Each drop uses one random horizontal offset between
		// -0.5 and 0.5 for both control points, keeps their y, and is scaled to half size after
		// Init.
		if( m_charaId >= 0 ) {
			int	value = m_value / 10;
			for( int i = 0;i < value;i++ ) {
				GameObject	effect	= (GameObject)GameObject.Instantiate(Resources.Load("Battle/Effect/fx_drop_02"));
				effect.transform.position	= transform.position;
				effect.transform.localScale	= Vector3.one;

				BattleSlotEffect	slotEffect	= effect.GetComponent<BattleSlotEffect>();
				Vector2	point1	= slotEffect.m_pointOffset1;
				Vector2	point2	= slotEffect.m_pointOffset2;
				float	random	= Random.Range( -0.5f, 0.5f );
				slotEffect.m_pointOffset1	= new Vector2( random, point1.y );
				slotEffect.m_pointOffset2	= new Vector2( random, point2.y );
				slotEffect.Init( new Vector2( transform.position.x, transform.position.y ), m_charaId );
				effect.transform.localScale = new Vector3( 0.5f, 0.5f, 0.5f );
			}
		}
	}

	void ExecStop() {

	}

	/// <summary>
	/// スロットの進行を初期状態に戻し座席情報を設定する
	/// </summary>
	public void Reset() {
		m_step	= EStep.eINIT;
		// Clearing m_effected lets StartEffectUI show the effect UI again in the next round.
		m_effected = false;
		m_effectUI.SetActive(false);
		// 座席情報をセット
		SetItemInfo();

		m_addNumber.UnDispAddNumber();
	}

	/// <summary>
	/// 現在の回転している座席の終了を調べる
	/// </summary>
	/// <returns>回転が終了していたらtrue</returns>
	public bool IsEnd() {
		EStep step = m_step;
		return step == EStep.eEND;
	}

	/// <summary>
	/// 座席とキャラクター参照を行う
	/// スロットIDからリールを見て
	/// そのスロットIDに対応したキャラクターならキャラクター情報を座席に設定
	/// </summary>
	public void SetItemInfo() {
		// Walks the first six reel items, so m_slotList needs at least six entries and m_slotID
		// must pick a row of scSlotReel (0 to 2). A non-negative table entry is matched to the
		// player whose GetSlotId equals it; for example, slot 0, item 0 reads 0 and takes that
		// player. A negative entry, or no matching player, leaves the item empty and passes its
		// index instead.
		for( int i = 0;i < 6;i++ ) {
			BattleSlotItem item = m_slotList[i].GetComponent<BattleSlotItem>();
			if( scSlotReel[m_slotID, i] >= 0 ) {
				bool isChara = false;
				foreach( BattlePlayer charaInfo in m_battleMain.m_playerArray ) {
					if( charaInfo.GetSlotId() != scSlotReel[m_slotID, i] ) {
						continue;
					}
					item.SetInfo( charaInfo, scSlotReel[m_slotID, i] );
					isChara = true;
					break;
				}
				if( isChara == false ) {
					// スロットから参照する数値から呼び出せるキャラもいないのでそのスロットには何も表示できない
					item.SetInfo( null, i );
				}
			} else {
				// スロットから参照する数値から呼び出せるキャラもいないのでそのスロットには何も表示できない
				item.SetInfo( null, i );
			}
		}
	}

	/// <summary>
	/// スロットの中央位置に表示しているスロットアイテムに設定しているバトルキャラクター情報を返す。
	/// </summary>
	/// <returns>中央表示アイテム</returns>
	public BattleSlotItem GetSlotCenterItem() {
		// Reads whichever item NGUI currently has centred, which is the stopped item once StopSlot
		// has recentred.
		BattleSlotItem	item = m_center.centeredObject.GetComponent<BattleSlotItem>();
		return	item;
	}

	public void StartEffectUI() {
		// Shows the effect UI at most once until Reset clears the flag.
		if ( m_effected ) {
			return;
		}
		m_effected = true;
		m_effectUI.SetActive(true);
	}

	public void DispAddNumber( BattleSlotItem item, int value) {
		// A non-negative character number shows the eSKILL type, the scGolgId number shows the
		// eGOLG type, and any other number shows nothing. The value is stored in every case.
		if( item.GetCharaNo() >= 0 ) {
			m_addNumber.DispAddNumber( BattleSlotAddNumber.EAddType.eSKILL, value );
		} else if( item.GetCharaNo() == BattleSlotItem.scGolgId ) {
			m_addNumber.DispAddNumber( BattleSlotAddNumber.EAddType.eGOLG, value );
		}
		m_value	= value;
	}

	public void UnDispAddNumber() {
		m_addNumber.UnDispAddNumber();
	}


	/// <summary>
	/// One row per slot ID and one column per reel item. Each entry is compared against
	/// BattlePlayer.GetSlotId, and a negative entry marks an item with no character.
	/// </summary>
	private static readonly int[,] scSlotReel = new int[,] {
		{ 0, 1, -1,  3, -1, 2 },
		{ -1, 0, 1, -1, 2, 3 },
		{ 3, -1,  0,  1 , 2, -1 }
	};


	// ==============================
	// フィールド定義
	// ==============================

	/// <summary>
	/// UIのController
	/// </summary>
	public UIScrollView m_scroll; 		//slots scroll_view
	public List<GameObject>	m_slotList;
	public UIWrapContent	m_wrapObject;
	public UICenterOnChild	m_center;
	public GameObject	m_target;
	public BattleMain	m_battleMain;
	public GameObject	m_effectPrefab;

	public GameObject	m_effectUI;
	private bool		m_effected;

	/// <summary>
	/// Selects the scSlotReel row used by SetItemInfo and identifies this reel to
	/// BattleSlotManager.UpdateAddNumber.
	/// </summary>
	public int		m_slotID;
	public BattleSlotAddNumber	m_addNumber;
	public int		m_charaId;

	public BattleCamera	m_camera;
	public BattleSlotManager	m_slotManager;

	public float m_speed = 0.25f;	// 回転速度
	/// <summary>
	/// Set by DispAddNumber and divided by ten in CreateEffect.
	/// </summary>
	private int m_value;
	public EStep m_step;
}
