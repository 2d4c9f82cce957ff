using UnityEngine;

/// <summary>
/// Runs an archer priest AI on its own m_bAiWait flag instead of the shared m_aiState. A decision
/// heals when items remain and HP is below half. Failing that, a player-type character with enough
/// skill charge uses the special attack with a 10% chance when an enemy exists. Otherwise it
/// attacks leftward after a successful line search, or moves to the line from GetNearestEnemyLine.
/// Heals, special attacks and held-target actions set the wait flag, so the next decision comes
/// about a second later.
/// </summary>
public class BattleStatePriestAIArcher : BattleStateBase
{
    private BattleEnemy m_aiTargetEnemy = null;
    private float m_aiWait = 0.0f;
    private bool m_bAiWait = false;

    private float m_attackSetRange = 2;
    private float m_flickSetRange = 0.75f;

    /// <summary>
    /// Start and Update are empty; the behaviour lives in Execute.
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
            // m_aiWait begins at 0, so the first wait is about one frame long, and each later one,
            // starting from 1.0, about one second.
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
                // Float division gives, for 30 of 100, a rate of 0.3 and a heal; exactly 0.5 is
                // not below the strict limit.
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
                    // Only 0 out of the integers 0 to 9 passes, about a 10% chance per decision
                    // frame that meets the charge and enemy tests.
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

            // A heal wins over the special attack, and either one starts a wait before anything
            // else is tried.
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
                    // The line attack and line move do not set the wait flag, so this search runs
                    // on every frame until a heal, special attack or held-target action starts a
                    // wait.
                    if (SearchLineEnemy(true))
                    {
                        m_chara.SetDirection(BattleCharacter.EDir.eLEFT);
                        m_chara.SetState(BattleCharacter.EState.eATTACK);
                    }
                    else
                    {
                        int LineNum = GetNearestEnemyLine(m_attackSetRange);
                        // A negative line issues no move, and the decision runs again on the next
                        // frame.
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
                        // Dead or unsearchable targets are cleared without a wait; otherwise the
                        // move or direct attack is followed by a wait.
                        if (!m_aiTargetEnemy.IsSearchEnable())
                        {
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
