/// <summary>
/// Spawns and tracks enemies across a battle's waves. Init turns quest master data into
/// m_waveArray, one SWaveEnemy array per wave carrying timing, position, level and drop data, and
/// also fills the wave data and UI icon lists. Update runs a small state machine: eINIT goes
/// straight to eSTART, which places the first wave's zero-time enemies (or builds the boss in boss
/// battles). eMAIN then releases enemies as the wave clock passes their generate times, with at
/// most 5 live enemies. SlotStart switches to eSLOT_WAIT, and when the slot ends NextWave advances
/// the wave and eMAIN resumes; OnStop and OnResume pause and restore the state.
/// </summary>
public class EnemySpawn : UnityEngine.MonoBehaviour
{
	public struct SEnemyInfo
	{
		public int m_id;

		public int m_enemyType;

		public int m_hp;

		public float m_speed;

		public EEquipmentType m_weapon;

		public int m_attackDamage;

		public float m_attackRange;

		public float m_attackSpan;

		public float m_attackDamageSpan;

		/// <summary>
		/// The parameter order differs from the field order: weapon comes before speed and is cast
		/// to EEquipmentType.
		/// </summary>
		public SEnemyInfo(int id, int type, int hp, int weapon, float speed, int damage, float range, float span, float damageSpan)
		{
			m_id = id;
			m_enemyType = type;
			m_hp = hp;
			m_speed = speed;
			m_attackDamage = damage;
			m_attackRange = range;
			m_attackSpan = span;
			m_attackDamageSpan = damageSpan;
			m_weapon = (EEquipmentType)weapon;
		}
	}

	public enum ESpawnState
	{
		eINIT,
		eSTART,
		eMAIN,
		eSLOT_WAIT,
		eSTOP,
		eEND
	}

	/// <summary>
	/// Start ground id per lane for enemies that jump in, indexed by posId % 3.
	/// </summary>
	private static readonly int[] scTargetId = new int[3]
	{
		7,
		15,
		23
	};

	/// <summary>
	/// Ground each lane's jump-in enemy lands on, indexed by posId % 3.
	/// </summary>
	private static readonly int[] scJumpInTargetId = new int[3]
	{
		1,
		9,
		17
	};

	private static readonly int[] scStartCharaType = new int[5]
	{
		0,
		0,
		0,
		1,
		1
	};

	/// <summary>
	/// Ground for enemies placed at battle start, indexed directly by posId, so posId must be 0–8
	/// there.
	/// </summary>
	private static readonly int[] scStartCharaPositionId = new int[9]
	{
		3,
		11,
		19,
		2,
		10,
		18,
		1,
		9,
		17
	};

	/// <summary>
	/// Start ground id per start position; it repeats 7, 15, 23, so entry posId equals
	/// scTargetId[posId % 3].
	/// </summary>
	private static readonly int[] scCharaTargetId = new int[9]
	{
		7,
		15,
		23,
		7,
		15,
		23,
		7,
		15,
		23
	};

	private static readonly SEnemyInfo[] scEnemyInfo = new SEnemyInfo[3]
	{
		new SEnemyInfo(0, 0, 150, 1, 0.6f, 2, 1f, 1f, 0.4f),
		new SEnemyInfo(1, 0, 150, 1, 0.3f, 2, 1f, 1f, 0.4f),
		new SEnemyInfo(0, 1, 1000, 0, 0.3f, 2, 1f, 1f, 0.4f)
	};

	public UnityEngine.GameObject m_enemyRoot;

	public BattleMain m_battleMain;

	public UnityEngine.GameObject[] m_respawnPos;

	/// <summary>
	/// Index into m_respawnPos for every new enemy's spawn point; this class never changes it.
	/// </summary>
	public int m_nextPos;

	public int m_enemyMax;

	/// <summary>
	/// Compared with the current wave's entry count by IsWaveEnd and IsAllWaveEnd, and reset to 0
	/// by NextWave; this class never increments it.
	/// </summary>
	public int m_defeatedEnemy;

	/// <summary>
	/// Index of the next entry to release in the current wave. CreateEnemy advances it, and so does
	/// skipping an entry already marked dead.
	/// </summary>
	public int m_spawnedEnemy;

	public ESpawnState m_state;

	/// <summary>
	/// State saved by OnStop and restored by OnResume.
	/// </summary>
	public ESpawnState m_prevState;

	public UILabel m_enemyMaxText;

	public UILabel m_defeatedEnemyText;

	/// <summary>
	/// Seconds since the current wave's clock started, compared with each entry's m_generateTime.
	/// </summary>
	private float m_wait;

	public float m_span;

	/// <summary>
	/// Per-lane seconds a spawn marker has been shown; the marker is hidden once the time reaches
	/// 1.5.
	/// </summary>
	private float[] m_markerFrame;

	public UnityEngine.GameObject[] m_marker;

	public int m_waveId;

	public int m_waveNum;

	public System.Collections.Generic.List<SWaveEnemy[]> m_waveArray = new System.Collections.Generic.List<SWaveEnemy[]>();

	/// <summary>
	/// Set when a wave's remaining entries run out through dead entries, or on each spawn in the
	/// final wave; it is never cleared here.
	/// </summary>
	public bool m_bWaveEnd;

	public BattleWaveUI m_waveUI;

	private EBattleType m_battleType = EBattleType.eNORMAL;

	public UnityEngine.GameObject m_startText;

	public UnityEngine.GameObject m_bossText;

	private static int count = 0;

	public BattleSlotManager m_slotManager;

	/// <summary>
	/// Cycles 0 to 7 to stagger life gauge heights so neighbouring gauges do not sit at the same
	/// height.
	/// </summary>
	private int m_offset;

	public void Init()
	{
		// One timer for each of the three lanes.
		m_markerFrame = new float[3];
		m_battleType = m_battleMain.m_rule;
		Master.BattleInfo battle = QuestManager.Battle;
		for (int i = 0; i < battle.wave.Length; i++)
		{
			Master.WaveParam waveParam = battle.wave[i];
			Master.WaveInfo waveInfo = MasterData.Quest.FindWave(waveParam.cn);
			Master.PartyInfo partyInfo = MasterData.Quest.FindParty(waveParam.party);
			System.Collections.Generic.List<SWaveEnemy> list = new System.Collections.Generic.List<SWaveEnemy>();
			for (int j = 0; j < waveInfo.forward.Length; j++)
			{
				SWaveEnemy sWaveEnemy = new SWaveEnemy();
				Master.WaveForwardInfo waveForwardInfo = waveInfo.forward[j];
				// The master timing is in hundredths of a second; for example 150 becomes 1.5 s.
				sWaveEnemy.m_generateTime = (float)waveForwardInfo.timing / 100f;
				// The master position is 1-based and becomes a 0-based index here.
				sWaveEnemy.m_posId = waveForwardInfo.position - 1;
				Master.PartyEnemy partyEnemy = partyInfo.FindEnemy(waveForwardInfo.enemy_no);
				sWaveEnemy.m_enemyId = partyEnemy.enemy_cn;
				// Wave and forward numbers stay 1-based so they match the treasure table's wave_no
				// and fwd_no and the arguments SetDead expects.
				sWaveEnemy.m_waveNo = i + 1;
				sWaveEnemy.m_fwdNo = j + 1;
				sWaveEnemy.m_lv = partyEnemy.level;
				sWaveEnemy.m_assign = (EEnemyAssign)partyEnemy.assign;
				// Only the first treasure entry matching this wave and forward number sets the
				// drop grade and weight.
				if (battle.drop != null && battle.drop.treasure != null)
				{
					Master.BattleTreasure[] treasure = battle.drop.treasure;
					foreach (Master.BattleTreasure battleTreasure in treasure)
					{
						if (battleTreasure.wave_no == sWaveEnemy.m_waveNo && battleTreasure.fwd_no == sWaveEnemy.m_fwdNo)
						{
							sWaveEnemy.m_dropGrade = (EDropGrade)battleTreasure.grade;
							sWaveEnemy.m_dropProb = battleTreasure.weight;
							break;
						}
					}
				}
				list.Add(sWaveEnemy);
			}
			m_waveArray.Add(list.ToArray());
			SWaveData sWaveData = new SWaveData();
			sWaveData.no = i;
			sWaveData.type = waveParam.type;
			m_battleMain.m_waveDataList.Add(sWaveData);

			//Wave情報更新
			int type = 0;

			// The icon type is 1 for a boss wave and 0 for any other wave.
			if( sWaveData.type == (int)EWaveType.eBOSS )
			{
				type = 1;
			}

			m_waveUI.m_iconList.Add( type );
		}

		if (m_battleType == EBattleType.eBOSS)
		{
			m_bossText.SetActive(true);
		}
		else
		{
			m_startText.SetActive(true);
		}

		// The "max" label shows the wave count and the "defeated" label shows the current 1-based
		// wave number, whatever their names suggest.
		m_waveNum = battle.wave.Length;
		m_enemyMaxText.text = m_waveNum.ToString();
		m_defeatedEnemyText.text = (m_waveId + 1).ToString();
	}

	private void Update()
	{
		switch (m_state)
		{
		case ESpawnState.eINIT:
			ExecInit();
			break;
		case ESpawnState.eSTART:
			ExecStart();
			break;
		case ESpawnState.eMAIN:
			ExecMain();
			break;
		case ESpawnState.eSLOT_WAIT:
			ExecSlotWait();
			break;
		case ESpawnState.eSTOP:
			break;
		case ESpawnState.eEND:
			break;
		}
	}

	public void SetSpawnState(ESpawnState state)
	{
		m_state = state;
	}

	private void ExecInit()
	{
		SetSpawnState(ESpawnState.eSTART);
	}

	private void ExecStart()
	{
		//Waveから読み取る
		if (m_battleType != EBattleType.eBOSS)
		{
			// Places wave 0 entries with a generate time of 0 or less and stops at the first later
			// entry, so only a leading run is placed, at most 5.
			int num = 0;
			for (int i = 0; i < m_waveArray[0].Length; i++)
			{
				if (m_waveArray[0][i].m_generateTime <= 0f)
				{
					BattleEnemy battleEnemy = CreateEnemy(m_waveArray[0][i]);
					int posId = m_waveArray[0][i].m_posId;
					battleEnemy.SetGround(m_battleMain.m_ground[scStartCharaPositionId[posId]]);
					battleEnemy.m_startGroundId = scCharaTargetId[posId];
					battleEnemy.SetLifeGaugeActive( true );

					num++;
					if (num >= 5)
					{
						break;
					}
				}
				else
				{
					break;
				}
			}
		}
		else
		{
			// The first entry's enemy chooses the boss. Entry 0 sets both the body and part 0, and
			// entries 1 and 2 set parts 1 and 2, so a boss wave needs at least three entries.
			Master.EnemyInfo enemyInfo = MasterData.Enemy.Find(m_waveArray[0][0].m_enemyId);
			MasterBossDetailDatainfo masterBossDetailDatainfo = MasterBossDetailData.Find(enemyInfo.model);
			string modelPath = "model/enemy/" + masterBossDetailDatainfo.m_model;
			UnityEngine.GameObject bossObject = UnityEngine.Object.Instantiate(AssetBundleManager.Get(modelPath)[0] as UnityEngine.GameObject) as UnityEngine.GameObject;
			BattleBoss boss = bossObject.GetComponent<BattleBoss>();
			BossModel bossModel = bossObject.GetComponent<BossModel>();
			if (boss != null)
			{
				boss.SetParamFromWave(m_waveArray[0][0]);
				boss.SetPartsParamFromWave(0, m_waveArray[0][0]);
				boss.SetPartsParamFromWave(1, m_waveArray[0][1]);
				boss.SetPartsParamFromWave(2, m_waveArray[0][2]);
			}
			string infoPath = "battle/boss/" + masterBossDetailDatainfo.m_info;
			UnityEngine.GameObject infoObject = UnityEngine.Object.Instantiate(AssetBundleManager.Get(infoPath)[0] as UnityEngine.GameObject) as UnityEngine.GameObject;
			boss.SetBossInfo(infoObject.GetComponent<BossEnemyInfo>());
			bossModel.SetupBody();
			bossModel.SetupMotion(masterBossDetailDatainfo.m_motion);
			BattleBossParts[] componentsInChildren = bossObject.GetComponentsInChildren<BattleBossParts>(true);
			if (componentsInChildren != null)
			{
				foreach (BattleBossParts battleBossParts in componentsInChildren)
				{
					battleBossParts.Setup();
				}
			}
		}
		SetSpawnState(ESpawnState.eMAIN);
	}

	private void ExecMain()
	{
		// Boss battles release nothing here; the boss was fully built in ExecStart.
		if (m_battleType == EBattleType.eBOSS)
		{
			return;
		}
		// The wave clock advances only while entries remain and the battle is in its main state.
		if (m_spawnedEnemy < m_waveArray[m_waveId].Length && m_battleMain.m_state == BattleMain.EState.eMAIN)
		{
			m_wait += UnityEngine.Time.deltaTime;
			// The loop can release several enemies in one frame. Example: m_wait 2.0 with entry
			// times 1.0 and 1.5 releases both, subject to the cap.
			while (m_spawnedEnemy < m_waveArray[m_waveId].Length && m_wait >= m_waveArray[m_waveId][m_spawnedEnemy].m_generateTime)
			{
				// While 5 enemies are alive the clock keeps running, so held-back entries spawn at
				// once when a place frees up.
				if(m_battleMain.m_enemyArray.Count >= 5 )
				{
					break;
				}

                // 戦利品ゲストの場合、BattleMainで戦利品ゲストの数分を引いているので、倒したものをカウントしておいて次に進む
                if (m_waveArray[m_waveId][m_spawnedEnemy].m_dead)
                {
                    // Skipped dead entries still count toward the wave, and if they were the last
                    // ones the wave is marked ended.
                    m_spawnedEnemy++;
					if (m_spawnedEnemy >= m_waveArray[m_waveId].Length)
					{
						m_bWaveEnd = true;
						break;
					}
                    continue;
                }

                int enemyId = m_waveArray[m_waveId][m_spawnedEnemy].m_enemyId;
				int posId = m_waveArray[m_waveId][m_spawnedEnemy].m_posId;
				// Only lanes 0–2 are used here. Example: posId 7 gives lane 1, which jumps onto
				// ground 9 with start ground 15.
				posId %= 3;
				BattleEnemy battleEnemy = CreateEnemy(m_waveArray[m_waveId][m_spawnedEnemy]);

				// Enemy id 4 also spawns an extra effect; both branches jump in the same way.
				if (enemyId == 4)
				{
					battleEnemy.SetJumpIn(m_battleMain.m_ground[scJumpInTargetId[posId]]);
					UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Battle/fx_chara_00_b"));
				}
				else
				{
					battleEnemy.SetJumpIn(m_battleMain.m_ground[scJumpInTargetId[posId]]);
				}

				battleEnemy.m_startGroundId = scTargetId[posId];
				m_markerFrame[posId] = 0f;
				m_marker[posId].SetActive(true);

				//最後だったらUIを更新
				if (m_waveId == m_waveNum - 1)
				{
					// Checks whether every entry with a later forward number than the one just
					// created is dead; that entry is at m_spawnedEnemy - 1 because CreateEnemy
					// already advanced the index.
					bool bEnd = true;
					foreach( SWaveEnemy enemyInfo in m_waveArray[m_waveId] )
					{
					   if( enemyInfo.m_fwdNo <= m_waveArray[m_waveId][m_spawnedEnemy-1].m_fwdNo )
					   {
							continue;
					   }

						if( !enemyInfo.m_dead )
						{
							bEnd = false;
							break;
						}
					}

					// The last-enemy UI goes on the enemy just created if it was the wave's final
					// entry or every later entry is already dead.
					if (m_spawnedEnemy >= m_waveArray[m_waveId].Length || bEnd)
					{
						SetLastEnemyUI(battleEnemy);
					}
					// In the final wave the loop breaks after each spawn, so it releases at most
					// one enemy per frame and sets m_bWaveEnd on the first one.
					m_bWaveEnd = true;
					break;
				}
			}
		}

        // Marker timers run on every eMAIN frame, even when nothing spawns, so each marker shows
        // for about 1.5 s.
        for (int i = 0; i < 3; i++)
		{
			if (m_marker[i].activeSelf)
			{
				if (m_markerFrame[i] >= 1.5f)
				{
					m_markerFrame[i] = 0f;
					m_marker[i].SetActive(false);
				}
				else
				{
					m_markerFrame[i] += UnityEngine.Time.deltaTime;
				}
			}
		}
	}

	private void ExecSlotWait()
	{
		// Polled every frame; the next wave starts only once the slot reports it is no longer
		// running.
		if (!m_slotManager.IsSlot())
		{
			NextWave();
			m_state = ESpawnState.eMAIN;
		}
	}

	private BattleEnemy CreateEnemy(SWaveEnemy info)
	{
		UnityEngine.GameObject enemyObject = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Battle/Enemy")) as UnityEngine.GameObject;
		enemyObject.transform.parent = m_enemyRoot.transform;
		enemyObject.transform.position = m_respawnPos[m_nextPos].transform.position;
		BattleEnemy enemy = enemyObject.GetComponent<BattleEnemy>();
		enemy.m_battleMain = m_battleMain;
		// The current spawn index is appended to the object's name.
		enemy.name += m_spawnedEnemy;
		// Parameters and wave info must be set before Init, which runs after them.
		enemy.SetParam(SettingParam(info));
		enemy.SetWaveInfo(info);
		enemy.Init();
		// Adding the enemy to the battle's list is what ExecMain counts against its limit of 5.
		m_battleMain.m_enemyArray.Add(enemy);
		UnityEngine.GameObject gaugeObject = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Battle/hp_gage")) as UnityEngine.GameObject;
		BattleLifeGauge gauge = gaugeObject.GetComponent<BattleLifeGauge>();
		// The gauge starts full: the same HP value is passed as both current and maximum.
		gauge.Init(enemy.m_param.m_hp, enemy.m_param.m_hp , enemy.m_param.m_lv);
		enemy.SetLifeGauge(gauge);

		// Gauge height drops by 0.05 per offset step. Example: offset 3 gives y 0.85, and the
		// range over 0–7 is 1.0 down to 0.65.
		FollowUIManager.Regist(enemyObject, gaugeObject, new UnityEngine.Vector3(0f, 1f - 0.05f * m_offset, 0f));
        m_offset++;
        if(m_offset > 7)
        {
			m_offset = 0;
        }

		// The index is advanced here, so callers read m_spawnedEnemy - 1 to find the entry just
		// created.
		m_spawnedEnemy++;
		return enemy;
	}

	public void SetLastEnemyUI(BattleEnemy enemy)
	{
		enemy.SetLastEnemyUI();
	}

    public BattleEnemyParam SettingParam(SWaveEnemy info)
    {
        // Builds an enemy's battle parameters from master data for its enemy id and level, with HP
        // starting at maximum.
        var param = new BattleEnemyParam();
        var enemyInfo = MasterData.Enemy.Find(info.m_enemyId);
        var enemyLevel = enemyInfo.GetLevelInfo(info.m_lv);
        param.m_name = enemyInfo.name;
        param.assetId = enemyInfo.model;
        param.m_charaId = info.m_enemyId;
        param.m_maxHp = enemyLevel.hp;
        param.m_hp = param.m_maxHp;
        var detailInfo = MasterEnemyDetailData.Find(param.assetId);
        var addInfo = MasterEnemyAddData.Find(param.m_charaId);
        // The optional extra data sets damage rates, plus weapon and shield names unless they are
        // empty or "NONE".
        if (addInfo != null)
        {
            param.SetDamageRate(addInfo);
            if (!string.IsNullOrEmpty(addInfo.m_weapon) && addInfo.m_weapon != "NONE")
            {
                param.m_weaponName = addInfo.m_weapon;
            }
            if (!string.IsNullOrEmpty(addInfo.m_shield) && addInfo.m_shield != "NONE")
            {
                param.m_shieldName = addInfo.m_shield;
            }
        }
        param.m_moveSpeed = detailInfo.m_moveSpeed;
        param.m_lv = info.m_lv;
        param.m_size = detailInfo.m_size;
        param.m_speciesType = (ESpeciesType)enemyInfo.species.type;
        param.m_detailType = (EEnemyDetailType)enemyInfo.species.kind;
        param.m_enemyType = (EEnemyType)detailInfo.m_type;
        EEquipmentType aType = GameUtil.EquipTypeToEquipmentType((EEquipType)enemyInfo.attack.type);
        // The weapon is stored only for detail types that equip one, but the attack type below
        // still follows the attack equip type.
        if (BattleEnemy.IsWeaponEquip((EEnemyDetailType)enemyInfo.species.kind))
        {
            param.m_weapon = aType;
        }
        // With no attack equip type the enemy is a near-range striker; otherwise attribute and
        // style come from the equip type.
        if (aType == EEquipmentType.eNONE)
        {
            param.m_battleStyle = EBattleStyle.eNEAR;
            param.m_atkType = EAttackType.eSTRIKE;
        }
        else
        {
            var aTypeInfo = MasterData.Equip.FindType(enemyInfo.attack.type);
            param.m_atkType = (EAttackType)aTypeInfo.attribute;
            param.m_battleStyle = BattleDefine.GetBattleStyleType(aType);
        }
        param.m_baseAtk = enemyLevel.atk;
        // Two element slots in priority order; a null lookup leaves that slot's default in place.
        for (int atkElementIndex = 0; atkElementIndex < 2; atkElementIndex++)
        {
            var atkElementInfo = enemyInfo.attack.GetElementInfo((EElementPriority)atkElementIndex, param.m_lv);
            if (atkElementInfo != null)
            {
                param.m_atkElement[atkElementIndex].m_element = (EElement)atkElementInfo.cn;
                param.m_atkElement[atkElementIndex].m_power = atkElementInfo.power;
            }
        }
        param.m_attackRange = detailInfo.m_attackRange;
        param.m_attackSpan = detailInfo.m_attackSpan;
        param.m_attackDamageTime = detailInfo.m_attackDamageTime;
        param.m_shield = (enemyInfo.defence.type == 1001) ? true : false;
        param.m_baseDef = enemyLevel.def;
        for (int defElementIndex = 0; defElementIndex < 2; defElementIndex++)
        {
            var defElementInfo = enemyInfo.defence.GetElementInfo((EElementPriority)defElementIndex, param.m_lv);
            if (defElementInfo != null)
            {
                param.m_defElement[defElementIndex].m_element = (EElement)defElementInfo.cn;
                param.m_defElement[defElementIndex].m_power = defElementInfo.power;
            }
        }
        // Attack ailments are added only when influence data exists, and defence ailments below
        // only when tolerance data exists.
        if (enemyInfo.attack.influence != null)
        {
            var ailmentInfo = new System.Collections.Generic.List<Master.EnemyElementInfo>();
            enemyInfo.attack.GetEnemyAilmentInfo(ailmentInfo, param.m_lv);
            foreach (var ailment in ailmentInfo)
            {
                var ailmentParam = new BattleAilmentInfo();
                ailmentParam.m_ailment = (EStatusAilment)ailment.cn;
                ailmentParam.m_power = ailment.power;
                param.m_atkAilment.Add(ailmentParam);
            }
        }
        if(enemyInfo.defence.tolerance != null)
        {
            var ailmentInfo = new System.Collections.Generic.List<Master.EnemyElementInfo>();
            enemyInfo.defence.GetEnemyAilmentInfo(ailmentInfo, param.m_lv);
            foreach (var ailment in ailmentInfo)
            {
                var ailmentParam = new BattleAilmentInfo();
                ailmentParam.m_ailment = (EStatusAilment)ailment.cn;
                ailmentParam.m_power = ailment.power;
                param.m_defAilment.Add(ailmentParam);
            }
        }
        return param;
    }

	public void OnStop()
	{
		// OnResume restores whatever state the latest OnStop saved here.
		m_prevState = m_state;
		m_state = ESpawnState.eSTOP;
	}

	public void OnResume()
	{
		m_state = m_prevState;
	}

	public bool IsAllWaveEnd()
	{
		bool ret = false;
		// True only in the final wave once the defeated count reaches its entry count. Example: a
		// final wave of 6 entries with 6 defeated.
		if (m_waveId == m_waveNum - 1 && m_defeatedEnemy >= m_waveArray[m_waveId].Length)
		{
			ret = true;
		}
		return ret;
	}

	public bool IsWaveEnd()
	{
		bool ret = false;
		if (m_defeatedEnemy >= m_waveArray[m_waveId].Length)
		{
			ret = true;
		}
		return ret;
	}

	public void SlotStart()
	{
		// Ignored outside eMAIN, so a second call while the slot is running does nothing.
		if (m_state != ESpawnState.eMAIN)
		{
			return;
		}
		m_slotManager.StartSlot();
		m_battleMain.ReturnStartGround();
		m_state = ESpawnState.eSLOT_WAIT;
	}

	public void NextWave()
	{
		// Called before m_waveId is incremented, so the UI receives the old index plus one, which
		// is the new wave's index.
		m_waveUI.NextWave(m_waveId + 1, m_waveNum);

		m_defeatedEnemy = 0;
		m_spawnedEnemy = 0;
		m_waveId++;
		m_wait = 0f;
		m_defeatedEnemyText.text = (m_waveId + 1).ToString();
		// Entering the final wave switches to the boss music and, when the lead player's chara id
		// is 1 or more, plays a boss entry voice.
		if (m_waveId == m_waveNum - 1)
		{
			Sound_Manager.BGM.Play(EBGMKind.eBGM_BATTLE_BOSS, 0.5f);
			int leadCharaId = m_battleMain.m_playerArray[0].m_param.m_charaId;
			if (leadCharaId >= 1)
			{
				Sound_Manager.VO.PlayBattleVoice(EVoiceBattleKind.eBOSS_ENTRY, leadCharaId);
			}
		}
	}

	public void SetDead(int waveId, int id)
	{
		// Takes the 1-based wave and forward numbers stored in m_waveNo and m_fwdNo.
		m_waveArray[waveId - 1][id - 1].m_dead = true;
	}

	public void ContinueReset()
	{
		if (m_battleType != EBattleType.eBOSS)
		{
			//失敗したwaveを遅延なく出す
			m_spawnedEnemy = 0;
			// Skips the leading dead entries. The clock is set 0.2 s before the first live entry's
			// time, so it spawns almost at once. Example: time 3.0 gives m_wait 2.8, which spawns
			// 0.2 s later.
			foreach( SWaveEnemy enemyInfo in m_waveArray[m_waveId])
			{
			   if( !enemyInfo.m_dead)
			   {
					m_wait = enemyInfo.m_generateTime - 0.2f ;
					break;
			   }
			   m_spawnedEnemy++;
			}

			//未死亡のキャラを消す
			foreach( BattleEnemy enemy in m_battleMain.m_enemyArray )
			{
				// Every enemy still alive is destroyed and the list is cleared, so the respawned
				// wave starts from the 5-enemy cap with room to spare.
				UnityEngine.Object.Destroy( enemy.gameObject );
			}
			
			m_battleMain.m_enemyArray.Clear();
		}
		// The state returns to eMAIN in every battle type, boss battles included.
		m_state = ESpawnState.eMAIN;
	}
}
