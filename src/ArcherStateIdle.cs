/*
 * Idle state for ranged weapons. It hands AI characters to eAI_CONTROL; otherwise it waits 0.5 s,
 * then attacks from the player zone or walks back to the last ground.
 */
using UnityEngine;

public class ArcherStateIdle : BattleStateBase
{
    public override void Execute()
    {
        // The method keeps running after this switch; with m_idleTime just zeroed it only takes
        // the timer branch below.
        if (m_chara.IsAI() == true)
        {
            m_chara.SetState(BattleCharacter.EState.eAI_CONTROL);
            m_chara.m_idleTime = 0.0f;
        }

        if (m_chara.m_idleTime >= 0.5f)
        {
            m_chara.m_idleTime = 0.0f;

            // On normal ground it attacks; elsewhere it walks back to its last ground, but only
            // before the battle reaches eWIN.
            if (m_chara.m_onGround.GetGroundType() == BattleGround.EGroundType.ePLAYER_ZONE)
            {
                m_chara.SetDirection(BattleCharacter.EDir.eLEFT);
                m_chara.SetState(BattleCharacter.EState.eATTACK);
            }
            else
            {
                // Relies on the declared order of BattleMain.EState, treating every state before
                // eWIN as still fighting.
                if ((m_battleMain.m_state < BattleMain.EState.eWIN) &&
                    m_chara.m_onGroundId != m_chara.m_lastGroundId)
                {
                    m_chara.SetMoveToGround(m_battleMain.m_ground[m_chara.m_lastGroundId]);
                }
            }
        }
        else
        {
            m_chara.m_idleTime += Time.deltaTime;
        }
    }
}
