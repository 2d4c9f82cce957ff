/*
 * Gets an ADV scene's assets ready and then switches to that scene. Start unloads every asset
 * bundle and reads the current quest's script into two duplicate-free lists: bundle names (models,
 * backgrounds, item images) and raw asset files (BGM, SE, voice). A coroutine chain follows:
 * RequireData downloads the ADV-timing data, RawAsset downloads the raw list, and LoadAssetBundle
 * starts the bundle loads and sets eASSET for Update to poll. A failed download or missing bundle
 * sets eERROR and asks the player to retry from RequireData or leave the quest.
 */
namespace ADV
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	public class ADVDownload : MonoBehaviour
	{
		/// <summary>
		/// ステップ
		/// </summary>
		private enum EStep
		{
			eREQUIRE = 0,		// 申請
			eRAWASSET,			// ロウアセット
			eASSET,				// アセット
			eEND,				// 完了

			eERROR,				// エラー
		}

		private EStep	m_eStep = EStep.eREQUIRE;			// ステップ
		/// <summary>
		/// Update lowers this every frame in every step, so download time counts too. The scene
		/// change waits until it reaches zero even if loading ends sooner. It is not reset on
		/// retry.
		/// </summary>
		private float	m_fWaitTime = 2.0f;					// 演出待ち時間

		/// <summary>
		/// ダウンロードリスト
		/// </summary>
		private List<string> m_vDownloadList = new List<string>();
		/// <summary>
		/// ローアセットリスト
		/// </summary>
		private List<string> m_vRawAssetList = new List<string>();

		/// <summary>
		/// キャラIDの交換
		/// </summary>
		private int ReplaceCharaID(int chID)
		{
			// The two arrays pair by index, so 9331 becomes 9033. Any ID not in aFromID is
			// returned unchanged.
			int[] aFromID = new int[] { 9328, 9329, 9330, 9331, 9334 };
			int[] aToID = new int[] { 9028, 9029, 9030, 9033, 9034 };

			for (int i = 0; i < aFromID.Length; i++)
			{
				if (aFromID[i] == chID)
				{
					chID = aToID[i];
					break;
				}
			}

			return chID;
		}

		/// <summary>
		/// 開始
		/// </summary>
		private void Start()
		{
			AssetBundleManager.UnloadAll();

			// This fills the lists that RawAsset and LoadAssetBundle read, so it must run before
			// the coroutine. The eASSET it sets is replaced straight away, because RequireData
			// sets eREQUIRE before its first yield.
			CheckAssetList();

			StartCoroutine(RequireData());
		}

		/// <summary>
		/// 申請
		/// </summary>
		private IEnumerator RequireData()
		{
			m_eStep = EStep.eREQUIRE;
			
			AssetDownloader_Data clDownloader = gameObject.AddComponent<AssetDownloader_Data>();
			yield return StartCoroutine(clDownloader.Download(EAssetDownloadTiming.eADV));
			
			bool bResult = false;
			switch (clDownloader.Result)
			{
			case EDownloadResult.eSUCCESS:
				bResult = true;
				break;

			// eNONE is treated as success just like eSUCCESS. Every other result leads to Retry.
			case EDownloadResult.eNONE:
				bResult = true;
				break;

			default:	//	エラー発生！
				bResult = false;
				break;
			}
			
			// The downloader is removed after each attempt, so a retry always adds a new
			// component.
			UnityEngine.Object.Destroy(clDownloader);
			
			if (bResult)	//成功時
			{
				//ローアセットの二段階ダウンロード
				StartCoroutine(RawAsset());
			}
			else			//エラー時
			{
				//リトライ
				Retry();
			}
		}
		
		/// <summary>
		/// ローアセットのダウンロード
		/// </summary>
		private IEnumerator RawAsset()
		{
			m_eStep = EStep.eRAWASSET;
			
			AssetDownloader_Data clDownloader = gameObject.AddComponent<AssetDownloader_Data>();
			yield return StartCoroutine(clDownloader.Download(m_vRawAssetList.ToArray()));
			
			bool bResult = false;
			switch (clDownloader.Result)
			{
			case EDownloadResult.eSUCCESS:
				bResult = true;
				break;

			case EDownloadResult.eNONE:
				bResult = true;
				break;

			default:	//	エラー発生！
				bResult = false;
				break;
			}
			
			UnityEngine.Object.Destroy(clDownloader);
			
			if (bResult)	//成功時
			{
				//アセットをロード
				LoadAssetBundle();
			}
			else			//エラー時
			{
				//リトライ
				Retry();
			}
		}
		
		/// <summary>
		/// アセットbundleのロード
		/// </summary>
		private void LoadAssetBundle()
		{
			foreach (string stAssetName in m_vDownloadList)
			{
				if (false == AssetBundleManager.IsLoad(stAssetName))
				{
					AssetBundleManager.Load(stAssetName);
				}
			}
			
			// From here Update decides when loading is done. Loads already started are not waited
			// on in this method.
			m_eStep = EStep.eASSET;
		}
		
		/// <summary>
		/// リトライ
		/// </summary>
		private void Retry()
		{
			//失敗
			m_eStep = EStep.eERROR;
			// The player's answer is passed to RetryConfirm. Update ignores eERROR, so nothing
			// else happens until then.
			PopupManager.CreateYesNo("クエストデータの読み込みに失敗しました。\r\n再読み込みしますか？", RetryConfirm, ESEMenuKind.eWINDOW_OPEN);
		}
		
		/// <summary>
		/// リトライコンファーム
		/// </summary>
		private void RetryConfirm(EAction act)
		{
			// A retry starts again from RequireData but keeps the lists already built.
			// CheckAssetList is not called again.
			if (EAction.ePROGRESS == act)
			{
				//リトライ
				StartCoroutine(RequireData());
			}
			else
			{
				//戻る
				QuestManager.Quit();
				QuestManager.SceneChangeToPrev();
			}
		}
		
		/// <summary>
		/// アセットリストのチェック
		/// </summary>
		private void CheckAssetList()
		{
			m_eStep = EStep.eASSET;
			m_vDownloadList.Clear();
			m_vRawAssetList.Clear();

			string stAssetName = string.Empty;
			string stAssetName_BGM = string.Empty;
			string stAssetName_VOICE = string.Empty;
			string stAssetName_VOICE2 = string.Empty;

			string stContent = QuestManager.Current.sContent;
			stContent = stContent.Trim();
			// Each CRLF line holds one command: field 0 is the command and the rest are its
			// arguments. Commands not listed below are ignored.
			string[] aData = stContent.Split(new string[] { "\r\n" }, System.StringSplitOptions.None);

			foreach (string stAccost in aData)
			{
				string[] aAcostData = stAccost.Split(',');

				switch (aAcostData[0])
				{
				case "ch":	//キャラ（後方に互換性あり）
				case "chr":	//キャラ（リソースIDでの指定）
					// "chr,9330" gives 9030, which becomes "adv/model/live2D_Model_9030". D4 pads
					// IDs to four digits.
					stAssetName = "adv/model/live2D_Model_" + ReplaceCharaID(int.Parse(aAcostData[1])).ToString("D4");
					if (!m_vDownloadList.Contains(stAssetName))
					{
						m_vDownloadList.Add(stAssetName);
					}
					break;

				case "ch2":	//キャラ２（後方に互換性あり）
				case "chr2":	//キャラ２（リソースIDでの指定）
					// Here the ID is read from field 2, not field 1. The model is only added if
					// its name is a key in AssetBundleVersionList.
					stAssetName = "adv/model/live2D_Model_" + ReplaceCharaID(int.Parse(aAcostData[2])).ToString("D4");
					VersionData data = null;
					if ((GameStateManager.AssetBundleVersionList.TryGetValue(stAssetName, out data) == true) && !m_vDownloadList.Contains(stAssetName))
					{
						m_vDownloadList.Add(stAssetName);
					}
					break;

				case "bgm":
					// IDs of zero or less are skipped. "bgm,7" becomes "sound/BGM_007.dat".
					if (int.Parse(aAcostData[1]) > 0)
					{
						stAssetName_BGM = "sound/BGM_" + int.Parse(aAcostData[1]).ToString("D3") + ".dat";
						if (!m_vRawAssetList.Contains(stAssetName_BGM))
						{
							m_vRawAssetList.Add(stAssetName_BGM);
						}
					}
					break;

				case "bg":
					if (int.Parse(aAcostData[1]) > 0)
					{
						stAssetName = "adv/bg/adv_bg_" + int.Parse(aAcostData[1]).ToString("D4");
						if (!m_vDownloadList.Contains(stAssetName))
						{
							m_vDownloadList.Add(stAssetName);
						}
					}
					break;

				case "se":
					//通常ADVでのSEはひとつのファイル
					stAssetName_VOICE = "sound/SE_ADV.dat";
					if (!m_vRawAssetList.Contains(stAssetName_VOICE))
					{
						m_vRawAssetList.Add(stAssetName_VOICE);
					}
					break;

				case "vo":
					if (int.Parse(aAcostData[1]) > 0)
					{
						stAssetName_VOICE2 = "sound/VO_ADV_" + int.Parse(aAcostData[1]).ToString("D4") + ".dat";
						if (!m_vRawAssetList.Contains(stAssetName_VOICE2))
						{
							m_vRawAssetList.Add(stAssetName_VOICE2);
						}
					}
					break;

				case "item_wnd":
					//アイテム画面表示
					int slotID = int.Parse(aAcostData[1]);
					// The kind comes from field 3; field 2 is not read. Equipment names are padded
					// to five digits and the other kinds to four.
					int instanceType = int.Parse(aAcostData[3]);
					ItemWindow.EKind eInstanceType = (ItemWindow.EKind)instanceType;

					stAssetName = string.Empty;
					switch (eInstanceType)
					{
						// 通常アイテム
					case ItemWindow.EKind.eITEM:
						stAssetName = "adv/item/adv_item_" + slotID.ToString("D4");
						break;
						// 装備
					case ItemWindow.EKind.eEQUIP:
						stAssetName = "adv/item/adv_equip_" + slotID.ToString("D5");
						break;
						// その他
					case ItemWindow.EKind.eOTHER:
						stAssetName = "adv/item/adv_other_" + slotID.ToString("D4");
						break;
					}
					if (!m_vDownloadList.Contains(stAssetName))
					{
						m_vDownloadList.Add(stAssetName);
					}
					break;


				}
			}

		}

		/// <summary>
		/// 更新
		/// </summary>
		private void Update()
		{
			m_fWaitTime -= Time.deltaTime;

			switch (m_eStep)
			{
			case EStep.eREQUIRE:

				break;

			case EStep.eRAWASSET:

				break;

			case EStep.eASSET:
				{
					//ちゃんと読めてるか
					if (AssetBundleManager.IsLoadAll() && m_fWaitTime <= 0.0f)
					{
						bool loadAll = true;

						//キャラ表示ファイルが全部あるか
						foreach (string stAssetName in m_vDownloadList)
						{
							// Using &= checks every name. A single unloaded name sends control to
							// Retry.
							loadAll &= AssetBundleManager.IsLoad(stAssetName);
						}
						if (loadAll)
						{
							// The component is destroyed, and the step ends, only when the scene
							// request is accepted; a refused request is made again on the next frame.
							if (SceneChanger.Request(ESceneID.eADV) == true)
							{
								UnityEngine.Object.Destroy(this);
								m_eStep = EStep.eEND;
							}
						}
						else
						{
							Retry();
						}
					}
				}
				break;

			default:
				break;
			}

		}
	}
}
