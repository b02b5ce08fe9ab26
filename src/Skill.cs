/*
 * Plain data for one unit skill: animation names, cooldown, targeting and damage settings, plus a
 * nested finish effect. UseSkill hands the actual use to DataManager. GetBulletInfo copies the
 * firing settings into a new BulletInfo for the projectile or effect.
 */
using UnityEngine;

public class Skill {
	public SkillType skillType;
	public string aniName;
	public bool hasAttackS = false;
	public bool canRotate;
	public BulletType bulletType;
	/// <summary>
	/// Cooldown time gathered so far; UseSkill resets it to 0 for non-ally units outside PvP.
	/// </summary>
	public float sumCoolTime = 0;
	public float startDelayTime = 0;
	public int value = 0;

	public bool hasAttackSE = true;
	public bool readyToUse;
	public string attackMotion = "SE1";
	public float coolTime = 25f;
	public string readyTime;
	public float finishTime;
	public float affectRange = 0;
	public float initAngle = -90;
	public float initAngleY;
	public int targetDamage = 0;
	public int inRangeTargetDamage = 0;
	public Vector3 initPos = Vector3.zero;
	public Vector3 initRotate = Vector3.zero;
	public Vector3 initScale = Vector3.zero;
	public bool realTimeRotate;
	public bool destroyWhenTargetDead;
	public bool needMoveToUseSkill;
	public float stayDelayForUseSkill;
	public FactorValueType factorValueType = FactorValueType.Attack;
	public SkillValueType valueType;
	public Skill finishEffect;
	public string finishAniName;
	public bool hasFinishAni = false;

	public Skill() {
	}

	/// <summary>
	/// In PvP the isAlly flag is passed on. Outside PvP, the ally team uses the skill, while other teams
	/// only reset this skill's readiness and cooldown.
	/// </summary>
	public void UseSkill(Unit unit, Skill skill, bool isAlly = true)
	{
		if (SingletonMono<GameManager>.Instance.isPvPMode) {
			// DataManager receives the skill argument; only the non-ally branch below changes this
			// instance.
			DataManager.Instance.UseSkill (unit, skill, isAlly);
		} else if (unit.unitTeam == UnitTeam.Ally) {
			DataManager.Instance.UseSkill (unit, skill);
		} else {
			readyToUse = false;
			this.sumCoolTime = 0;
		}
	}

	public BulletInfo GetBulletInfo()
	{
		// targetDamage and inRangeTargetDamage become value and inRangeTargetValue, and gpt is
		// always Effect; coolTime, the motion names and finishEffect are not copied.
		return new BulletInfo () {
			gpt = GamePrefabType.Effect,
			ani = aniName,
			canRotate = canRotate,
			initAngle = initAngle,
			bt = bulletType,
			finishTime = finishTime,
			skillType = skillType,
			affectRange = affectRange,
			initPos = initPos,
			initRotate= initRotate,
			value = targetDamage,
			inRangeTargetValue = inRangeTargetDamage,
			realTimeRotate = realTimeRotate,
			destroyWhenTargetDead = destroyWhenTargetDead,
			startDelayTime = startDelayTime,
			initAngleY = initAngleY,
			initScale = initScale,
			valueType = valueType,
			factorValueType = factorValueType
		};
	}
}
