/// <summary>
/// Holds battle tuning values as public fields with no logic of its own, so the code that fills and
/// reads it decides what they mean. The fields fall into families: three style rates, damageSecTop
/// and damageSecUnder each paired with a rate, baseDefRate, two sets of four eleRate and eleEneRate
/// values graded Strong to Weakest, the integer eleOverThreshold, and Atk and Def pairs of
/// eleOverAdd values for each grade on both sides.
/// </summary>
public class MasterBattleDataBase
{
    public double styleRateNormal;
    public double styleRateGood;
    public double styleRateBest;
    public int damageSecTop;
    public double damageSecTopRate;
    public int damageSecUnder;
    public double damageSecUnderRate;
    public double baseDefRate;
    public double eleRateOverStrong;
    public double eleRateOverNormal;
    public double eleRateOverWeak;
    public double eleRateOverWeakest;
    public double eleEneRateOverStrong;
    public double eleEneRateOverNormal;
    public double eleEneRateOverWeak;
    public double eleEneRateOverWeakest;
    public int eleOverThreshold;
    public double eleOverAddStrongAtk;
    public double eleOverAddStrongDef;
    public double eleOverAddNormalAtk;
    public double eleOverAddNormalDef;
    public double eleOverAddWeakAtk;
    public double eleOverAddWeakDef;
    public double eleOverAddWeakestAtk;
    public double eleOverAddWeakestDef;
    public double eleOverAddEneStrongAtk;
    public double eleOverAddEneStrongDef;
    public double eleOverAddEneNormalAtk;
    public double eleOverAddEneNormalDef;
    public double eleOverAddEneWeakAtk;
    public double eleOverAddEneWeakDef;
    public double eleOverAddEneWeakestAtk;
    public double eleOverAddEneWeakestDef;
};
