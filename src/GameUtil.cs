/*
 * Converts equipment types through two fixed lookup tables. One maps each concrete weapon, armor
 * or accessory type to its broad category, and the other maps it to the hand slot it takes. The
 * forward lookups return eNONE for types neither table lists. The reverse lookup scans the
 * category table for a matching value. IsExpEquipType picks out the experience and limit-break
 * types, none of which appear in either table.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// ゲーム内業務ロジック関数クラス.
/// </summary>
public class GameUtil {

    // 武器種類の変換テーブル
    private static Dictionary<EEquipType, EEquipmentType> typeConvertData = new Dictionary<EEquipType, EEquipmentType>()
    {
        // 武器
        {EEquipType.eSWORD,         EEquipmentType.eSWORD},
        {EEquipType.eBLADE,         EEquipmentType.eBLADE},
        {EEquipType.eDUALSWORD,     EEquipmentType.eDUALSWORD},
        {EEquipType.eMACE,          EEquipmentType.eMACE},
        {EEquipType.eKNUKCLE,       EEquipmentType.eKNUKCLE},
        {EEquipType.eHAMMER,        EEquipmentType.eHAMMER},
        {EEquipType.eRAPIER,        EEquipmentType.eRAPIER},
        {EEquipType.eSPEAR,         EEquipmentType.eSPEAR},
        {EEquipType.eLANCE,         EEquipmentType.eRANCE},
        {EEquipType.eBOW,           EEquipmentType.eBOW},
        {EEquipType.eGUN,           EEquipmentType.eGUN},
        {EEquipType.eRIFLE,         EEquipmentType.eRIFLE},
        {EEquipType.eROD,           EEquipmentType.eROD},
        {EEquipType.eSTAFF,         EEquipmentType.eSTAFF},
        {EEquipType.eHARP,          EEquipmentType.eHARP},
        // 防具
        {EEquipType.eSHIELD,        EEquipmentType.eSHIELD},
        {EEquipType.eSHIELD_M,      EEquipmentType.eSHIELD},
        {EEquipType.eSHIELD_F,      EEquipmentType.eSHIELD},
        {EEquipType.eSHIELD_MF,     EEquipmentType.eSHIELD},
        {EEquipType.eHELM,          EEquipmentType.eHELM},
        {EEquipType.eHELM_M,        EEquipmentType.eHELM},
        {EEquipType.eHELM_F,        EEquipmentType.eHELM},
        {EEquipType.eHELM_MF,       EEquipmentType.eHELM},
        {EEquipType.eBODY,          EEquipmentType.eBODY},
        {EEquipType.eBODY_M,        EEquipmentType.eBODY},
        {EEquipType.eBODY_F,        EEquipmentType.eBODY},
        {EEquipType.eBODY_MF,       EEquipmentType.eBODY},
        // アクセサリ
        {EEquipType.eACCESSORY,     EEquipmentType.eACCESSORY},
        {EEquipType.eACCESSORY_M,   EEquipmentType.eACCESSORY},
        {EEquipType.eACCESSORY_F,   EEquipmentType.eACCESSORY},
        {EEquipType.eACCESSORY_MF,  EEquipmentType.eACCESSORY},
    };

    // 武器種類の変換テーブル(武器装備数用)
    private static Dictionary<EEquipType, EHandType> scHandTypeData = new Dictionary<EEquipType, EHandType>()
    {
        // 武器
        {EEquipType.eSWORD,         EHandType.eONE},
        {EEquipType.eBLADE,         EHandType.eBOTH},
        {EEquipType.eDUALSWORD,     EHandType.eBOTH},
        {EEquipType.eMACE,          EHandType.eONE},
        {EEquipType.eKNUKCLE,       EHandType.eBOTH},
        {EEquipType.eHAMMER,        EHandType.eBOTH},
        {EEquipType.eRAPIER,        EHandType.eONE},
        {EEquipType.eSPEAR,         EHandType.eONE},
        {EEquipType.eLANCE,         EHandType.eBOTH},
        {EEquipType.eBOW,           EHandType.eBOTH},
        {EEquipType.eGUN,           EHandType.eONE},
        {EEquipType.eRIFLE,         EHandType.eBOTH},
        {EEquipType.eROD,           EHandType.eONE},
        {EEquipType.eSTAFF,         EHandType.eONE},
        {EEquipType.eHARP,          EHandType.eBOTH},
        // 防具
        {EEquipType.eSHIELD,        EHandType.eSUB},
        {EEquipType.eSHIELD_M,      EHandType.eSUB},
        {EEquipType.eSHIELD_F,      EHandType.eSUB},
        {EEquipType.eSHIELD_MF,     EHandType.eSUB},
        {EEquipType.eHELM,          EHandType.eNONE},
        {EEquipType.eHELM_M,        EHandType.eNONE},
        {EEquipType.eHELM_F,        EHandType.eNONE},
        {EEquipType.eHELM_MF,       EHandType.eNONE},
        {EEquipType.eBODY,          EHandType.eNONE},
        {EEquipType.eBODY_M,        EHandType.eNONE},
        {EEquipType.eBODY_F,        EHandType.eNONE},
        {EEquipType.eBODY_MF,       EHandType.eNONE},
        // アクセサリ
        {EEquipType.eACCESSORY,     EHandType.eNONE},
        {EEquipType.eACCESSORY_M,   EHandType.eNONE},
        {EEquipType.eACCESSORY_F,   EHandType.eNONE},
        {EEquipType.eACCESSORY_MF,  EHandType.eNONE},
    };

    /// <summary>
    /// 装備種類からカテゴリに変換.
    /// </summary>
    /// <returns>The type to equipment type.</returns>
    /// <param name="eType">E type.</param>
    public static EEquipmentType EquipTypeToEquipmentType(EEquipType eType)
    {
        // Types outside the table, such as eNONE and every type IsExpEquipType accepts, map to
        // eNONE instead of making the indexer throw KeyNotFoundException.
        if (!typeConvertData.ContainsKey(eType))
        {
            return EEquipmentType.eNONE;
        }
        return typeConvertData[eType];
    }

    /// <summary>
    /// カテゴリから装備種類に変換.
    /// </summary>
    /// <returns>The type to equip type.</returns>
    /// <param name="eType">E type.</param>
    public static EEquipType EquipmentTypeToEquipType(EEquipmentType eType)
    {
        // The table is many-to-one: eSHIELD, eSHIELD_M, eSHIELD_F and eSHIELD_MF all map to
        // eSHIELD, so a category can have several candidate keys. This guard keeps First below
        // from throwing InvalidOperationException on an empty sequence.
        if (!typeConvertData.ContainsValue(eType))
        {
            return EEquipType.eNONE;
        }
        // Returns whichever matching key enumeration meets first, so the round trip is lossy:
        // eHELM_F goes to eHELM and back to one of the four helm keys. One-to-one pairs such as
        // eLANCE and eRANCE come back unchanged. The table is scanned once in ContainsValue and
        // again here up to the first match.
        return typeConvertData.Where(x => x.Value == eType).Select(x => x.Key).First();
    }

    /// <summary>
    /// 指定した武器の装備部位を取得.
    /// </summary>
    public static EHandType GetEquipHandType(EEquipType eType)
    {
        // Missing types fall back to eNONE, the same value helms, bodies and accessories get from
        // the table, so a caller cannot tell an unlisted type from one that takes no hand.
        if (!scHandTypeData.ContainsKey(eType))
        {
            return EHandType.eNONE;
        }
        return scHandTypeData[eType];
    }

    /// <summary>
    /// 指定した武器が経験値テーブル使用の武器か.
    /// </summary>
    public static bool IsExpEquipType(EEquipType type)
    {
        // The grouped cases fall through to one return. They cover the exp types and eLEVEL_BREAK,
        // all absent from both tables, so the conversions above give eNONE for them.
        switch (type)
        {
            case EEquipType.eEXP_ALL:
            case EEquipType.eEXP_WEAPON:
            case EEquipType.eEXP_ARMOR:
            // 武器種
            case EEquipType.eEXP_SLASH:
            case EEquipType.eEXP_STRIKE:
            case EEquipType.eEXP_THRUST:
            case EEquipType.eEXP_SHOOTING:
            case EEquipType.eEXP_MAGIC:
            // 防具種
            case EEquipType.eEXP_SHIELD:
            case EEquipType.eEXP_HELM:
            case EEquipType.eEXP_BODY:
            case EEquipType.eEXP_ACCESSORY:
            // 限界突破
            case EEquipType.eLEVEL_BREAK:
                return true;
        }
        // Every other value, including eNONE and each type in the two tables, lands here.
        return false;
    }
}
