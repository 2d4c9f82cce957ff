/// <summary>
/// バトルの調整値 (battle/master/battledata.dat, first record) in the form the battle reads:
/// MasterBattleDataBase's values as floats, with m_ names.
/// </summary>
public class MasterBattleDatainfo
{
	/// <summary>
	/// The three style rates are copied as floats and keep no ordering or range rule between them.
	/// </summary>
	public float m_styleRateNormal;
	public float m_styleRateGood;
	public float m_styleRateBest;
	/// <summary>
	/// Each of these two ints is followed by the float rate that shares its name prefix.
	/// </summary>
	public int m_damageSecTop;
	public float m_damageSecTopRate;
	public int m_damageSecUnder;
	public float m_damageSecUnderRate;
	public float m_baseDefRate;
	/// <summary>
	/// Four tiers (Strong, Normal, Weak, Weakest) that are repeated, under the same tier names, by
	/// the Ene set below.
	/// </summary>
	public float m_eleRateOverStrong;
	public float m_eleRateOverNormal;
	public float m_eleRateOverWeak;
	public float m_eleRateOverWeakest;
	public float m_eleEneRateOverStrong;
	public float m_eleEneRateOverNormal;
	public float m_eleEneRateOverWeak;
	public float m_eleEneRateOverWeakest;
	/// <summary>
	/// The only int in the elemental block. The Add fields after it come as an Atk and Def pair for
	/// each of the same four tiers, first plain and then Ene.
	/// </summary>
	public int m_eleOverThreshold;
	public float m_eleOverAddStrongAtk;
	public float m_eleOverAddStrongDef;
	public float m_eleOverAddNormalAtk;
	public float m_eleOverAddNormalDef;
	public float m_eleOverAddWeakAtk;
	public float m_eleOverAddWeakDef;
	public float m_eleOverAddWeakestAtk;
	public float m_eleOverAddWeakestDef;
	public float m_eleOverAddEneStrongAtk;
	public float m_eleOverAddEneStrongDef;
	public float m_eleOverAddEneNormalAtk;
	public float m_eleOverAddEneNormalDef;
	public float m_eleOverAddEneWeakAtk;
	public float m_eleOverAddEneWeakDef;
	public float m_eleOverAddEneWeakestAtk;
	public float m_eleOverAddEneWeakestDef;

	/// <summary>
	/// Every field is read once from data, so a null argument throws NullReferenceException. The
	/// ints are copied as they are; all the other fields are cast to float, which can round a value
	/// that float cannot hold exactly. Adding a field means adding it both here and on
	/// MasterBattleDataBase.
	/// </summary>
	public MasterBattleDatainfo(MasterBattleDataBase data)
	{
		m_styleRateNormal = (float)data.styleRateNormal;
		m_styleRateGood = (float)data.styleRateGood;
		m_styleRateBest = (float)data.styleRateBest;
		m_damageSecTop = data.damageSecTop;
		m_damageSecTopRate = (float)data.damageSecTopRate;
		m_damageSecUnder = data.damageSecUnder;
		m_damageSecUnderRate = (float)data.damageSecUnderRate;
		m_baseDefRate = (float)data.baseDefRate;
		m_eleRateOverStrong = (float)data.eleRateOverStrong;
		m_eleRateOverNormal = (float)data.eleRateOverNormal;
		m_eleRateOverWeak = (float)data.eleRateOverWeak;
		m_eleRateOverWeakest = (float)data.eleRateOverWeakest;
		m_eleEneRateOverStrong = (float)data.eleEneRateOverStrong;
		m_eleEneRateOverNormal = (float)data.eleEneRateOverNormal;
		m_eleEneRateOverWeak = (float)data.eleEneRateOverWeak;
		m_eleEneRateOverWeakest = (float)data.eleEneRateOverWeakest;
		m_eleOverThreshold = data.eleOverThreshold;
		m_eleOverAddStrongAtk = (float)data.eleOverAddStrongAtk;
		m_eleOverAddStrongDef = (float)data.eleOverAddStrongDef;
		m_eleOverAddNormalAtk = (float)data.eleOverAddNormalAtk;
		m_eleOverAddNormalDef = (float)data.eleOverAddNormalDef;
		m_eleOverAddWeakAtk = (float)data.eleOverAddWeakAtk;
		m_eleOverAddWeakDef = (float)data.eleOverAddWeakDef;
		m_eleOverAddWeakestAtk = (float)data.eleOverAddWeakestAtk;
		m_eleOverAddWeakestDef = (float)data.eleOverAddWeakestDef;
		m_eleOverAddEneStrongAtk = (float)data.eleOverAddEneStrongAtk;
		m_eleOverAddEneStrongDef = (float)data.eleOverAddEneStrongDef;
		m_eleOverAddEneNormalAtk = (float)data.eleOverAddEneNormalAtk;
		m_eleOverAddEneNormalDef = (float)data.eleOverAddEneNormalDef;
		m_eleOverAddEneWeakAtk = (float)data.eleOverAddEneWeakAtk;
		m_eleOverAddEneWeakDef = (float)data.eleOverAddEneWeakDef;
		m_eleOverAddEneWeakestAtk = (float)data.eleOverAddEneWeakestAtk;
		m_eleOverAddEneWeakestDef = (float)data.eleOverAddEneWeakestDef;
	}
}

/// <summary>
/// Holds one shared MasterBattleDatainfo. Any read made before it is assigned gets null, and
/// assigning it again replaces the values for every later reader.
/// </summary>
public static class MasterBattleData
{
	/// <summary>
	/// Set by BattleDownload before the battle starts.
	/// </summary>
	public static MasterBattleDatainfo BattleDataInfo { get; set; }
}
