using Xunit;

namespace Game.Tests
{
	// Battle rules that rest on the battle master tables: style matchups, the enemy's damage rate
	// for each weapon kind, and what a shield lets through.
	public class BattleRuleTests : EngineTest
	{
		[Fact]
		public void StyleMatchupsTakeTheirRatesFromTheBattleTable()
		{
			MasterBattleData.BattleDataInfo = new MasterBattleDatainfo(new MasterBattleDataBase {
				styleRateNormal = 1.0, styleRateGood = 1.25, styleRateBest = 1.5 });

			// Within one style the attack types decide: slash over strike over thrust over slash,
			// and shooting and magic over each other at range.
			Assert.Equal(1.25f, BattleDefine.GetStyleAtkRate(EAttackType.eSLASH, EBattleStyle.eNEAR, EAttackType.eSTRIKE, EBattleStyle.eNEAR));
			Assert.Equal(1.0f, BattleDefine.GetStyleAtkRate(EAttackType.eSTRIKE, EBattleStyle.eNEAR, EAttackType.eSLASH, EBattleStyle.eNEAR));
			Assert.Equal(1.25f, BattleDefine.GetStyleAtkRate(EAttackType.eTHRUST, EBattleStyle.eKNIGHT, EAttackType.eSLASH, EBattleStyle.eKNIGHT));
			Assert.Equal(1.25f, BattleDefine.GetStyleAtkRate(EAttackType.eMAGIC, EBattleStyle.eLONG, EAttackType.eSHOOTING, EBattleStyle.eLONG));
			Assert.Equal(BattleDefine.EStyleComp.eGOOD, BattleDefine.GetStyleAtkComp(EAttackType.eSHOOTING, EBattleStyle.eLONG, EAttackType.eMAGIC, EBattleStyle.eLONG));
			// Without a style there is no matchup.
			Assert.Equal(1.0f, BattleDefine.GetStyleAtkRate(EAttackType.eNONE, EBattleStyle.eNONE, EAttackType.eMAGIC, EBattleStyle.eLONG));
		}

		[Fact]
		public void EnemiesTakeTheDamageRateOfTheWeaponKind()
		{
			MasterEnemyAddData.EnemyAddDataInfo = new[] {
				new MasterEnemyAddDatainfo(new MasterEnemyAddDataBase { m_id = 7, m_rate_sword = 0.5, m_rate_bow = 2.0, m_weapon = "NONE" }) };

			var param = new BattleEnemyParam();
			Assert.Equal(1.0f, param.GetDamageRate(EEquipmentType.eSWORD));
			param.SetDamageRate(MasterEnemyAddData.Find(7));
			Assert.Equal(0.5f, param.GetDamageRate(EEquipmentType.eSWORD));
			Assert.Equal(2.0f, param.GetDamageRate(EEquipmentType.eBOW));
			Assert.Equal(1.0f, param.GetDamageRate(EEquipmentType.eMAX));
			Assert.Null(MasterEnemyAddData.Find(8));
		}

		[Fact]
		public void AShieldLetsThroughItsRarityRateOrAllWithoutOne()
		{
			MasterShieldData.ShieldDataInfo = new[] {
				new BattleShieldDataInfo(new BattleShieldDataInfoBase { m_id = 3, m_damageRate = 0.4 }) };

			Assert.Equal(0.4f, MasterShieldData.GetShieldDamageRate(3), 5);
			Assert.Equal(1.0f, MasterShieldData.GetShieldDamageRate(4));
		}
	}
}
