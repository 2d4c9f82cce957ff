/*
 * Init records which kinds to ask for and sends their file names; Receive walks that same list, so
 * only requested kinds go through Store and Save, whatever other tables the reply carries. Store
 * copies a table into MasterData and hands it back, and Save then writes it as JSON under the
 * kind's file name with .dat. The attribute, elemental, drop_grade and timezone tables are taken
 * into memory whenever the reply holds them and never written to disk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// Fetches master tables from the server. Each table received is put into MasterData at once and
/// saved where MasterDataLoader reads it on the next start.
/// </summary>
public class APIMasterData : APIBase
{
    class Info
    {
        // テーブル名 (GameDefine.MASTER_FILE_NAME)
        public List<string> master { get; set; } = new List<string>();
    }
    Info m_sInfo = new Info();
    /// <summary>
    /// Empty until Init, so Receive stores no kind when Init was never called; Init keeps the
    /// caller's array itself, so later changes to it change what Receive walks.
    /// </summary>
    EMasterData[] m_aeList = new EMasterData[0];

    public APIMasterData() : base() { }

    public void Init(EMasterData[] list)
    {
        m_aeList = list;
        // Clearing first keeps a reused request from sending the names of an earlier Init.
        m_sInfo.master.Clear();
        foreach (var kind in list) {
            m_sInfo.master.Add(GameDefine.MASTER_FILE_NAME[kind]);
        }
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "master/Data";
    }

    public override IEnumerator Receive(ResponseData data)
    {
        // A reply without master data leaves every table, in memory and on disk, as it was.
        if (data.master == null || data.master.data == null) {
            yield break;
        }
        ResponseMaster.MasterData res = data.master.data;
        foreach (var kind in m_aeList) {
            object table = Store(kind, res);
            // A kind the reply left out is skipped, so its saved file and its MasterData table
            // keep the previous contents.
            if (table == null) {
                continue;
            }
            // Save runs after Store, so a table that fails to save is still in use for this
            // session.
            Save(GameDefine.GetAssetFullPath(GameDefine.MASTER_FILE_NAME[kind] + ".dat"), table);
        }
        // Tables the server sends along that have no file of their own.
        if (res.attribute != null) { MasterData.Attribute = res.attribute; }
        // Each of these replaces the MasterData table only when the reply carries it.
        if (res.elemental != null) { MasterData.Element = res.elemental; }
        if (res.drop_grade != null) { MasterData.Dropgrade = res.drop_grade; }
        if (res.timezone != null) { MasterData.Timezone = res.timezone; }
        yield break;
    }

    /// <summary>
    /// Puts the received table of kind into MasterData; returns it, or null when the reply left
    /// it out.
    /// </summary>
    static object Store(EMasterData kind, ResponseMaster.MasterData res)
    {
        // Each case assigns only a non-null table but returns the field either way, so a null
        // return is what tells Receive to skip the save.
        switch (kind) {
        case EMasterData.eITEM: if (res.item != null) { MasterData.Item = res.item; } return res.item;
        case EMasterData.eCHARA:
            if (res.chara != null) {
                // The hero name is set on the new table after the assignment and reads
                // GameStateManager.User.name, so the user has to be loaded before this reply
                // arrives.
                MasterData.Chara = res.chara;
                // As MasterDataLoader does: the hero takes the user's name.
                MasterData.Chara.SetHeroName(GameStateManager.User.name);
            }
            return res.chara;
        case EMasterData.eEQUIP: if (res.equip != null) { MasterData.Equip = res.equip; } return res.equip;
        case EMasterData.eENEMY: if (res.enemy != null) { MasterData.Enemy = res.enemy; } return res.enemy;
        case EMasterData.eQUEST: if (res.quest != null) { MasterData.Quest = res.quest; } return res.quest;
        case EMasterData.eWORLD: if (res.world != null) { MasterData.World = res.world; } return res.world;
        case EMasterData.eSHOP: if (res.shop != null) { MasterData.Shop = res.shop; } return res.shop;
        case EMasterData.eUSER: if (res.user != null) { MasterData.User = res.user; } return res.user;
        case EMasterData.eMATERIAL: if (res.material != null) { MasterData.Material = res.material; } return res.material;
        case EMasterData.eWEATHER: if (res.weather != null) { MasterData.Weather = res.weather; } return res.weather;
        case EMasterData.eLANDFORM: if (res.landform != null) { MasterData.Landform = res.landform; } return res.landform;
        case EMasterData.eUNLOCK: if (res.unlock != null) { MasterData.Unlock = res.unlock; } return res.unlock;
        case EMasterData.eABILITY: if (res.ability != null) { MasterData.Ability = res.ability; } return res.ability;
        case EMasterData.eSKILL: if (res.skill != null) { MasterData.Skill = res.skill; } return res.skill;
        case EMasterData.eBENEDICTION: if (res.benediction != null) { MasterData.Benediction = res.benediction; } return res.benediction;
        case EMasterData.eVEND: if (res.vend != null) { MasterData.Vend = res.vend; } return res.vend;
        case EMasterData.eRARITY: if (res.rarity != null) { MasterData.Rarity = res.rarity; } return res.rarity;
        case EMasterData.eRECIPE: if (res.recipe != null) { MasterData.Recipe = res.recipe; } return res.recipe;
        // Reply fields and MasterData members do not always share a name: flick_action fills Flick
        // and serialcode fills Serial.
        case EMasterData.eFLICK: if (res.flick_action != null) { MasterData.Flick = res.flick_action; } return res.flick_action;
        case EMasterData.eRAID: if (res.raid != null) { MasterData.Raid = res.raid; } return res.raid;
        case EMasterData.eSERIALCODE: if (res.serialcode != null) { MasterData.Serial = res.serialcode; } return res.serialcode;
        case EMasterData.eWORDS: if (res.words != null) { MasterData.Words = res.words; } return res.words;
        case EMasterData.eBOOST: if (res.boost != null) { MasterData.Boost = res.boost; } return res.boost;
        case EMasterData.eMISSION: if (res.mission != null) { MasterData.Mission = res.mission; } return res.mission;
        case EMasterData.eRANKING: if (res.ranking != null) { MasterData.Ranking = res.ranking; } return res.ranking;
        case EMasterData.eGACHA: if (res.gacha != null) { MasterData.Gacha = res.gacha; } return res.gacha;
        case EMasterData.ePRICE: if (res.price != null) { MasterData.Price = res.price; } return res.price;
        case EMasterData.eMODIFIER: if (res.modifier != null) { MasterData.Modifier = res.modifier; } return res.modifier;
        }
        // A kind without a case comes back null and is neither stored nor saved.
        return null;
    }

    /// <summary>
    /// Writes the table as plain JSON, the form MasterDataLoader parses: its instance members only
    /// (LitJson's writer would add constants such as MasterChara.HERO_CN, which its reader then
    /// cannot set). A table that cannot be written is only kept in memory.
    /// </summary>
    static readonly System.Text.Json.JsonSerializerOptions s_sJsonOption = new System.Text.Json.JsonSerializerOptions() { IncludeFields = true };

    static void Save(string path, object table)
    {
        try {
            // CreateDirectory makes any missing folders and does nothing when they exist, so the
            // first save into an empty asset folder works.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // IncludeFields also writes public fields, not only properties; WriteAllText replaces
            // any earlier file whole.
            File.WriteAllText(path, System.Text.Json.JsonSerializer.Serialize(table, table.GetType(), s_sJsonOption));
        }
        catch (Exception ex) {
            // Creating the folder, serializing and writing all fail into this one handler, which
            // only logs the path and message and lets Receive go on with the next kind.
            Debug.LogWarning("マスターデータを保存できませんでした " + path + "\r\n" + ex.Message);
        }
    }
}
