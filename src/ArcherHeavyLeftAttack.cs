/*
 * Adds frame time until it passes m_attackTime (0.4 s). It then spawns one ArcherBullet_FL 0.25
 * above the character, moving left, and hands it the player. Finally it resets the attack
 * counters, plays an attack voice and switches the character to the heavy-attack-wait state using
 * the weapon's attack span.
 */
using UnityEngine;

public class ArcherHeavyLeftAttack : BattleStateBase
{
    private float m_wait = 0.0f;
    private float m_attackTime = 0.4f;

    // ------------------------------------------------------ //
    // public
    // ------------------------------------------------------ //
    public override void Execute()
    {
        if (m_wait <= m_attackTime)
        {
            m_wait += Time.deltaTime; ;
        }
        else
        {
            // Speed and lifetime are not set here, so the values stored on the loaded prefab
            // apply.
            GameObject sword = (GameObject)Instantiate(Resources.Load("Battle/ArcherBullet_FL")) as GameObject;
            ArcherBullet_FL bullet = sword.GetComponent<ArcherBullet_FL>();
            bullet.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.25f, this.transform.position.z);

            bullet.SetMove(Vector3.left);

            bullet.SetCharaInfo(m_chara);
            m_chara.m_attackFrame = 0.0f;
            m_chara.m_bAttackWait = true;
            Sound_Manager.VO.PlayBattleVoice(EVoiceBattleKind.eATTACK_B_A, m_chara.m_param.m_charaId);
            m_chara.m_heavyAttackWait = 0.0f;
            m_chara.SetState(BattleCharacter.EState.eHEAVY_ATTACK_WAIT);
            m_chara.m_attackSpan = BattlePlayer.scWeaponInfo[(int)m_chara.GetWeaponType()].attackSpan;
            m_chara.CheckOnGround();

            // Resetting the counter makes the next entry into this state wait the full 0.4 s
            // again.
            m_wait = 0.0f;
        }
    }
}
