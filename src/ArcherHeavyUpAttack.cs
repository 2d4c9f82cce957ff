/*
 * After a 0.4-second wind-up, picks up to three living enemies closest to the character and fires
 * one ArcherBullet toward each. It then resets the attack counters, plays a voice and switches to
 * the heavy-attack-wait state, and it does this even when no bullet was fired. Candidates are
 * gathered in m_targetList, which is cleared after every shot.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArcherHeavyUpAttack : BattleStateBase
{
    // ------------------------------------------------------ //
    // public
    // ------------------------------------------------------ //
    private struct STarget
    {
        public float distance;
        public BattleEnemy target;
    }
    private float m_wait = 0.0f;
    private float m_attackTime = 0.4f;


    /// <summary>
    /// Holds at most three candidates, and a later enemy replaces the farthest entry only when it
    /// is closer. With distances 5, 2, 4, 1 in array order, the list fills to 5, 2, 4, then 1
    /// replaces 5, leaving 2, 4, 1.
    /// </summary>
    List<STarget> m_targetList = new List<STarget>();

    public override void Execute()
    {
        if (m_wait <= m_attackTime)
        {
            m_wait += Time.deltaTime; ;
        }
        else
        {
            foreach (BattleEnemy enemy in m_battleMain.m_enemyArray)
            {
                // Dead enemies are skipped, so with no living enemy the list stays empty and no
                // bullet is fired.
                if (enemy.IsDead())
                    continue;

                float dist = Vector3.Distance(this.transform.position, enemy.transform.position);

                //３体まで登録
                if (m_targetList.Count < 3)
                {
                    STarget work = new STarget();
                    work.target = enemy;
                    work.distance = dist;
                    m_targetList.Add(work);
                    continue;
                }


                //ターゲットリストの中から一番遠い敵を調べる
                STarget longTarget = m_targetList[0];
                foreach (STarget t in m_targetList)
                {
                    if (longTarget.distance < t.distance)
                    {
                        longTarget = t;
                    }
                }

                //一番遠いターゲットが今見つかったターゲットよリ遠い場合、今見つかったターゲットのほうが近いので、
                //一番遠いターゲットを削除して今見つかった敵をターゲットに追加する
                if (longTarget.distance > dist)
                {
                    // List.Remove compares structs by their field values, so this drops the stored
                    // entry that was just found as farthest.
                    m_targetList.Remove(longTarget);

                    STarget work = new STarget();
                    work.target = enemy;
                    work.distance = dist;
                    m_targetList.Add(work);
                }


            }

            //見つかったものがあったら
            if (m_targetList.Count > 0)
            {
                foreach (STarget target in m_targetList)
                {
                    GameObject sword = (GameObject)Instantiate(Resources.Load("Battle/ArcherBullet")) as GameObject;
                    BattleArcherBullet bullet = sword.GetComponent<BattleArcherBullet>();
                    bullet.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.25f, this.transform.position.z);

                    // The direction runs from the character's position, not from the raised spawn
                    // point, and is normalized to unit length. The rotation argument is always 0.
                    Vector3 dir = target.target.transform.position - this.transform.position;
                    dir.Normalize();
                    float rot = 0.0f;

                    bullet.SetMove(dir, rot);
                    bullet.SetCharaInfo(m_chara);
                }
            }


            m_chara.m_attackFrame = 0.0f;
            m_chara.m_bAttackWait = true;
            Sound_Manager.VO.PlayBattleVoice(EVoiceBattleKind.eATTACK_B_A, m_chara.m_param.m_charaId);
            m_chara.m_heavyAttackWait = 0.0f;
            m_chara.SetState(BattleCharacter.EState.eHEAVY_ATTACK_WAIT);
            m_chara.m_attackSpan = BattlePlayer.scWeaponInfo[(int)m_chara.GetWeaponType()].attackSpan;
            m_chara.CheckOnGround();


            m_wait = 0.0f;
            // Clearing the list here makes each attack start with no candidates left over from the
            // last one.
            m_targetList.Clear();
        }
    }
}
