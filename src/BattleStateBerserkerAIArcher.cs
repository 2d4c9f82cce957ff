/*
 * Drives an AI archer through the shared m_aiState. INIT switches straight to EXEC, and WAIT
 * counts m_aiWait down before returning to EXEC. EXEC first uses a heal item when any remain and
 * the HP rate is at or below 10%. Otherwise it attacks leftward when the line search finds an
 * enemy, or moves to the line from GetNearestEnemyLine. When m_aiTargetEnemy is held, the target
 * is dropped once dead or unsearchable, attacked directly while IsStan is true, and approached
 * otherwise.
 */
using UnityEngine;

public class BattleStateBerserkerAIArcher : BattleStateBase
{
    private BattleEnemy	m_aiTargetEnemy		= null;
    private float		m_aiWait	= 0.0f;
    private bool		m_bAiWait = false;

    /// <summary>
    /// Used only as the range handed to GetNearestEnemyLine.
    /// </summary>
    private float m_attackSetRange = 3.0f;
    private float m_healHpRate		= 0.1f;

    public override void Execute()
    {

        switch( m_chara.m_aiState )
        {
        case BattlePlayer.EAIState.eINIT:
            {
                m_chara.m_aiState = BattlePlayer.EAIState.eEXEC;
            }
            break;
        case BattlePlayer.EAIState.eWAIT:
            {
                // m_aiWait starts at 0, so the first wait lasts about one frame: 0 passes the
                // test, deltaTime is subtracted, and the next frame returns to EXEC and sets 1.0.
                // Every later wait lasts about one second.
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
                // Both conditions must hold. With three items and a rate of 0.1 the heal fires,
                // while a rate of 0.11 or zero items skips it.
                if( ( m_battleMain.HealItem > 0 )
                &&	( m_chara.GetHpRate() <= m_healHpRate ) )
                {
                    bJudgeHeal = true;
                }

                if( bJudgeHeal )
                {
                    m_chara.UseHealItem();
                    // Entering WAIT keeps EXEC, and so another heal, from running until the
                    // countdown ends.
                    m_chara.m_aiState = BattlePlayer.EAIState.eWAIT;
                }
                else
                {
                    if( m_aiTargetEnemy == null )
                    {
                        if (SearchLineEnemy(true))
                        {
                            // The character is turned left before it enters the attack state; the
                            // search result supplies no direction here.
                            m_chara.SetDirection(BattleCharacter.EDir.eLEFT);
                            m_chara.SetState(BattleCharacter.EState.eATTACK);
                        }
                        else
                        {
                            int LineNum = GetNearestEnemyLine(m_attackSetRange);
                            // A negative line number issues no move this frame, so EXEC repeats
                            // both searches on the next one.
                            if (LineNum >= 0)
                            {
                                m_chara.SetMoveToOtherLine(LineNum);
                            }

                        }
                    }
                    else
                    {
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
                            m_chara.SetState(BattleCharacter.EState.eIDLE);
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
