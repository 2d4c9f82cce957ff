/*
 * Runs an archer AI through the shared m_aiState. INIT moves the character to its last ground
 * until the player zone is reached, and WAIT counts m_aiWait down. EXEC heals first when items
 * remain and the HP rate is at most 30%. Otherwise it attacks leftward after a successful
 * SearchLineEnemy(true), or moves to the line from GetNearestEnemyLine. A held target is followed,
 * attacked directly while IsStan is true, or dropped with an idle state once dead or unsearchable.
 */
using UnityEngine;

public class BattleStateWarriorAIArcher : BattleStateBase
{
    private BattleEnemy m_aiTargetEnemy = null;
    private float m_aiWait = 0.0f;
    private bool m_bAiWait = false;

    /// <summary>
    /// Used only as the range passed to GetNearestEnemyLine.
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
                // While on a ground, INIT keeps moving to the last ground; EXEC starts facing left
                // once the ground type is ePLAYER_ZONE.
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
                // m_aiWait starts at 0, so the first wait ends after about one frame, and later
                // waits from 1.0 last about a second.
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
                // Exactly 0.3 heals because the test is at-or-below; without heal items no heal is
                // attempted at any HP.
                if( ( m_battleMain.HealItem > 0 )
                    && ( m_chara.GetHpRate() <= m_healHpRate ) )
                {
                    bJudgeHeal = true;
                }

                if( bJudgeHeal )
                {
                    m_chara.UseHealItem();
                    // WAIT keeps EXEC from running, and so from healing again, until the countdown
                    // ends.
                    m_chara.m_aiState = BattlePlayer.EAIState.eWAIT;
                }
                else
                {
                    if( m_aiTargetEnemy == null )
                    {
                        if (SearchLineEnemy(true))
                        {
                            // The facing is forced to left before the attack state, whatever the
                            // search found.
                            m_chara.SetDirection(BattleCharacter.EDir.eLEFT);
                            m_chara.SetState(BattleCharacter.EState.eATTACK);
                        }
                        else
                        {
                            int LineNum = GetNearestEnemyLine(m_attackSetRange);
                            // A negative line leaves the character in place, and EXEC repeats the
                            // search on the next frame.
                            if (LineNum >= 0)
                            {
                                m_chara.SetMoveToOtherLine(LineNum);
                            }

                        }
                    }
                    else
                    {
                        // Once the held target is dead or unsearchable it is cleared and idle is
                        // set; otherwise IsStan chooses between a direct attack and moving closer.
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
