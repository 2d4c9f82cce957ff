/*
 * Runs a knight AI through the shared m_aiState. INIT walks the character back to its last ground
 * until it stands on the player zone, and WAIT counts m_aiWait down. EXEC heals first when items
 * remain and the HP rate is at most 50%. Without a held target, it prefers a living enemy that
 * another party member already targets, then falls back to the nearest enemy; either is locked
 * only within 3.0. A held target is then followed, attacked directly while IsStan is true, or
 * dropped once dead or unsearchable.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleStateKnightAI : BattleStateBase
{
    private BattleEnemy m_aiTargetEnemy = null;
    private float m_aiWait = 0.0f;
    private bool m_bAiWait = false;

    /// <summary>
    /// Used as the lock-on distance for both the teammate-target search and the nearest-enemy
    /// fallback.
    /// </summary>
    private float m_attackSetRange = 3.0f;
    private float m_flickSetRange = 0.75f;
    private float m_healHpRate = 0.5f;

    public override void Execute()
    {
        switch( m_chara.m_aiState )
        {
            case BattlePlayer.EAIState.eINIT:
            {
                // While standing on a ground, INIT keeps moving the character to its last ground.
                // EXEC starts only once the ground type reads ePLAYER_ZONE, facing left.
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
                // Starting at 0, the first wait ends after about one frame, and later waits last
                // about a second because the reset value is 1.0.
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
                // まずは回復！
                bool bJudgeHeal = false;
                // A rate of exactly 0.5 heals because the test is at-or-below. After healing, the
                // AI sits in WAIT before EXEC can act again.
                if( ( m_battleMain.HealItem > 0 )
                && ( m_chara.GetHpRate() <= m_healHpRate ) )
                {
                    bJudgeHeal = true;
                }

                if( bJudgeHeal )
                {
                    m_chara.UseHealItem();
                    m_chara.m_aiState = BattlePlayer.EAIState.eWAIT;
                }
                else
                {
                    if( m_aiTargetEnemy == null )
                    {
                        // 自キャラが現在殴っている相手を事前に取る
                        List<BattleEnemy> checkList = new List<BattleEnemy>();
                        // Collects the living enemies that other party members currently target,
                        // skipping the character itself. If two members target the same enemy, it
                        // is listed twice, which does not change the Contains test below.
                        foreach( BattlePlayer memberObj in m_battleMain.m_playerArray )
                        {
                            if( m_chara == memberObj )
                            {
                                continue;
                            }
                            if( memberObj.m_targetEnemy != null )
                            {
                                BattleEnemy targetEnemy = memberObj.m_targetEnemy.GetComponent<BattleEnemy>();
                                // Unity's object test treats a missing BattleEnemy component as
                                // false, so such a target adds nothing.
                                if( targetEnemy && !targetEnemy.IsDead() )
                                {
                                    checkList.Add( targetEnemy );
                                }
                            }
                        }

                        // 近い敵に向かうように
                        bool bFound = false;
                        foreach( BattleEnemy enemyObj in m_battleMain.m_enemyArray )
                        {
                            if( enemyObj.IsDead() == false )
                            {
                                // Only listed enemies pass, so this loop joins a teammate's
                                // target. The first match in m_enemyArray order within 3.0 wins,
                                // not the closest: teammate targets at 2.8 and then 1.0 in array
                                // order yield the one at 2.8.
                                if( !checkList.Contains(enemyObj) ) continue;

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
                            // This fallback runs when no teammate target qualifies. If the nearest
                            // enemy lies beyond 3.0, nothing is locked and the search repeats on
                            // the next EXEC frame.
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
                        // A held target is dropped with an idle state once dead or unsearchable.
                        // While IsStan is true the character attacks it directly; otherwise the
                        // move toward it is issued again on every EXEC frame.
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
