/*
 * Runs an archer AI through the shared m_aiState, with no healing. INIT goes to EXEC at once, and
 * WAIT counts m_aiWait down before going back to EXEC. EXEC faces left and enters the attack state
 * when SearchLineEnemy(true) succeeds; otherwise it asks GetNearestEnemyLine, with a 2.0 range,
 * for a line to move to. A held m_aiTargetEnemy is followed, attacked directly while IsStan is
 * true, or dropped with an idle state once dead or unsearchable.
 */
using UnityEngine;

public class BattleStateDefaultAIArcher : BattleStateBase
{
    private BattleEnemy	m_aiTargetEnemy		= null;
    private float		m_aiWait	= 0.0f;
    private bool		m_bAiWait = false;

    private float m_attackSetRange = 2.0f;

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
                // m_aiWait begins at 0, so the first wait ends after about one frame. After the
                // reset to 1.0, each later wait lasts about a second.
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
                if( m_aiTargetEnemy == null )
                {
                    if (SearchLineEnemy(true))
                    {
                        // The direction is forced to left before the attack state is set, whatever
                        // the search found.
                        m_chara.SetDirection(BattleCharacter.EDir.eLEFT);
                        m_chara.SetState(BattleCharacter.EState.eATTACK);
                    }
                    else
                    {
                        int LineNum = GetNearestEnemyLine(m_attackSetRange);
                        // A negative result leaves the character in place, and the search repeats
                        // on the next EXEC frame.
                        if (LineNum >= 0)
                        {
                            m_chara.SetMoveToOtherLine(LineNum);
                        }

                    }
                }
                else
                {
                    // A held target is dropped and idle is set once it is dead or unsearchable;
                    // while IsStan is true the character attacks it directly.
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
            break;
        default:
            {}
            break;
        }
    }
}
