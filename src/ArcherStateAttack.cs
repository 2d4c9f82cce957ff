/*
 * Runs the bow character's attack cycle. An enemy in this object's trigger sets the target and
 * forces a shot. Execute then starts the attack motion and, 0.4 s later, spawns an arrow that
 * flies left. m_chara and m_battleMain come from BattleStateBase and are used without null checks.
 */
using UnityEngine;

public class ArcherStateAttack : BattleStateBase
{
    /// <summary>
    /// Set by either trigger callback while an enemy touches this object, so a shot can start even
    /// when SearchLineEnemy(false) finds nothing; cleared when a shot starts and again when the
    /// arrow spawns.
    /// </summary>
    private bool m_bforce;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("BattleEnemy"))
        {
            // Each enemy contact overwrites the target, so the last enemy the physics step reports
            // wins.
            m_chara.m_targetEnemy = other.GetComponent<BattleCharacter>();

            m_bforce = true;
        }
    }

    // 指定したターゲットを捉えている間
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag("BattleEnemy"))
        {
            m_chara.m_targetEnemy = other.GetComponent<BattleCharacter>();

            m_bforce = true;
        }
    }

    public override void Execute()
    {
        switch (m_chara.m_attackState)
        {
            case BattleCharacter.EAttackState.eNONE:
                // This state sets m_bAttackWait true and never clears it, so after one shot this
                // branch stays closed until the flag is false again.
                if (m_chara.m_bAttackWait == false)
                {
                    if (SearchLineEnemy(false) || m_bforce)
                    {
                        m_chara.SetMotion(CharaModel.ECharaMotion.eATTACK_0);
                        m_chara.m_attackDamageSpan = 0.4f;
                        m_chara.m_attackDamageFrame = 0.0f;
                        m_chara.m_attackFrame = 0.0f;
                        m_chara.m_bAttackWait = true;
                        m_chara.m_attackState = BattleCharacter.EAttackState.eATTACKING;
                        m_chara.SetDirection(BattleCharacter.EDir.eLEFT);

                        m_bforce = false;
                    }
                    else
                    {
                        // With no target, the character first returns to its last ground and only
                        // goes idle once it stands there.
                        if (m_chara.m_onGroundId != m_chara.m_lastGroundId)
                        {
                            m_chara.SetMoveToGround(m_battleMain.m_ground[m_chara.m_lastGroundId]);
                        }
                        else
                        {
                            m_chara.SetState(BattleCharacter.EState.eIDLE);
                        }
                    }
                }
                break;
            case BattleCharacter.EAttackState.eWAIT:
                break;
            case BattleCharacter.EAttackState.eATTACKING:
                // With 60 fps frames of about 0.0167 s, about 24 calls reach 0.4 and the next call
                // fires the arrow.
                if (m_chara.m_attackDamageFrame < m_chara.m_attackDamageSpan)
                {
                    m_chara.m_attackDamageFrame += Time.deltaTime;
                }
                else
                {
                    GameObject obj = (GameObject)Instantiate(Resources.Load("Battle/ArcherBullet"));
                    BattleArcherBullet bullet = obj.GetComponent<BattleArcherBullet>();

                    // The arrow starts 0.25 units above this object, moving along Vector3.left to
                    // match the left facing set when the attack began.
                    bullet.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.25f, this.transform.position.z);
                    bullet.SetMove(Vector3.left, 0.0f);
                    bullet.SetCharaInfo(m_chara);

                    m_chara.m_attackDamageFrame = 0.0f;
                    m_chara.m_attackState = BattleCharacter.EAttackState.eNONE;
                    m_bforce = false;
                }
                break;
        }
    }
}
