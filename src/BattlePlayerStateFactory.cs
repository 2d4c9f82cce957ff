/*
 * Builds every battle state a BattlePlayer uses; each is a new component on the character's
 * GameObject, registered through SetupBattleState under its EState. SetupCharaState first adds the
 * shared states, then the AI state chosen by weapon range and AI type. Next comes the
 * special-skill state chosen by the character's master skill type, then the idle and attack pair
 * chosen by weapon type, and finally the left and up flick states from the character's flick data.
 */
using UnityEngine;


public class BattlePlayerStateFactory
{
    /// <summary>
    /// chara.m_param has to be filled first, since the AI type, character id and flick data are all
    /// read from it.
    /// </summary>
    public static void SetupCharaState(BattlePlayer chara)
    {
        // These eight states are added for every character regardless of weapon or skill.
        chara.SetupBattleState(BattleCharacter.EState.eMOVE, chara.gameObject.AddComponent<BattleStateMove>());
        chara.SetupBattleState(BattleCharacter.EState.eDAMAGE, chara.gameObject.AddComponent<BattleStateDamage>());
        chara.SetupBattleState(BattleCharacter.EState.eKNOCK_BACK, chara.gameObject.AddComponent<BattleStateKnockBack>());
        chara.SetupBattleState(BattleCharacter.EState.eDIRECT_ATTACK, chara.gameObject.AddComponent<BattleStateDirectAttack>());
        chara.SetupBattleState(BattleCharacter.EState.eHEAVY_ATTACK_WAIT, chara.gameObject.AddComponent<BattleStateHeavyAttackWait>());
        chara.SetupBattleState(BattleCharacter.EState.eHEAVY_ATTACK_INPUT, chara.gameObject.AddComponent<BattleStateHeavyInput>());
        chara.SetupBattleState(BattleCharacter.EState.eJUMPIN, chara.gameObject.AddComponent<BattleStateJumpIn>());
        chara.SetupBattleState(BattleCharacter.EState.eSTAN, chara.gameObject.AddComponent<BattleStateStan>());

        //Chara AI の追加
        SetAIState(chara.GetWeaponType(), (EBattleAIType)chara.m_param.m_aiType, chara);

        // スキルの追加
        Master.SkillInfo info = MasterData.Skill.Find(chara.m_param.m_charaId);
        // The record from MasterData.Skill.Find is used without a null check, so a skill must
        // exist for m_charaId.
        ESkillType type = (ESkillType)info.type;

        // Every branch registers exactly one eSP_ATTACK state; a skill type not listed falls back
        // to a plain BattleStateSkillAttack.
        switch (type)
        {
            // 攻撃
            case ESkillType.eATTACK:
                chara.SetupBattleState(BattleCharacter.EState.eSP_ATTACK, chara.gameObject.AddComponent<BattleStateSkillAttack>());
                break;
            // ドレイン攻撃
            case ESkillType.eATTACK_DRAIN:
                // The component is kept in a local so its drain flag can be set after
                // registration; the registered state is the same object, so the flag still
                // applies.
                BattleStateSkillAttack attackState = chara.gameObject.AddComponent<BattleStateSkillAttack>();
                chara.SetupBattleState(BattleCharacter.EState.eSP_ATTACK, attackState);
                attackState.m_bDrain = true;
                break;
            // 回復
            case ESkillType.eHEAL:
                chara.SetupBattleState(BattleCharacter.EState.eSP_ATTACK, chara.gameObject.AddComponent<BattleStateSkillHeal>());
                break;
            // 回復蘇生
            case ESkillType.eHEAL_RIVIVAL:
                // Same pattern as the drain case: a BattleStateSkillHeal registered first and then
                // given m_revival.
                BattleStateSkillHeal healState = chara.gameObject.AddComponent<BattleStateSkillHeal>();
                chara.SetupBattleState(BattleCharacter.EState.eSP_ATTACK, healState);
                healState.m_revival = true;
                break;
            // 武器破壊
            case ESkillType.eATTACK_WEAPONBREAK:
                chara.SetupBattleState(BattleCharacter.EState.eSP_ATTACK, chara.gameObject.AddComponent<BattleStateSkillWeaponBreak>());
                break;
            default:
                chara.SetupBattleState(BattleCharacter.EState.eSP_ATTACK, chara.gameObject.AddComponent<BattleStateSkillAttack>());
                break;

        }

        // Every branch, default included, registers both an eIDLE and an eATTACK state for the
        // weapon.
        switch (chara.GetWeaponType())
        {
            case EEquipmentType.eROD:
                chara.SetupBattleState(BattleCharacter.EState.eIDLE, chara.gameObject.AddComponent<MagicianStateIdle>());

                chara.SetupBattleState(BattleCharacter.EState.eATTACK, chara.gameObject.AddComponent<MagicianStateAttack>());

                break;
            case EEquipmentType.eSTAFF:
                chara.SetupBattleState(BattleCharacter.EState.eIDLE, chara.gameObject.AddComponent<HealerStateIdle>());

                chara.SetupBattleState(BattleCharacter.EState.eATTACK, chara.gameObject.AddComponent<HealerStateAttack>());

                break;
            // Bow, gun and rifle share ArcherStateIdle; only the bow uses ArcherStateAttack. These
            // are also the three weapons SetAIState treats as long range.
            case EEquipmentType.eBOW:
                chara.SetupBattleState(BattleCharacter.EState.eIDLE, chara.gameObject.AddComponent<ArcherStateIdle>());

                chara.SetupBattleState(BattleCharacter.EState.eATTACK, chara.gameObject.AddComponent<ArcherStateAttack>());

                break;
            // eGUN and eRIFLE register identical states, both attacking through GunStateAttack.
            case EEquipmentType.eGUN:
                chara.SetupBattleState(BattleCharacter.EState.eIDLE, chara.gameObject.AddComponent<ArcherStateIdle>());

                chara.SetupBattleState(BattleCharacter.EState.eATTACK, chara.gameObject.AddComponent<GunStateAttack>());

                break;
            case EEquipmentType.eRIFLE:
                chara.SetupBattleState(BattleCharacter.EState.eIDLE, chara.gameObject.AddComponent<ArcherStateIdle>());

                chara.SetupBattleState(BattleCharacter.EState.eATTACK, chara.gameObject.AddComponent<GunStateAttack>());

                break;
            // eRANCE, eSPEAR, eSWORD, eMACE, eRAPIER, eHAMMER, eKNUKCLE and eBLADE all register
            // the same pair as the default case.
            case EEquipmentType.eRANCE:
                chara.SetupBattleState(BattleCharacter.EState.eIDLE, chara.gameObject.AddComponent<BattleStateIdle>());

                chara.SetupBattleState(BattleCharacter.EState.eATTACK, chara.gameObject.AddComponent<BattleStateAttack>());

                break;

            case EEquipmentType.eSPEAR:
                chara.SetupBattleState(BattleCharacter.EState.eIDLE, chara.gameObject.AddComponent<BattleStateIdle>());

                chara.SetupBattleState(BattleCharacter.EState.eATTACK, chara.gameObject.AddComponent<BattleStateAttack>());

                break;

            // Only the attack differs here: DualStateAttack, with the usual BattleStateIdle.
            case EEquipmentType.eDUALSWORD:
                chara.SetupBattleState(BattleCharacter.EState.eIDLE, chara.gameObject.AddComponent<BattleStateIdle>());

                chara.SetupBattleState(BattleCharacter.EState.eATTACK, chara.gameObject.AddComponent<DualStateAttack>());

                break;

            case EEquipmentType.eSWORD:
                chara.SetupBattleState(BattleCharacter.EState.eIDLE, chara.gameObject.AddComponent<BattleStateIdle>());

                chara.SetupBattleState(BattleCharacter.EState.eATTACK, chara.gameObject.AddComponent<BattleStateAttack>());

                break;

            case EEquipmentType.eMACE:
                chara.SetupBattleState(BattleCharacter.EState.eIDLE, chara.gameObject.AddComponent<BattleStateIdle>());

                chara.SetupBattleState(BattleCharacter.EState.eATTACK, chara.gameObject.AddComponent<BattleStateAttack>());

                break;

            case EEquipmentType.eRAPIER  :
                chara.SetupBattleState(BattleCharacter.EState.eIDLE, chara.gameObject.AddComponent<BattleStateIdle>());

                chara.SetupBattleState(BattleCharacter.EState.eATTACK, chara.gameObject.AddComponent<BattleStateAttack>());

                break;

            case EEquipmentType.eHAMMER  :
                chara.SetupBattleState(BattleCharacter.EState.eIDLE, chara.gameObject.AddComponent<BattleStateIdle>());

                chara.SetupBattleState(BattleCharacter.EState.eATTACK, chara.gameObject.AddComponent<BattleStateAttack>());

                break;

            case EEquipmentType.eKNUKCLE  :
                chara.SetupBattleState(BattleCharacter.EState.eIDLE, chara.gameObject.AddComponent<BattleStateIdle>());

                chara.SetupBattleState(BattleCharacter.EState.eATTACK, chara.gameObject.AddComponent<BattleStateAttack>());

                break;

            case EEquipmentType.eBLADE   :
                chara.SetupBattleState(BattleCharacter.EState.eIDLE, chara.gameObject.AddComponent<BattleStateIdle>());

                chara.SetupBattleState(BattleCharacter.EState.eATTACK, chara.gameObject.AddComponent<BattleStateAttack>());

                break;
            case EEquipmentType.eHARP    :
                chara.SetupBattleState(BattleCharacter.EState.eIDLE, chara.gameObject.AddComponent<HarpStateIdle>());

                chara.SetupBattleState(BattleCharacter.EState.eATTACK, chara.gameObject.AddComponent<HarpStateAttack>());
                break;

            // Any weapon type not listed above also ends here with BattleStateIdle and
            // BattleStateAttack.
            default:
                chara.SetupBattleState(BattleCharacter.EState.eIDLE, chara.gameObject.AddComponent<BattleStateIdle>());

                chara.SetupBattleState(BattleCharacter.EState.eATTACK, chara.gameObject.AddComponent<BattleStateAttack>());
                break;
        }

        // フリック
        SetFlickState(BattleCharaParam.EFlickAttackType.eLEFT, chara);
        // Flick states are set up last, one call per slot; a call adds nothing when its slot has
        // no flick attack.
        SetFlickState(BattleCharaParam.EFlickAttackType.eUP,chara);
    }


    // フリック
    private static void SetFlickState(BattleCharaParam.EFlickAttackType type, BattlePlayer chara)
    {
        // フリック管轄
        if (chara.m_param.m_flickAttackId[(int)type] > 0)
        {
            // Flick data comes from two parallel arrays at the same slot index: m_flickAttackId
            // decides whether the slot is used (id above 0) and m_flickSkillInfo supplies its
            // details.
            BattleFlickSkillInfo info = chara.m_param.m_flickSkillInfo[(int)type];

            StateFlickBase flickState = null;
            // The switch uses the top-level EFlickAttackType, a separate enum from the
            // BattleCharaParam.EFlickAttackType slot; a kind not listed leaves flickState null, so
            // nothing is registered for the slot.
            switch ((EFlickAttackType)info.m_type)
            {
                case EFlickAttackType.eNORMAL:
                    flickState = chara.gameObject.AddComponent<StateNormalFlick>();
                    break;
                case EFlickAttackType.eTWICE:
                    flickState = chara.gameObject.AddComponent<StateTwiceFlick>();
                    break;
                case EFlickAttackType.eTRIPLE:
                    flickState = chara.gameObject.AddComponent<StateTripleFlick>();
                    break;
                case EFlickAttackType.eHEAL_RANGE:
                    flickState = chara.gameObject.AddComponent<StateFlickHeal>();
                    break;
                case EFlickAttackType.eREVIVAL:
                    flickState = chara.gameObject.AddComponent<StateFlickRevival>();
                    break;
                case EFlickAttackType.eBUF:
                    flickState = chara.gameObject.AddComponent<StateFlickBuf>();
                    break;
            }

            if (flickState != null)
            {
                // The state gets both its skill info and its slot, so one class such as
                // StateNormalFlick can serve either heavy-attack direction.
                flickState.SetFlickInfo(info);

                if (type == BattleCharaParam.EFlickAttackType.eLEFT)
                {
                    flickState.SetFlickType(BattleCharaParam.EFlickAttackType.eLEFT);
                    chara.SetupBattleState(BattleCharacter.EState.eHEAVY_ATTACK_LEFT, flickState);
                }
                else
                {
                    // Any slot other than eLEFT registers as eHEAVY_ATTACK_UP; SetupCharaState
                    // calls this only with eLEFT and eUP.
                    flickState.SetFlickType(BattleCharaParam.EFlickAttackType.eUP);
                    chara.SetupBattleState(BattleCharacter.EState.eHEAVY_ATTACK_UP, flickState);
                }
            }
        }
    }

    /// <summary>
    /// Registers the eAI_CONTROL state: the AI type picks the family, and the weapon picks between
    /// its melee class and its Archer-suffixed ranged class.
    /// </summary>
    private static void SetAIState(EEquipmentType type, EBattleAIType aiType, BattlePlayer chara)
    {
        // Only eGUN, eRIFLE and eBOW count as long range; every other weapon gets the melee class.
        bool bLong = false;

        switch (type)
        {
            case EEquipmentType.eGUN:
            case EEquipmentType.eRIFLE:
            case EEquipmentType.eBOW:
                bLong = true;
                break;

            default:
                break;
        }


        // Five named AI types have their own pair; any other value of the cast m_aiType lands in
        // default.
        switch (aiType)
        {
            case EBattleAIType.eBEARSERKER:
                if (bLong)
                {
                    chara.SetupBattleState(BattleCharacter.EState.eAI_CONTROL, chara.gameObject.AddComponent<BattleStateBerserkerAIArcher>());
                }
                else
                {
                    chara.SetupBattleState(BattleCharacter.EState.eAI_CONTROL, chara.gameObject.AddComponent<BattleStateBerserkerAI>());
                }
                break;
            case EBattleAIType.eWARRIOR:
                if (bLong)
                {
                    chara.SetupBattleState(BattleCharacter.EState.eAI_CONTROL, chara.gameObject.AddComponent<BattleStateWarriorAIArcher>());
                }
                else
                {
                    chara.SetupBattleState(BattleCharacter.EState.eAI_CONTROL, chara.gameObject.AddComponent<BattleStateWarriorAI>());
                }
                break;
            case EBattleAIType.eKNIGHT:
                if (bLong)
                {
                    chara.SetupBattleState(BattleCharacter.EState.eAI_CONTROL, chara.gameObject.AddComponent<BattleStateKnightAIArcher>());
                }
                else
                {
                    chara.SetupBattleState(BattleCharacter.EState.eAI_CONTROL, chara.gameObject.AddComponent<BattleStateKnightAI>());
                }
                break;
            case EBattleAIType.eADVENTURER:
                if (bLong)
                {
                    chara.SetupBattleState(BattleCharacter.EState.eAI_CONTROL, chara.gameObject.AddComponent<BattleStateAIControlArcher>());
                }
                else
                {
                    chara.SetupBattleState(BattleCharacter.EState.eAI_CONTROL, chara.gameObject.AddComponent<BattleStateAIControl>());
                }
                break;
            case EBattleAIType.ePRIEST:
                if (bLong)
                {
                    chara.SetupBattleState(BattleCharacter.EState.eAI_CONTROL, chara.gameObject.AddComponent<BattleStatePriestAIArcher>());
                }
                else
                {
                    chara.SetupBattleState(BattleCharacter.EState.eAI_CONTROL, chara.gameObject.AddComponent<BattleStatePriestAI>());
                }
                break;

            // For example, an unlisted AI type with a bow gives BattleStateDefaultAIArcher, and
            // with a sword BattleStateDefaultAI.
            default:
                if (bLong)
                {
                    chara.SetupBattleState(BattleCharacter.EState.eAI_CONTROL, chara.gameObject.AddComponent<BattleStateDefaultAIArcher>());
                }
                else
                {
                    chara.SetupBattleState(BattleCharacter.EState.eAI_CONTROL, chara.gameObject.AddComponent<BattleStateDefaultAI>());
                }
                break;
        }
    }
}
