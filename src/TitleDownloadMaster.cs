/*
 * Downloads master data one group at a time, and each reply's callback sends the request for the
 * next group. Check must run first to set m_iFileNum, which scales the progress value and ends the
 * chain. DownloadStart then resets the counters and sends group zero. Callers read the outcome
 * from the inherited m_bEnd, m_bCancel, m_eResult and m_fProgress fields.
 */
using UnityEngine;
using Ionic.Zlib;

public class TitleDownloadMaster : AssetDownloader
{
	public TitleDownloadMaster()
	{
	}

	public void Check()
	{
		// This counts groups, not master types, so the last entry asks for twelve types but adds
		// only one to the total.
		m_iFileNum = aeDownloadList.Length;
	}

	public void DownloadStart()
	{
		m_sInfo        = "データを更新しています";

		m_iCompleteNum = 0;
		m_bEnd         = false;
		m_bCancel      = false;

		Download();
	}
	private void Download() {
		// m_iCompleteNum is also the index of the group to fetch, so a retry sends the same group
		// again.
		EMasterData[] downloads = aeDownloadList[m_iCompleteNum];
		NetworkManager.GetMasterData(downloads, new APIResult(ReceiveData));
	}

	private void ReceiveData(EAction act) {
		switch( act ) {
			case EAction.eTITLE:    break;								//タイトルに戻る
			case EAction.eRETRY:	Download();			break;			//再試行

			case EAction.ePURCHASE:	break;													//購入する
			case EAction.eOPENURL:	break;													//URLを開く
			case EAction.eCANCEL:   m_eResult = EDownloadResult.eCANCEL;    m_bCancel = true;		//キャンセル

				m_bEnd = true;
				break;

			default:        
				m_iCompleteNum ++;
				// With sixteen groups, the fourth success gives 4 / 16 = 0.25.
				m_fProgress = (float)m_iCompleteNum / (float)m_iFileNum;
				if( m_iFileNum == m_iCompleteNum )
				{
					m_bEnd = true;
					m_eResult = EDownloadResult.eSUCCESS;
				}
				else
					Download();
				break;
		}
	}

	EMasterData [][] aeDownloadList = {
		new EMasterData[]{ EMasterData.eEQUIP},
		new EMasterData[]{ EMasterData.eQUEST },
		new EMasterData[]{ EMasterData.eCHARA },
		new EMasterData[]{ EMasterData.eENEMY },
		new EMasterData[]{ EMasterData.eWORLD },
		new EMasterData[]{ EMasterData.eUNLOCK},
		new EMasterData[]{ EMasterData.eABILITY },
		new EMasterData[]{ EMasterData.eRECIPE },
		new EMasterData[]{ default(EMasterData) },
		new EMasterData[]{ EMasterData.eFLICK },
		new EMasterData[]{ EMasterData.eMATERIAL },
		new EMasterData[]{ EMasterData.ePRICE},
		new EMasterData[]{ EMasterData.eGACHA },
		new EMasterData[]{ EMasterData.eMISSION },
		new EMasterData[]{ EMasterData.eRANKING },
		new EMasterData[]{ EMasterData.eMODIFIER,EMasterData.eSKILL,EMasterData.eLANDFORM,EMasterData.eRARITY,EMasterData.eUSER,EMasterData.eBENEDICTION,EMasterData.eWEATHER,EMasterData.eRAID,EMasterData.eVEND,EMasterData.eBOOST,EMasterData.eWORDS,EMasterData.eSERIALCODE },
	};
}
