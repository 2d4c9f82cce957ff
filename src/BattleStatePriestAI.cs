/*
 * Runs a priest AI on its own m_bAiWait flag instead of the shared m_aiState. Each chosen action
 * sets the flag, and following frames count m_aiWait down before another decision. A decision
 * heals when items remain and HP is below half. Failing that, a player-type character with enough
 * skill charge uses the special attack with a 10% chance when an enemy exists. Otherwise it locks
 * onto the nearest enemy within 2, or keeps following or directly attacking a held target.
 */
using UnityEngine;

public class BattleStatePriestAI : BattleStateBase
{
    private BattleEnemy m_aiTargetEnemy = null;
    private float m_aiWait = 0.0f;
    private bool m_bAiWait = false;

    private float m_attackSetRange = 2;
    private float m_flickSetRange = 0.75f;

    /// <summary>
    /// Start and Update are empty, so all behaviour runs through Execute.
    /// </summary>
    void Start()
    {
    }

    void Update()
    {
    }

    public override void Execute()
    {

        if( m_bAiWait )
        {
            // From 0, the first wait ends after about one frame; later countdowns start at 1.0 and
            // last about a second.
            if( m_aiWait >= 0.0f )
            {
                m_aiWait -= Time.deltaTime;
            }
            else
            {
                m_bAiWait = false;
                m_aiWait = 1.0f;
            }
        }
        else
        {
            // まずは回復！
            bool bHealOrAtkJudge = false;
            if( m_battleMain.HealItem > 0 )
            {
                // HP is divided as floats, so 40 of 100 gives 0.4 and a heal follows. Exactly 0.5
                // does not, because the test is strict.
                float hpRate = (float)m_chara.m_param.m_hp / (float)m_chara.m_param.m_maxHp;
                if( hpRate < 0.5f )
                {
                    bHealOrAtkJudge = true;
                }
            }

            // スペシャルの使用
            bool bSpAtkJudge = false;
            if( m_chara.m_param.m_charaType==BattleCharaParam.ECharaType.ePLAYER )
            {
                if( m_chara.m_param.m_skillCharge >= BattleDefine.scSkillAttackCost )
                {
                    // Integer Random.Range excludes its upper bound, so rate runs 0 to 9 and only
                    // 0 passes. That gives about a 10% chance on each decision frame that meets
                    // the charge test.
                    int rate = UnityEngine.Random.Range(0,10);

                    if( rate<1 )
                    {
                        BattleEnemy obj = m_chara.SearchNearestEnemy();
                        if( obj )
                        {
                            bSpAtkJudge = true;
                        }
                    }
                }
            }

            // Healing outranks the special attack, which outranks targeting, and only one of them
            // runs per decision.
            if( bHealOrAtkJudge )
            {
                m_chara.UseHealItem();
                m_bAiWait = true;
            }
            else if( bSpAtkJudge )
            {
                // スキル使用
                m_chara.SetSpAttack();
                m_bAiWait = true;
            }
            else
            {
                if( m_aiTargetEnemy == null )
                {
                    BattleEnemy obj = m_chara.SearchNearestEnemy();
                    if( obj )
                    {
                        Vector3 dstPos = obj.transform.position;
                        float distance = Vector3.Distance(this.transform.position,dstPos);
                        // Locking and moving also start a wait. An enemy beyond 2 leaves no target
                        // and no wait, so the search repeats on the next frame.
                        if( distance <= m_attackSetRange )
                        {
                            m_aiTargetEnemy = obj;
                            m_chara.SetMoveToEnemy( obj );
                            m_bAiWait = true;
                        }
                    }
                }
                else
                {
                    if( m_aiTargetEnemy.IsDead() == false )
                    {
                        if (!m_aiTargetEnemy.IsSearchEnable())
                        {
                            // Dropping a dead or unsearchable target does not set the wait flag,
                            // so a fresh decision follows on the next frame.
                            m_chara.SetState(BattleCharacter.EState.eIDLE);
                            m_aiTargetEnemy = null;
                        }
                        else
                        {
                            if (!m_aiTargetEnemy.IsStan())
                            {
                                m_chara.SetMoveToEnemy(m_aiTargetEnemy);
                            }
                            else
                            {
                                m_chara.SetDirectAttack(m_aiTargetEnemy);
                            }
                            // The wait follows both the move and the direct attack, so a held
                            // target is revisited about once a second.
                            m_bAiWait = true;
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
    }
}
