/*
 * Fills the static MasterData tables from local .dat files, one for each EMasterData value, by
 * parsing the JSON in each file with LitJson. DownloadStart runs a coroutine that either loads
 * everything at once through SyncLoad or loads files one by one. In the one-by-one path,
 * AsyncLocalFileLoader calls back into LoadEnd, and the coroutine waits on m_bDone. LoadEnd
 * decides which table to fill from m_eLoadFile, so that field must name the current file before
 * each parse. Callers poll IsFinished and CompleteNum to follow progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class MasterDataLoader : MonoBehaviour
{
    /// <summary>
    /// m_bFinish is set once all files have been visited. m_bDone is set by LoadEnd to release the
    /// wait on the current file.
    /// </summary>
    protected bool m_bFinish;
    protected bool m_bDone;
    /// <summary>
    /// The file currently being loaded. LoadEnd reads it to choose the target table and to name the
    /// file in its warning.
    /// </summary>
    protected EMasterData m_eLoadFile;
    protected string m_sLoadLocalPath;
    /// <summary>
    /// Counts files visited, whether they were found, missing or failed to parse, so it reaches
    /// FileNum only when the loop is done.
    /// </summary>
    protected int m_iCompeleNum;
    protected string m_sContent = string.Empty;
    protected bool m_bAsync = true;

    public bool IsFinished { get { return m_bFinish; } }
    public int CompleteNum { get { return m_iCompeleNum; } }
    /// <summary>
    /// When false, the coroutine loads every file within a single frame through SyncLoad.
    /// </summary>
    public bool Async { set { m_bAsync = value; } get { return m_bAsync; } }
    public int FileNum
    {
        // Counts the names in EMasterData, which is also the number of passes each loading loop
        // makes.
        get { return Enum.GetNames(typeof(EMasterData)).Length; }
    }

    public void DownloadStart()
    {
        // The count is reset here, but m_bFinish is not, so it stays true from any earlier run.
        m_iCompeleNum = 0;
        this.StartCoroutine(this.Download());
    }

    private IEnumerator Download()
    {
        // If the tables are already loaded, nothing is read, and progress is reported as complete
        // at once.
        if (MasterData.IsLoad)
        {
            m_iCompeleNum = FileNum;
            m_bFinish = true;
            yield break;
        }

        // After SyncLoad finishes, the coroutine ends with nothing further to do.
        if (!m_bAsync)
        {
            this.SyncLoad();
            yield break;
        }

        int max = Enum.GetNames(typeof(EMasterData)).Length;
        for (int i = 0; i < max; i++)
        {
            // The loop index is cast straight to the enum, so this relies on the EMasterData
            // values running from 0 with no gaps.
            m_eLoadFile = (EMasterData)i;

            // ファイルパス設定
            var path = GameDefine.GetAssetFullPath(GameDefine.MASTER_FILE_NAME[m_eLoadFile] + ".dat");
            m_sLoadLocalPath = path;

			// A missing file is skipped with no wait and no log. Otherwise LoadEnd is registered
			// as the callback, and the coroutine yields each frame until LoadEnd sets m_bDone.
			if (FileManager.IsExist(path))
			{
	            // ファイルをロードして呼び出される先
	            AsyncLocalFileLoader.Regist(path, true, LoadEnd);
	            while (!m_bDone) yield return true;
			}

            // Counted whether or not the file was there.
            m_iCompeleNum++;
            // Cleared so that the next file waits for its own callback.
            m_bDone = false;
        }

        m_bFinish = true;
        // Set only after the whole loop, so a later DownloadStart returns early through the IsLoad
        // check.
        MasterData.IsLoad = true;
    }

    public void SyncLoad()
    {
        int max = Enum.GetNames(typeof(EMasterData)).Length;
        for (int i = 0; i < max; i++)
        {
            m_eLoadFile = (EMasterData)i;

            // ファイルパス設定
            var path = GameDefine.GetAssetFullPath(GameDefine.MASTER_FILE_NAME[m_eLoadFile] + ".dat");

			if (FileManager.IsExist(path))
			{
				string content = FileManager.LoadFromLocal(path, string.Empty);
				// Set before LoadEnd so that, if parsing fails, the delete targets this file.
				m_sLoadLocalPath = path;
				LoadEnd(content);
			}
			else
			{
				Debug.Log("ファイルが見つかりませんでした\r\n" + path);
			}

            m_iCompeleNum++;
        }

        m_bFinish = true;
        MasterData.IsLoad = true;
    }

    /// <summary>
    /// ロード完了
    /// </summary>
    /// <param name="content"></param>
    public void LoadEnd(string content)
    {
        try
        {
            // A table whose case is not listed, or whose parse failed, keeps its earlier value.
            switch (m_eLoadFile)
            {
                case EMasterData.eABILITY: MasterData.Ability = JsonMapper.ToObject<Master.MasterAbility>(content); break;
                case EMasterData.eBENEDICTION: MasterData.Benediction = JsonMapper.ToObject<Master.MasterBenediction>(content); break;
                case EMasterData.eBOOST: MasterData.Boost = JsonMapper.ToObject<Master.MasterBoost>(content); break;
                case EMasterData.eCHARA:
                    MasterData.Chara = JsonMapper.ToObject<Master.MasterChara>(content);
                    // Reads the user name from GameStateManager, so the user must be set before
                    // the character table loads.
                    MasterData.Chara.SetHeroName(GameStateManager.User.name);
                    break;
                case EMasterData.eENEMY: MasterData.Enemy = JsonMapper.ToObject<Master.MasterEnemy>(content); break;
                case EMasterData.eEQUIP: MasterData.Equip = JsonMapper.ToObject<Master.MasterEquip>(content); break;
                case EMasterData.eFLICK: MasterData.Flick = JsonMapper.ToObject<Master.MasterFlickAction>(content); break;
                case EMasterData.eGACHA: MasterData.Gacha = JsonMapper.ToObject<Master.MasterGacha>(content); break;
                case EMasterData.eITEM: MasterData.Item = JsonMapper.ToObject<Master.MasterItem>(content); break;
                case EMasterData.eLANDFORM: MasterData.Landform = JsonMapper.ToObject<Master.MasterLandform>(content); break;
                case EMasterData.eMATERIAL: MasterData.Material = JsonMapper.ToObject<Master.MasterMaterial>(content); break;
                case EMasterData.eMISSION: MasterData.Mission = JsonMapper.ToObject<Master.MasterMission>(content); break;
                case EMasterData.eMODIFIER: MasterData.Modifier = JsonMapper.ToObject<Master.MasterModifier>(content); break;
                case EMasterData.ePRICE: MasterData.Price = JsonMapper.ToObject<Master.MasterPrice>(content); break;
                case EMasterData.eQUEST: MasterData.Quest = JsonMapper.ToObject<Master.MasterQuest>(content); break;
                case EMasterData.eRAID: MasterData.Raid = JsonMapper.ToObject<Master.MasterRaid>(content); break;
                case EMasterData.eRANKING: MasterData.Ranking = JsonMapper.ToObject<Master.MasterRanking>(content); break;
                case EMasterData.eRARITY: MasterData.Rarity = JsonMapper.ToObject<Master.MasterRarity>(content); break;
                case EMasterData.eRECIPE: MasterData.Recipe = JsonMapper.ToObject<Master.MasterRecipe>(content); break;
                case EMasterData.eSERIALCODE: MasterData.Serial = JsonMapper.ToObject<Master.MasterSerialcode>(content); break;
                case EMasterData.eSHOP: MasterData.Shop = JsonMapper.ToObject<Master.MasterShop>(content); break;
                case EMasterData.eSKILL: MasterData.Skill = JsonMapper.ToObject<Master.MasterSkill>(content); break;
                case EMasterData.eUNLOCK: MasterData.Unlock = JsonMapper.ToObject<Master.MasterUnlock>(content); break;
                case EMasterData.eUSER: MasterData.User = JsonMapper.ToObject<Master.MasterUser>(content); break;
                case EMasterData.eVEND: MasterData.Vend = JsonMapper.ToObject<Master.MasterVend>(content); break;
                case EMasterData.eWEATHER: MasterData.Weather = JsonMapper.ToObject<Master.MasterWeather>(content); break;
                case EMasterData.eWORDS: MasterData.Words = JsonMapper.ToObject<Master.MasterWord>(content); break;
                case EMasterData.eWORLD: MasterData.World = JsonMapper.ToObject<Master.MasterWorld>(content); break;

            }
        }
        catch (JsonException ex)
        {
            // Only JsonException is caught. The mismatched file is deleted and the loop goes on;
            // other exceptions reach the caller.
            Debug.LogWarning("ローカルにあるJSONファイルが現在のフォーマットと一致しなかった " + m_eLoadFile + "\r\n" + ex.Message);
            if (FileManager.IsExist(m_sLoadLocalPath))
            {
                FileManager.Delete(m_sLoadLocalPath);
            }
        }

        // Set on success and on failure alike, so the coroutine never waits forever on a file that
        // fails to parse.
        m_bDone = true;
    }
}
