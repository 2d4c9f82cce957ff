/*
 * Runs a player AI through the shared m_aiState. INIT goes straight to EXEC, and WAIT counts
 * m_aiWait down before returning to EXEC. In EXEC the character locks onto the nearest enemy only
 * when it lies within m_attackSetRange. It then keeps following or directly attacking that enemy
 * until it dies or can no longer be searched, after which the character idles and searches again.
 */
using UnityEngine;

public class BattleStateDefaultAI : BattleStateBase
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
                // Starting from 0, the first wait ends after about one frame, and each later wait
                // starts from 1.0 and lasts about a second. Nothing in this class switches the
                // state to WAIT.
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
                    BattleEnemy obj = m_chara.SearchNearestEnemy();
                    // An empty result leaves the character untouched, and the search repeats on
                    // the next EXEC frame.
                    if( obj )
                    {
                        Vector3 dstPos = obj.transform.position;
                        float distance = Vector3.Distance(this.transform.position,dstPos);
                        // With the range 2.0, an enemy at 1.5 is locked and approached. One at 3.0
                        // is not locked, and the character instead heads back to its last ground
                        // unless it already stands on the player zone.
                        if( distance <= m_attackSetRange )
                        {
                            m_aiTargetEnemy = obj;
                            m_chara.SetMoveToEnemy( obj );
                        }
                        else
                        {
                            if( m_chara.m_onGround.GetGroundType() != BattleGround.EGroundType.ePLAYER_ZONE )
                            {
                                m_chara.SetMoveToGround( m_battleMain.m_ground[m_chara.m_lastGroundId] );
                            }
                        }
                    }
                }
                else
                {
                    // A held target is rechecked on every EXEC frame. Death or a false
                    // IsSearchEnable clears it and sets idle, IsStan true switches to a direct
                    // attack, and otherwise the move toward it is issued again.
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
