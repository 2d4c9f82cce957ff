/*
 * Decides which field-map locations of an area get a repop quest, keeps that choice per area in
 * PlayerPrefs and pushes it to the map objects. RepopQuest is the entry point. It loads the saved
 * list, lets RepopExecute add entries based on the time since the last repop, and then has
 * RepopDisplay hand each entry to its object. The saved list and the last repop date are the
 * shared state. RepopClear removes one location's entry, so a later RepopQuest can draw that
 * location again. Nothing runs until the main mix tutorial is clear.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class FieldMapRepopManager
{
    /// <summary>
    /// Pairs a location cn with the quest cn drawn for it. It is saved as the text
    /// "location,quest".
    /// </summary>
    public class RepopInfo
    {
        public int locationCn;
        public int questCn;

        public RepopInfo(int _locationCn, int _questCn)
        {
            locationCn = _locationCn;
            questCn = _questCn;
        }
    }

    public static void RepopQuest(int areaCn, List<FieldMap_ObjectBase> targetList, int allRepopTargetNum)
    {
        // チュートリアル終了後から制限可能
        if (!GameStateManager.Tutorial.IsClear(ETutorial.eMAIN_MIX))
        {
            return;
        }

        // リポップリストを読み込み
        var repopQuestList = LoadRepopList(areaCn);

        // リポップリスト反映・リポップリスト出力処理
        var data = RepopExecute(areaCn, targetList, repopQuestList, allRepopTargetNum);

        // リポップリストの表示
        RepopDisplay(targetList, data);
    }

    /// <summary>
    /// Looks up the location's area to find which saved list holds it. It returns quietly when the
    /// location or its entry is not found, and otherwise saves the list again without that entry.
    /// </summary>
    public static void RepopClear(int locationCn)
    {
        var data = WorldDictionary.FindLocation(locationCn);
        if (data == null)
        {
            return;
        }

        var locations = LoadRepopList(data.area.info.cn);
        var targetlocation = locations.Find(x => x.locationCn == locationCn);
        
        if (targetlocation == null)
        {
            return;
        }

        locations.Remove(targetlocation);
        SaveRepopList(data.area.info.cn, locations);
    }

    private static void RepopDisplay(List<FieldMap_ObjectBase> targetList, List<RepopInfo> repopQuestList)
    {
        var repopIcon = targetList.Where(x => repopQuestList.Any(y => y.locationCn == x.m_iLocationID));
        foreach (var target in targetList)
        {
            // Objects with no entry are left as they are, and the first entry matching a location
            // ID wins.
            var repopInfo = repopQuestList.FirstOrDefault(x => x.locationCn == target.m_iLocationID);
            if (repopInfo == null)
            {
                continue;
            }
            target.SetRepopQuest(repopInfo.questCn);
        }
    }

    private static List<RepopInfo> RepopExecute(int areaCn, List<FieldMap_ObjectBase> targetList, List<RepopInfo> repopQuestList, int allRepopTargetNum)
    {
        var area = WorldDictionary.FindArea(areaCn);
        // Without repop settings (positive max and itv, and a non-empty quest array) the list is
        // returned as loaded and no date is saved.
        if (area == null || area.info.repop == null || area.info.repop.max <= 0 || area.info.repop.itv <= 0 || area.info.repop.quest == null || area.info.repop.quest.Length <= 0)
        {
            return repopQuestList;
        }

        DateTime now = new DateTime();

        try
        {
            // Elapsed time is measured against server time. If that time is missing or can't be
            // parsed, the list is returned unchanged.
            now = DateTime.Parse(GameStateManager.ResData.server.time);
        }
        catch (FormatException)
        {
            return repopQuestList;
        }
        catch (ArgumentNullException)
        {
            return repopQuestList;
        }

        // 最終リポップ日時
        DateTime lastDate = LoadLastRepopDate(area.info.cn);

        // 現在日時と最終リポップ日時の差のチェック
        if (now < lastDate)
        {
            // A saved date later than server time adds nothing and leaves the stored date as it
            // is.
            return repopQuestList;
        }

        // 現在日時と最終リポップ日時の差分
        TimeSpan timeSpan = now - lastDate;

        // リポップリストのリポップ数
        int repopNum = repopQuestList.Count;

        // リポップリストのリポップ数算定（計算式）
        int allRepopTarget = targetList.Count + repopNum;

        // リポップ上限数
        int repopMaxNum = Mathf.RoundToInt(((float)allRepopTarget / (float)allRepopTargetNum) * area.info.repop.max);

        // リポップ間隔で計算したリポップ数
        int repopPerNum = (int)(timeSpan.TotalSeconds / area.info.repop.itv);

        // 今回追加するリポップ総数
        int addRepopNum = Mathf.Max(Mathf.Min(repopPerNum, repopMaxNum - repopNum), 0);

        // リポップ総数
        int totalRepopNum = addRepopNum + repopNum;
        // Worked example: 8 targets plus 2 saved entries, with allRepopTargetNum 20 and max 10,
        // give repopMaxNum = round(10/20*10) = 5. An elapsed 10000 s with itv 3600 gives
        // repopPerNum 2, so addRepopNum is min(2, 5-2) = 2 and the total of 4 stays below 5.
        if (repopMaxNum <= totalRepopNum)
        {
            SaveLastRepopDate(area.info.cn, now);
        }
        else
        {
            // 増える分だけリポップ時間を追加して保存
            int addSeconds = addRepopNum * area.info.repop.itv;
            // Below the cap only the intervals used are added to the date. In the example it saves
            // lastDate + 7200 s, and the remaining 2800 s count toward the next repop. Once the
            // cap is reached the clock restarts at now, so time spent full is not banked.
            SaveLastRepopDate(area.info.cn, lastDate.AddSeconds(addSeconds));
        }

        // With nothing to add, the list is returned without being saved again.
        if (addRepopNum <= 0)
        {
            return repopQuestList;
        }
        
        // リポップ候補クエストリスト抽選
        var questCn = new List<int>();
        // When QuestManager.IsReturn is set, QuestManager.Location is excluded from the draw.
        if (QuestManager.IsReturn && 0 != QuestManager.Location)
        {
            questCn.Add(QuestManager.Location);
        }

        var targetCandidateList = new List<FieldMap_ObjectBase>();
        // Works on a copy, so removing drawn or rejected candidates leaves targetList intact.
        targetCandidateList.AddRange(targetList);

        for (int i = 0; i < addRepopNum; i++)
        {
            // The loop can add fewer than addRepopNum entries when the candidates run out.
            if (targetCandidateList.IsEmpty())
            {
                break;
            }

            // 対象のロケーションを抽選
            var repopObj = targetCandidateList.ArrayRand();

            // 候補のロケーションとかぶる場合は、次回抽選
            if (repopQuestList != null && repopQuestList.Any(x => x.locationCn == repopObj.m_iLocationID) || questCn != null && questCn.Contains(repopObj.m_iLocationID))
            {
                targetCandidateList.Remove(repopObj);
                // A rejected candidate does not use up a slot, because i is decremented. Removing
                // it still lets the loop end.
                i--;
                continue;
            }

            // 対象クエストを抽選
            var quest = area.info.repop.quest.ArrayRand();

            // 抽選したロケーションを保存、以降抽選対象から外す
            repopQuestList.Add(new RepopInfo(repopObj.m_iLocationID, quest.cn));
            // Removing the chosen object keeps one entry per location.
            targetCandidateList.Remove(repopObj);
        }

        // リポップロケーションリストを保存
        SaveRepopList(areaCn, repopQuestList);

        return repopQuestList;
    }


    private static void SaveRepopList(int areaCn, List<RepopInfo> repopList)
    {
        // The format is "loc,quest" pairs joined by semicolons, e.g. "12,305;15,310", stored under
        // "RepopLocation" plus the area cn.
        string save_value = string.Join(";", repopList.Select(x => string.Format("{0},{1}", x.locationCn, x.questCn)).ToArray());

        PlayerPrefs.SetString("RepopLocation" + areaCn.ToString(), save_value);
        PlayerPrefs.Save();
    }

    private static List<RepopInfo> LoadRepopList(int areaCn)
    {
        // ロケーションリストの初期化
        List<RepopInfo> repopList = new List<RepopInfo>();

        // セーブロード
        string workStr = PlayerPrefs.GetString("RepopLocation" + areaCn.ToString()
                                              , string.Empty);

        if (workStr == null)
        {
            return repopList;
        }

        // リポップ済みロケーションカタログNoリストを取得
        string[] workStrArr = workStr.Split(';');
        foreach (string str in workStrArr)
        {
            string[] text = str.Split(',');
            // A missing key or an empty value splits into one piece with no comma, so it yields an
            // empty list.
            if (text.Length >= 2)
            {
                // int.Parse throws on a field that is not numeric.
                repopList.Add(new RepopInfo(int.Parse(text[0]), int.Parse(text[1])));
            }

        }
        return repopList;
    }

    private static DateTime LoadLastRepopDate(int areaCn)
    {
        // With no saved date the current server time is used. The first call then sees zero
        // elapsed time, and the date is recorded at that point.
        string workStr = PlayerPrefs.GetString("LastRepopDate" + areaCn.ToString(), GameStateManager.ResData.server.time);
        return DateTime.Parse(workStr);
    }

    private static void SaveLastRepopDate(int areaCn, DateTime date)
    {
        string workStr = PlayerPrefs.GetString("LastRepopDate" + areaCn.ToString(), GameStateManager.ResData.server.time);
        // The date is written with DateTime.ToString and read back with DateTime.Parse, both in
        // the current culture.
        PlayerPrefs.SetString("LastRepopDate" + areaCn.ToString(), date.ToString());
        PlayerPrefs.Save();
    }
}
