using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A hit on an enemy through the battle's own rules: the damage after defence, level gap and
	// element, the ailments it may give against resistance, and the stun a full gauge gives until
	// the stun state lets the enemy go.
	public class BattleCharacterTests : EngineTest
	{
		readonly BattleMain m_main;

		public BattleCharacterTests()
		{
			MasterBattleData.BattleDataInfo = new MasterBattleDatainfo(new MasterBattleDataBase {
				styleRateNormal = 1, styleRateGood = 1, styleRateBest = 1, baseDefRate = 1, eleOverThreshold = 100,
				damageSecTop = 5, damageSecTopRate = 0.5, damageSecUnder = -5, damageSecUnderRate = 0.1 });
			MasterEnemyDetailData.EnemyDetailDataInfo = new[] {
				new MasterEnemyDetailDatainfo(new MasterEnemyDetailDataBase { m_id = 1, m_model = "enemy_001" }) };

			// The battle, the follow-UI and effect managers a hit shows its numbers through.
			var main = new GameObject("BattleMain");
			main.SetActive(false);
			m_main = main.AddComponent<BattleMain>();
			m_main.m_battleStats = main.AddComponent<BattleStats>();
			m_main.m_state = BattleMain.EState.eMAIN;
			var follow = new GameObject("FollowUI").AddComponent<FollowUIManager>();
			follow.m_sUICamera = new GameObject("UICamera").AddComponent<Camera>();
			follow.m_sUICamera.transform.parent = new GameObject("UIRoot").transform;
			follow.m_s3DCamera = new GameObject("Camera").AddComponent<Camera>();
		}

		BattleEnemy Enemy(int hp, int def, int lv, EElement element)
		{
			var obj = new GameObject("Enemy");
			obj.SetActive(false);
			BattleEnemy enemy = obj.AddComponent<BattleEnemy>();
			var model = new GameObject("EnemyModel");
			model.AddComponent<BattleModelShake>().m_model = model;
			enemy.m_enemyModel = model.AddComponent<EnemyModel>();
			// Its body still loading, the model keeps the motions it is asked for.
			enemy.m_enemyModel.SetupBody(1, 1.0f);
			enemy.m_param = new BattleEnemyParam { m_hp = hp, m_maxHp = hp, m_baseDef = def, m_lv = lv };
			enemy.m_param.m_defElement[0].m_element = element;
			enemy.m_battleMain = m_main;
			return enemy;
		}

		static BattleCharacter.SDamageInfo Hit(int damage, int lv, EElement element)
		{
			var info = new BattleCharacter.SDamageInfo();
			info.damage = damage;
			info.lv = lv;
			info.element[0].m_element = element;
			info.element[0].m_power = 10;
			return info;
		}

		[Fact]
		public void DamageFollowsDefenceLevelGapAndElement()
		{
			// Fire on earth is strong: (100 - 10) * 1.1.
			BattleEnemy enemy = Enemy(200, 10, 1, EElement.eEARTH);
			Assert.Equal(99, enemy.OnDamage(Hit(100, 1, EElement.eFIRE)));
			Assert.Equal(101, enemy.m_param.m_hp);
			Assert.Equal(1, m_main.m_battleStats.WeakPointAttack);
			Assert.True(enemy.IsState(BattleCharacter.EState.eDAMAGE));

			// Armour above the attack still lets a share through by the level gap: half for a
			// target 5 or more levels above, a tenth for one 5 or more below.
			Assert.Equal(50, Enemy(500, 200, 10, EElement.eNONE).OnDamage(Hit(100, 1, EElement.eNONE)));
			Assert.Equal(10, Enemy(500, 200, 1, EElement.eNONE).OnDamage(Hit(100, 10, EElement.eNONE)));
			Assert.Equal(1, Enemy(500, 200, 1, EElement.eNONE).OnDamage(Hit(5, 1, EElement.eNONE)));
		}

		[Fact]
		public void AilmentsBeatResistanceByTheirPowerAndAreCounted()
		{
			BattleEnemy enemy = Enemy(1000, 0, 1, EElement.eNONE);
			enemy.m_param.m_defAilment.Add(new BattleAilmentInfo { m_ailment = EStatusAilment.eBURN, m_power = 100 });
			BattleCharacter.SDamageInfo info = Hit(10, 1, EElement.eNONE);
			info.ailment = new System.Collections.Generic.List<BattleAilmentInfo> {
				new BattleAilmentInfo { m_ailment = EStatusAilment.ePOISON, m_power = 100 },
				new BattleAilmentInfo { m_ailment = EStatusAilment.eBURN, m_power = 100 } };
			enemy.OnDamage(info);

			Assert.True(enemy.IsAilementStatus(EStatusAilment.ePOISON));
			Assert.False(enemy.IsAilementStatus(EStatusAilment.eBURN));
			Assert.Equal(BattleDefine.scStatusAilmentDuration[(int)EStatusAilment.ePOISON], enemy.m_statusAilmentRemain[(int)EStatusAilment.ePOISON]);
			var conditions = m_main.m_battleStats.m_conditionList;
			Assert.Equal(1, conditions.Find(x => x.cn == (int)EStatusAilment.ePOISON).count);
			Assert.Equal(1, conditions.Find(x => x.cn == 0).count);
			Assert.Null(conditions.Find(x => x.cn == (int)EStatusAilment.eBURN));
		}

		[Fact]
		public void AFullStunGaugeStunsUntilTheStunTimeIsOver()
		{
			BattleEnemy enemy = Enemy(1000, 0, 1, EElement.eNONE);
			var stan = enemy.gameObject.AddComponent<EnemyStateStan>();
			enemy.m_enemyState = new BattleEnemyStateBase[20];
			enemy.SetupBattleState(BattleCharacter.EState.eSTAN, stan);
			BattleCharacter.SDamageInfo info = Hit(10, 1, EElement.eNONE);
			info.stan = 60;
			enemy.OnDamage(info);
			Assert.False(enemy.IsStan());
			enemy.OnDamage(info);
			Assert.True(enemy.IsStan());
			Assert.Equal(0, enemy.m_stan);

			int frames = 0;
			while (enemy.IsStan() && frames < 1000) {
				stan.Execute();
				frames++;
			}
			Assert.Equal(BattleCharacter.scStanTime, frames * Time.deltaTime, 1);
			Assert.True(enemy.IsState(BattleCharacter.EState.eIDLE));
		}
	
		[Fact]
		public void AnEnemyMarchesDownItsRowAndReachingTheEndLosesTheBattle()
		{
			// The field: 3 rows of 8 grounds, one unit apart, rows at y 1, 0.3 and -0.5.
			m_main.m_ground = new BattleGround[24];
			for (int i = 0; i < 24; i++) {
				var ground = new GameObject(string.Format("Bgbase_{0:D2}", i));
				ground.transform.position = new Vector3(-3.5f + i % 8, new[] { 1.25f, 0.55f, -0.25f }[i / 8], 0);
				m_main.m_ground[i] = ground.AddComponent<BattleGround>();
			}
			// No bundle is at hand: the enemy's model stays loading.
			GameStateManager.AssetBundleVersionList = new System.Collections.Generic.Dictionary<string, VersionData>();
			var camera = new GameObject("Camera");
			camera.transform.parent = new GameObject("root_30_battle").transform;
			camera.AddComponent<Camera>();

			BattleEnemy enemy = Enemy(100, 0, 1, EElement.eNONE);
			enemy.gameObject.SetActive(true);
			enemy.m_param = new BattleEnemyParam { m_hp = 100, m_maxHp = 100, m_moveSpeed = 4 };
			BattleEnemyStateFactory.SetupEnemyState(enemy);
			Frames(1);
			enemy.SetGround(m_main.m_ground[2]);
			enemy.SetState(BattleCharacter.EState.eSTART);

			Frames(10);
			Assert.True(enemy.IsState(BattleCharacter.EState.eMOVE));
			Assert.Equal(BattleMain.EState.eMAIN, m_main.m_state);
			Frames(60);
			Assert.Same(enemy, m_main.m_ground[7].GetOnChara());
			Assert.Null(m_main.m_ground[2].GetOnChara());
			Assert.Equal(BattleMain.EState.eLOSE, m_main.m_state);
			Assert.Empty(Player.Exceptions);
		}
	}
}
