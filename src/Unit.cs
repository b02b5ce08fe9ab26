using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A fighter on the field. UnitManager sets team, type, index and attribute, calls Init, and then
/// drives it through DoUpdate every frame: find the nearest enemy, walk into reach, attack on the
/// attack timer and cast ready skills. Melee, Range and Mage set the reach and the attack itself.
/// Heroes (and both sides in PvP) take their stats from CharacterData; stage enemies from the stage.
/// </summary>
public abstract class Unit : MonoBehaviour
{
	public UnitID unitID;
	public UnitTeam unitTeam;
	public UnitType unitType;
	public int unitIndex;
	public UnitAttribute unitAttribute;

	// Attack interval in seconds, and the timer counting toward it.
	public float attackSpeed = 1.5f;
	public float sumTimeAttack;
	// Percentages, 0..80.
	public float coolTimeRate;
	public float evadeRate;
	public float hitRate;
	public float toughRate;
	// HP regenerated every second.
	public long hpRegen;
	public long maxHp;

	protected long curHp;
	protected long attack;
	protected long defence;
	protected float criticalRate;
	// Reach and walking speed in world units per second.
	protected float attackRange = 0.4f;
	protected float moveSpeed = 1f;
	protected Unit target;

	bool isEnable = true;
	bool isDie = false;
	bool isDead = false;
	float sumTimeDie;
	float sumTimeRegen;
	float stayTime;

	IEnumerator ieStartAttack = null;

	Dictionary<FactorValueType, float> buffValue = new Dictionary<FactorValueType, float>();
	Dictionary<FactorValueType, float> buffRemainTime = new Dictionary<FactorValueType, float>();

	// Stage enemies have no CharacterData, so they keep their own skills and skill values.
	List<Skill> stageSkillList = new List<Skill>();
	List<float> stageSkillValue = new List<float>();

	const float DIE_TIME = 1f;
	const float HIT_DELAY = 0.2f;
	const float MIN_ATTACK_SPEED = 0.2f;
	const float CRITICAL_DAMAGE = 2f;
	const float UNBEATABLE_DAMAGE_RATE = 0.2f;
	const int MULTISHOT_COUNT = 3;
	const float KILL_GOLD_PER_STAGE = 10f;
	const float PVP_DAMAGE_GROWTH_TIME = 30f;

	/// <summary>
	/// Sets the class defaults (reach, speed, attack interval) before the stats are applied.
	/// </summary>
	protected abstract void SetClassData();

	protected abstract void DoAttack(Unit target);

	/// <summary>
	/// Named units return their own ID; the generic classes keep the one UnitManager set.
	/// </summary>
	protected virtual UnitID GetID()
	{
		return unitID;
	}

	public void SetUnitAttribute(UnitAttribute unitAttribute)
	{
		this.unitAttribute = unitAttribute;
	}

	public void Init()
	{
		unitID = GetID();
		SetClassData();

		isEnable = true;
		isDie = false;
		isDead = false;

		SetUnitData();
	}

	/// <summary>
	/// Heroes and PvP units read CharacterData (the opponent's for the enemy side in PvP).
	/// </summary>
	bool UseCharacterData()
	{
		return unitAttribute == UnitAttribute.Ally || SingletonMono<GameManager>.Instance.isPvPMode;
	}

	bool IsAllyData()
	{
		return unitAttribute == UnitAttribute.Ally;
	}

	public void SetUnitData()
	{
		if (UseCharacterData())
			DataManager.Instance.SetUnitData(this, IsAllyData());
		else
			SetStageData();
	}

	/// <summary>
	/// Stage enemies keep their stage stats. A hero whose attack or HP went up shows the level-up effect.
	/// </summary>
	public void UpdateUnitData()
	{
		if (UseCharacterData() == false)
			return;

		long prevAttack = attack;
		long prevMaxHp = maxHp;
		DataManager.Instance.UpdateUnitData(this, IsAllyData());

		if (IsAlive() && (attack > prevAttack || maxHp > prevMaxHp))
			SingletonMono<EffectManager>.Instance.CreateEffect(transform, EffectType.LevelUp);
	}

	/// <summary>
	/// Enemy stats follow the stage on the same curves as hero upgrades, at level (stage+1)/2 and at
	/// least 1 (a PvP match from stage 1 returns to stage 0), e.g. stage 12 fights like upgrade level 6. A boss gets GetBossPower times the HP and bossAttackPower
	/// times the attack. Skills come from SkillManager, cut by stage, at skill level stage/10.
	/// </summary>
	void SetStageData()
	{
		int stage = SingletonMono<GameManager>.Instance.GetCurrentStage();
		int level = Mathf.Max(1, (stage + 1) / 2);
		UnitManager unitManager = SingletonMono<UnitManager>.Instance;
		float attackPower = unitManager.IsBossStage() ? DataManager.bossAttackPower : 1f;

		SetAttack(Util.ToLong(DataManager.GetLevelValue(StatType.Attack, level) * attackPower));
		SetMaxHP(Util.ToLong(DataManager.GetLevelValue(StatType.Vitility, level) * unitManager.GetBossPower()));
		if (this is Melee)
			SetDefence(DataManager.GetLevelValue(StatType.Defence, level));
		SetCriticalRate(DataManager.GetLevelValueFloat(StatType.Critical, level));
		evadeRate = Mathf.Clamp(DataManager.GetLevelValueFloat(StatType.Evade, level), 0f, 80f);
		sumTimeAttack = attackSpeed / 2f;

		stageSkillList.Clear();
		stageSkillValue.Clear();
		List<SkillType> skillTypes = SkillManager.GetSkillList(UnitManager.GetUnitClass(this), unitType, true);
		for (int i = 0; i < skillTypes.Count; i++)
		{
			Skill skill = SkillManager.GetSkill(skillTypes[i]);
			skill.sumCoolTime = skill.coolTime / 2f;
			stageSkillList.Add(skill);

			SkillDataInfo sdi = new SkillDataInfo();
			sdi.skillType = skillTypes[i];
			sdi.level = stage / 10;
			sdi.UpdateSkillDetailInfo();
			stageSkillValue.Add(sdi.detailInfo.value);
		}
	}

	public void SetAttack(long attack)
	{
		this.attack = attack;
	}

	public void SetDefence(long defence)
	{
		this.defence = defence;
	}

	/// <summary>
	/// Spawn only: sets max and current HP.
	/// </summary>
	public void SetMaxHP(long maxHp)
	{
		this.maxHp = maxHp;
		this.curHp = maxHp;
	}

	/// <summary>
	/// An upgrade adds the gained max HP to a living unit without healing it otherwise.
	/// </summary>
	public void UpdateMaxHP(long maxHp)
	{
		if (IsDie() == false)
		{
			curHp += maxHp - this.maxHp;
			if (curHp > maxHp)
				curHp = maxHp;
			if (curHp < 1)
				curHp = 1;
		}
		this.maxHp = maxHp;
	}

	public void SetAttackSpeed(float attackSpeed)
	{
		this.attackSpeed = attackSpeed;
	}

	public void SetCriticalRate(float criticalRate)
	{
		this.criticalRate = criticalRate;
	}

	public long GetCurHP()
	{
		return curHp;
	}

	public Vector3 GetCurPos()
	{
		return transform.position;
	}

	public void SetCurPos(Vector3 pos)
	{
		transform.position = pos;
	}

	public bool IsAlive()
	{
		return isDie == false && curHp > 0;
	}

	public bool IsDie()
	{
		return isDie;
	}

	/// <summary>
	/// True once the death has played out (DIE_TIME after IsDie), when the unit is hidden.
	/// </summary>
	public bool IsDead()
	{
		return isDead;
	}

	/// <summary>
	/// A unit spawned disabled is hidden and idle until enabled.
	/// </summary>
	public void SetEnable(bool enable)
	{
		isEnable = enable;
		gameObject.SetActive(enable);
	}

	public void DoRevive(Vector3 pos)
	{
		StopCoStartAttack();
		isDie = false;
		isDead = false;
		isEnable = true;
		curHp = maxHp;
		target = null;
		stayTime = 0f;
		sumTimeDie = 0f;
		buffValue.Clear();
		buffRemainTime.Clear();

		gameObject.SetActive(true);
		SetCurPos(pos);
		SingletonMono<EffectManager>.Instance.CreateEffect(transform, EffectType.Revive);
	}

	public void DoUpdate()
	{
		float deltaTime = GameManager.GetDeltaTime();

		if (isDie)
		{
			UpdateDie(deltaTime);
			return;
		}

		if (isEnable == false)
			return;

		UpdateBuff(deltaTime);
		UpdateRegen(deltaTime);
		UpdateStageSkillCoolTime(deltaTime);

		// Blind holds the unit still, as does the pause after some skills.
		if (HasBuff(FactorValueType.Abnormal))
			return;

		if (stayTime > 0f)
		{
			stayTime -= deltaTime;
			return;
		}

		if (target == null || target.IsAlive() == false)
			target = SingletonMono<UnitManager>.Instance.GetNearestInAttackRangeEnemy(this);

		if (target == null)
			return;

		if (CastSkill())
			return;

		// The unit stands still while a swing is under way.
		if (ieStartAttack != null)
			return;

		if (IsInReach(target) == false)
		{
			MoveTo(target, deltaTime);
			return;
		}

		sumTimeAttack += deltaTime;
		if (sumTimeAttack >= GetAttackSpeed())
		{
			sumTimeAttack = 0f;
			ieStartAttack = coStartAttack(target);
			StartCoroutine(ieStartAttack);
		}
	}

	void UpdateDie(float deltaTime)
	{
		if (isDead)
			return;

		sumTimeDie += deltaTime;
		if (sumTimeDie >= DIE_TIME)
		{
			isDead = true;
			gameObject.SetActive(false);
		}
	}

	void UpdateRegen(float deltaTime)
	{
		sumTimeRegen += deltaTime;
		if (sumTimeRegen < 1f)
			return;

		sumTimeRegen -= 1f;
		// The regen buff is a rate, e.g. 1.1 gives 110% of hpRegen.
		long regen = Util.ToLong(hpRegen * GetBuffValue(FactorValueType.Regen, 1f));
		if (regen > 0 && curHp < maxHp)
			curHp = curHp + regen > maxHp ? maxHp : curHp + regen;
	}

	/// <summary>
	/// Stage enemy skills charge on the Skill itself; Skill.UseSkill resets them.
	/// </summary>
	void UpdateStageSkillCoolTime(float deltaTime)
	{
		for (int i = 0; i < stageSkillList.Count; i++)
		{
			Skill skill = stageSkillList[i];
			if (skill.readyToUse)
				continue;

			skill.sumCoolTime += deltaTime;
			if (skill.sumCoolTime >= skill.coolTime)
				skill.readyToUse = true;
		}
	}

	protected bool IsInReach(Unit target)
	{
		return Util.Distance(this, target) <= attackRange * attackRange;
	}

	void MoveTo(Unit target, float deltaTime)
	{
		Vector3 pos = GetCurPos();
		Vector3 goal = target.GetCurPos();
		float distance = Vector2.Distance(pos, goal);
		// Stops just inside reach, so float rounding can't leave the unit a hair outside it.
		float step = Mathf.Clamp(moveSpeed * deltaTime, 0f, distance - attackRange * 0.99f);
		if (step <= 0f)
			return;

		pos.x += (goal.x - pos.x) / distance * step;
		pos.y += (goal.y - pos.y) / distance * step;
		SetCurPos(pos);
	}

	float GetAttackSpeed()
	{
		// The attack speed buff is a rate: 1.1 makes the interval 1/1.1 as long.
		float interval = attackSpeed / GetBuffValue(FactorValueType.AttackSpeed, 1f);
		return Mathf.Clamp(interval, MIN_ATTACK_SPEED, 100f);
	}

	/// <summary>
	/// The hit lands HIT_DELAY after the swing starts, if both sides still live.
	/// </summary>
	IEnumerator coStartAttack(Unit target)
	{
		float sumTime = 0f;
		while (sumTime < HIT_DELAY)
		{
			sumTime += GameManager.GetDeltaTime();
			yield return null;
		}

		ieStartAttack = null;
		if (IsAlive() && target != null && target.IsAlive())
			DoAttack(target);
	}

	public void StopCoStartAttack()
	{
		if (ieStartAttack != null)
		{
			StopCoroutine(ieStartAttack);
			ieStartAttack = null;
		}
	}

	/// <summary>
	/// Casts one ready skill. Heroes (and PvP units) cast the reserved skill that has waited longest,
	/// at their skill level's value; stage enemies cast their first ready skill. A close-range skill
	/// waits until the target is in reach.
	/// </summary>
	bool CastSkill()
	{
		Skill skill = null;
		float value = 0f;

		if (UseCharacterData())
		{
			List<SortSkill> skillList = DataManager.Instance.GetUseableSkillList(this, IsAllyData());
			SortSkill ready = null;
			for (int i = 0; i < skillList.Count; i++)
			{
				if (ready == null || skillList[i].elapseReadyTime > ready.elapseReadyTime)
					ready = skillList[i];
			}

			if (ready == null)
				return false;

			skill = ready.skill;
			value = DataManager.Instance.GetSkillDataInfo(this, skill.skillType, IsAllyData()).detailInfo.value;
		}
		else
		{
			for (int i = 0; i < stageSkillList.Count; i++)
			{
				if (stageSkillList[i].readyToUse)
				{
					skill = stageSkillList[i];
					value = stageSkillValue[i];
					break;
				}
			}

			if (skill == null)
				return false;
		}

		if (skill.needMoveToUseSkill && IsInReach(target) == false)
			return false;

		skill.UseSkill(this, skill, IsAllyData());

		List<Unit> targets = GetSkillTargets(skill);
		for (int i = 0; i < targets.Count; i++)
			CreateBullet(skill, targets[i], value);

		stayTime = skill.stayDelayForUseSkill;
		return true;
	}

	/// <summary>
	/// Team heals and buffs go to every living ally, the weakness debuff and Ground Impact to every
	/// living enemy, the shield to the weakest ally, Multishot to the nearest three enemies, and
	/// Rapid Recovery and Provocation to the caster.
	/// </summary>
	List<Unit> GetSkillTargets(Skill skill)
	{
		UnitManager unitManager = SingletonMono<UnitManager>.Instance;
		List<Unit> ret = new List<Unit>();

		if (skill.skillType == SkillType.RapidRecovery || skill.skillType == SkillType.Flare26)
			ret.Add(this);
		else if (skill.valueType == SkillValueType.Heal)
			AddAliveUnits(ret, unitManager.GetAllyList(unitAttribute));
		else if (skill.valueType == SkillValueType.Buff)
		{
			if (skill.skillType == SkillType.AttackDebuff)
				AddAliveUnits(ret, unitManager.GetEnemyList(unitAttribute));
			else if (skill.factorValueType == FactorValueType.Unbeatable)
			{
				Unit weakest = unitManager.GetMinHPMyTeam(this);
				ret.Add(weakest != null ? weakest : this);
			}
			else
				AddAliveUnits(ret, unitManager.GetAllyList(unitAttribute));
		}
		else if (skill.skillType == SkillType.GroundImpact)
			AddAliveUnits(ret, unitManager.GetEnemyList(unitAttribute));
		else if (skill.skillType == SkillType.Multishot)
		{
			for (int i = 0; i < MULTISHOT_COUNT; i++)
			{
				Unit enemy = unitManager.GetNearestInAttackRangeEnemy(this, ret);
				if (enemy == null)
					break;
				ret.Add(enemy);
			}
		}
		else
			ret.Add(target);

		return ret;
	}

	void AddAliveUnits(List<Unit> ret, List<Unit> units)
	{
		for (int i = 0; i < units.Count; i++)
		{
			if (units[i].IsAlive())
				ret.Add(units[i]);
		}
	}

	/// <summary>
	/// Hands a skill's bullet to BulletManager. Rapid Recovery heals a share of max HP, and
	/// Provocation's percentage becomes flat defence; buff and debuff effects ride on their target.
	/// </summary>
	protected void CreateBullet(Skill skill, Unit target, float value)
	{
		BulletInfo bi = skill.GetBulletInfo();
		bi.value = value;
		bi.attacker = this;
		bi.target = target;

		if (skill.skillType == SkillType.RapidRecovery)
			bi.factorValueType = FactorValueType.HP;
		else if (skill.skillType == SkillType.Flare26)
			bi.value = GetDefence(false) * value;

		if (bi.valueType == SkillValueType.Buff || bi.valueType == SkillValueType.Debuff)
			bi.parentTranform = target.transform;

		SingletonMono<BulletManager>.Instance.CreateBullet(bi);
	}

	/// <summary>
	/// Damage, heal and miss all land here. A hit can miss on evade minus the attacker's hit, is cut
	/// by defence as a*a/(a+d), doubles on a critical (critical rate minus tough, more with the
	/// critical buff), and shrinks under the damage-reduce and shield buffs. At least 1 gets through.
	/// </summary>
	public void OnBeHit(Unit attacker, long amount, bool isHeal)
	{
		if (isDie)
			return;

		if (isHeal)
		{
			curHp = curHp + amount > maxHp ? maxHp : curHp + amount;
			ShowCombatText(amount, false, CombatTextType.Heal);
			return;
		}

		float attackerHit = attacker != null ? attacker.hitRate : 0f;
		if (Random.Range(0f, 100f) < evadeRate - attackerHit)
		{
			ShowCombatText(0, false, CombatTextType.Evade);
			return;
		}

		float damage = amount;
		long def = GetDefence(true);
		if (damage > 0f && def > 0)
			damage = damage * damage / (damage + def);

		bool isCritical = attacker != null && Random.Range(0f, 100f) < attacker.criticalRate - toughRate;
		if (isCritical)
			damage *= attacker.GetCriticalDamage();

		// Holy Defense gives a percentage, the shield cuts 80%.
		damage *= Mathf.Clamp(1f - GetBuffValue(FactorValueType.DamageReduce, 0f) * 0.01f, 0f, 1f);
		if (HasBuff(FactorValueType.Unbeatable))
			damage *= UNBEATABLE_DAMAGE_RATE;
		// A PvP hit grows by its own amount every PVP_DAMAGE_GROWTH_TIME seconds of the duel, so every
		// duel ends (UnitManager holds the duel timer at 0 outside PvP).
		damage *= 1f + SingletonMono<UnitManager>.Instance.sumTimeForPvP / PVP_DAMAGE_GROWTH_TIME;

		long finalDamage = Util.ToLong(damage);
		if (finalDamage < 1)
			finalDamage = 1;

		curHp -= finalDamage;
		ShowCombatText(finalDamage, isCritical, CombatTextType.Normal);

		if (curHp <= 0)
			Die();
	}

	void ShowCombatText(long value, bool isCritical, CombatTextType ctt)
	{
		GameObject go = Util.CreateGameObject(GamePrefabType.CombatText);
		go.transform.parent = transform;
		go.GetComponent<CombatText>().ShowCombatText(value, isCritical, ctt);
	}

	float GetCriticalDamage()
	{
		// The critical buff adds its rate, e.g. 1.1 makes a critical 3.1 times.
		return CRITICAL_DAMAGE + GetBuffValue(FactorValueType.CriticalDamage, 0f);
	}

	void Die()
	{
		isDie = true;
		curHp = 0;
		sumTimeDie = 0f;
		target = null;
		StopCoStartAttack();
		buffValue.Clear();
		buffRemainTime.Clear();

		CreateBullet(SkillManager.GetSkill(SkillType.DieEffect), this, 0f);

		if (unitAttribute == UnitAttribute.Enemy && SingletonMono<GameManager>.Instance.isPvPMode == false)
			GiveKillReward();
	}

	/// <summary>
	/// A stage enemy's death counts for the daily quest and pays gold with a coin burst: 10 per
	/// stage, times the boss power, plus the gold rune bonus. It may also drop an item.
	/// </summary>
	void GiveKillReward()
	{
		UnitManager unitManager = SingletonMono<UnitManager>.Instance;
		SingletonMono<DailyQuest>.Instance.IncreaseKillCount();

		float gold = KILL_GOLD_PER_STAGE * SingletonMono<GameManager>.Instance.GetCurrentStage() * unitManager.GetBossPower();
		gold += gold * DataManager.Instance.userData.GetRuneBonus(StatType.Gold);
		DataManager.Instance.IncreaseAsset(AssetType.Gold, Util.ToLong(gold), AssetGainReason.StageClear);
		PlaceAtUnit(Util.CreateGameObject(GamePrefabType.Effect, "GetGold")).GetComponent<GetGold>().StartAni();

		if (ItemData.CanDropItem())
			PlaceAtUnit(Util.CreateGameObject(GamePrefabType.Effect, "DropItem")).GetComponent<DropItem>().killedBoss = unitManager.IsBossStage();
	}

	GameObject PlaceAtUnit(GameObject go)
	{
		go.transform.parent = SingletonMono<EffectManager>.Instance.effectContainer.transform;
		go.transform.position = GetCurPos();
		return go;
	}

	public long GetAttack(bool includeBuff)
	{
		if (includeBuff == false)
			return attack;

		// The attack buff is a rate; the weakness debuff is negative, e.g. -0.104 leaves 89.6%.
		return Util.ToLong(attack * Mathf.Clamp(1f + GetBuffValue(FactorValueType.Attack, 0f), 0f, 100f));
	}

	public long GetDefence(bool includeBuff)
	{
		if (includeBuff == false)
			return defence;

		// The defence buff is flat.
		return defence + Util.ToLong(GetBuffValue(FactorValueType.Defence, 0f));
	}

	/// <summary>
	/// A new buff of a type replaces the old one. Shield and blind come without a finish time, and
	/// their value is the duration in seconds.
	/// </summary>
	public void SetBuff(FactorValueType type, float finishTime, float value)
	{
		if (isDie)
			return;

		buffRemainTime[type] = finishTime > 0f ? finishTime : value;
		buffValue[type] = value;
	}

	bool HasBuff(FactorValueType type)
	{
		return buffValue.ContainsKey(type);
	}

	float GetBuffValue(FactorValueType type, float defaultValue)
	{
		float value;
		if (buffValue.TryGetValue(type, out value))
			return value;
		return defaultValue;
	}

	void UpdateBuff(float deltaTime)
	{
		if (buffRemainTime.Count == 0)
			return;

		List<FactorValueType> types = new List<FactorValueType>(buffRemainTime.Keys);
		for (int i = 0; i < types.Count; i++)
		{
			buffRemainTime[types[i]] -= deltaTime;
			if (buffRemainTime[types[i]] <= 0f)
			{
				buffRemainTime.Remove(types[i]);
				buffValue.Remove(types[i]);
			}
		}
	}
}
