/*
 * Fetches the user's server-side data at title time as a fixed series of API calls, one per EStep
 * value. Each call is started from the result callback of the call before it. Check must run first
 * so m_iFileNum holds the step count. DownloadStart then resets the counters and sends step zero.
 * Completion, cancellation and progress are shown through the inherited m_bEnd, m_bCancel,
 * m_eResult and m_fProgress fields.
 */
using System;
using UnityEngine;
using Ionic.Zlib;

public class TitleDownloadUserData : AssetDownloader
{
	public TitleDownloadUserData()
	{
	}

	public void Check()
	{
		// The step count comes from the enum itself, so adding an EStep member makes the chain
		// longer without changing this method.
		m_iFileNum = Enum.GetNames(typeof(EStep)).Length;
	}

	public void DownloadStart()
	{
		m_iCompleteNum = 0;
		m_bEnd         = false;
		m_bCancel      = false;

		Download();
	}
	private void Download()
	{
		// m_iCompleteNum is cast to EStep, so the order in which the enum is declared is the order
		// of the requests. A value with no matching case sends nothing, and the chain stops.
		switch((EStep)m_iCompleteNum)
		{
			case EStep.eURLLIST:  NetworkManager.GetURLList               (new APIResult(ReceiveData)); break;		//URLリストを取得
			case EStep.eINVENTORY:NetworkManager.InventoryListAll         (new APIResult(ReceiveData)); break;		//所持ユーザーデータ取得
			case EStep.eCHARA:    NetworkManager.CharaList		          (new APIResult(ReceiveData)); break;		//キャラ取得
			case EStep.eQUEST:    NetworkManager.QuestList                (new APIResult(ReceiveData)); break;		//クエスト取得
			case EStep.eTREASURE: NetworkManager.GetTreasureList          (new APIResult(ReceiveData)); break;		//秘宝データ取得
			case EStep.eASSIST:   NetworkManager.AssistList               (new APIResult(ReceiveData)); break;		//アシストデータ取得
			case EStep.eNOTICE:   NetworkManager.NoticeList               (new APIResult(ReceiveData)); break;		//お知らせデータ取得
			case EStep.eVISIT:    NetworkManager.GetVisitLocationList     (new APIResult(ReceiveData)); break;		//定位置座標リストを取得
			case EStep.eUSER:     NetworkManager.UserStatus               (new APIResult(ReceiveData)); break;		//ユーザーデータを取得
			case EStep.eTUTORIAL: NetworkManager.TutorialList             (new APIResult(ReceiveData)); break;		//チュートリアルリストを取得
			case EStep.eEVENT:    NetworkManager.EventList                (new APIResult(ReceiveData)); break;		//イベントデータの取得
			case EStep.eGACHA:    NetworkManager.GachaStatus              (new APIResult(ReceiveData)); break;		//ガチャ状態の取得
			case EStep.eASSISTSTAT:NetworkManager.AssistStatus            (new APIResult(ReceiveData)); break;		//アシスト状態の取得
			case EStep.eMISSION:  NetworkManager.MissionList              (new APIResult(ReceiveData)); break;		//ミッション一覧の取得
		}
	}

	private void ReceiveData(EAction act) {
		switch( act ) {
			case EAction.eTITLE:    break;								//タイトルに戻る
			// A retry repeats the current step because m_iCompleteNum has not moved forward.
			case EAction.eRETRY:	Download();			break;			//再試行

			case EAction.ePURCHASE:	break;													//購入する
			case EAction.eOPENURL:	break;													//URLを開く
			case EAction.eCANCEL:   m_eResult = EDownloadResult.eCANCEL;    m_bCancel = true;		//キャンセル

				m_bEnd = true;
				break;

			default:
				m_iCompleteNum ++;
				// With fourteen steps, the seventh success gives 7 / 14 = 0.5.
				m_fProgress = (float)m_iCompleteNum / (float)m_iFileNum;
				if(m_iFileNum <= m_iCompleteNum)
				{
					m_bEnd    = true;
					m_eResult = EDownloadResult.eSUCCESS;
				}
				else
					Download();
				break;
		}
	}

	/// <summary>
	/// The members have the implicit values 0 to 13, which match m_iCompleteNum as it counts up.
	/// </summary>
	private enum EStep { eURLLIST, eINVENTORY, eCHARA, eQUEST, eTREASURE, eASSIST, eNOTICE, eVISIT, eUSER, eTUTORIAL, eEVENT, eGACHA, eASSISTSTAT, eMISSION };
}
