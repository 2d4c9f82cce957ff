/*
 * Runs a warrior AI through the shared m_aiState. INIT returns the character to its last ground
 * until the player zone is reached, and WAIT counts m_aiWait down. EXEC heals first when items
 * remain and the HP rate is at most 30%. Without a held target, it looks for a living, searchable
 * enemy within 2.5 that no other party member targets, then falls back to the nearest enemy within
 * 2.5 even if it is already taken. A held target is followed, attacked directly while IsStan is
 * true, or dropped once dead or unsearchable.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleStateWarriorAI : BattleStateBase
{
    private BattleEnemy m_aiTargetEnemy = null;
    private float m_aiWait = 0.0f;
    private bool m_bAiWait = false;

    /// <summary>
    /// The same 2.5 limit applies to the untargeted-enemy search and to the nearest-enemy fallback.
    /// </summary>
    private float m_attackSetRange = 2.5f;
    private float m_flickSetRange = 0.75f;
    private float m_healHpRate = 0.3f;

    public override void Execute()
    {

        switch( m_chara.m_aiState )
        {
            case BattlePlayer.EAIState.eINIT:
            {
                // INIT moves the character to its last ground while it stands on one. EXEC starts,
                // facing left, only when the ground type is ePLAYER_ZONE.
                if( m_chara.m_onGround.GetGroundType() != BattleGround.EGroundType.ePLAYER_ZONE )
                {
                    m_chara.SetMoveToGround( m_battleMain.m_ground[m_chara.m_lastGroundId] );
                }
                else
                {
                    m_chara.SetDirection(BattleCharacter.EDir.eLEFT);
                    m_chara.m_aiState = BattlePlayer.EAIState.eEXEC;
                }
            }
            break;
            case BattlePlayer.EAIState.eWAIT:
            {
                // Starting at 0, the first wait lasts about one frame; after the reset to 1.0,
                // each later wait lasts about a second.
                if( m_aiWait >= 0.0f )
                {
                    m_aiWait -= Time.deltaTime;
                }
                else
                {
                    m_chara.m_aiState = BattlePlayer.EAIState.eEXEC;
                    m_aiWait = 1.0f;
                }
            }
            break;
            case BattlePlayer.EAIState.eEXEC:
            {
                // 先に回復！
                bool bJudgeHeal = false;
                // The at-or-below test means a rate of exactly 0.3 heals, while 0.31 or an empty
                // item count does not.
                if( ( m_battleMain.HealItem > 0 )
                && ( m_chara.GetHpRate() <= m_healHpRate ) )
                {
                    bJudgeHeal = true;
                }

                if( bJudgeHeal )
                {
                    m_chara.UseHealItem();
                    // WAIT blocks EXEC, and so any further heal, until the countdown ends.
                    m_chara.m_aiState = BattlePlayer.EAIState.eWAIT;
                }
                else
                {
                    if( m_aiTargetEnemy == null )
                    {
                        // 近い敵に向かうように
                        bool bFound = false;
                        List<BattleEnemy> checkList = new List<BattleEnemy>();
                        // Builds the list of living enemies that other party members target,
                        // skipping the character itself. Duplicates do no harm, because the list
                        // only feeds Contains.
                        foreach( BattlePlayer memberObj in m_battleMain.m_playerArray )
                        {
                            if( m_chara == memberObj )
                            {
                                continue;
                            }
                            if( memberObj.m_targetEnemy != null )
                            {
                                BattleEnemy targetEnemy = memberObj.m_targetEnemy.GetComponent<BattleEnemy>();
                                // Unity's object test is false for a missing BattleEnemy
                                // component, so such a target is not listed.
                                if( targetEnemy && !targetEnemy.IsDead()  )
                                {
                                    checkList.Add( targetEnemy );
                                }
                            }
                        }

                        foreach( BattleEnemy enemyObj in m_battleMain.m_enemyArray )
                        {
                            if( enemyObj.IsDead() == false )
                            {
                                // Listed enemies are skipped. With a teammate on enemy A at 1.0
                                // and an untargeted enemy B at 2.0, B is chosen. The first free
                                // match in m_enemyArray order wins, not the closest.
                                if( checkList.Contains(enemyObj) ) continue;

                                if (!enemyObj.IsSearchEnable()) continue;

                                Vector3 dstPos = enemyObj.transform.position;
                                float distance = Vector3.Distance(this.transform.position,dstPos);
                                if( distance <= m_attackSetRange )
                                {
                                    m_aiTargetEnemy = enemyObj;
                                    m_chara.SetMoveToEnemy( enemyObj );
                                    bFound = true;
                                    break;
                                }
                            }
                        }
                        // 無いなら現在対象外ボーナス無しで向かう
                        if( bFound == false )
                        {
                            // 周辺の敵
                            BattleEnemy obj = m_chara.SearchNearestEnemy();
                            // Reached when every in-range enemy is already taken or none is in
                            // range. The nearest enemy is then used even if a teammate targets it,
                            // still only within 2.5.
                            if( obj && !obj.IsDead() )
                            {
                                Vector3 dstPos = obj.transform.position;
                                float distance = Vector3.Distance(this.transform.position,dstPos);
                                if( distance <= m_attackSetRange )
                                {
                                    m_aiTargetEnemy = obj;
                                    m_chara.SetMoveToEnemy( obj );
                                }
                            }
                        }
                    }
                    else
                    {
                        // A held target is dropped and idle set once dead or unsearchable. While
                        // IsStan is true it is attacked directly; otherwise the move toward it is
                        // reissued on every EXEC frame.
                        if( m_aiTargetEnemy.IsDead() == false )
                        {
                            if (!m_aiTargetEnemy.IsSearchEnable())
                            {
                                m_chara.SetState(BattleCharacter.EState.eIDLE);
                                m_aiTargetEnemy = null;
                            }
                            else if (!m_aiTargetEnemy.IsStan())
                            {
                                m_chara.SetMoveToEnemy(m_aiTargetEnemy);
                            }
                            else
                            {
                                m_chara.SetDirectAttack(m_aiTargetEnemy);
                            }
                        }
                        else
                        {
                            m_chara.SetState( BattleCharacter.EState.eIDLE );
                            m_aiTargetEnemy = null;
                        }
                    }
                }
            }
            break;
            default:
            {}
            break;
        }
    }
}
