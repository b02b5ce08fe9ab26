/*
 * Builds skill settings and chooses which skill types a unit gets. GetSkill creates a new Skill on
 * each call and fills in fields for the requested SkillType through one long if/else chain. Any
 * field a branch does not set keeps the Skill type's default. GetSkillList builds an ordered list
 * of SkillType values from the unit's class and type, so a caller can pass each entry to GetSkill.
 * When asked to, it trims that list by the current stage read from GameManager. Both methods are
 * static and keep no state between calls.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The class passes itself as the generic argument of SingletonMono, but GetSkill and GetSkillList
/// are static, so callers use them without an instance.
/// </summary>
public class SkillManager : SingletonMono<SkillManager> {
    /// <summary>
    /// Start and Update are empty, so the component does no per-frame work.
    /// </summary>
    void Start() {
    }
    void Update() {
    }

    /// <summary>
    /// Each call returns a newly built Skill, so a caller that changes the result does not affect
    /// what other calls return. Every branch sets skillType itself. A SkillType with no branch gets
    /// a Skill whose skillType and all other fields stay at their defaults, so callers cannot
    /// assume skillType matches the argument.
    /// </summary>
    public static Skill GetSkill(SkillType skillType) {
        var skill = new Skill();

        // The three fire melee entries differ only in finishTime and initAngleY. FireBreath runs 2
        // seconds with a 90 degree starting angle, while Fire30 and Fire31 run 0.7 seconds at 45
        // degrees. All three require moving before use, with a 1.5 second stayDelayForUseSkill.
        if(skillType == SkillType.FireBreath) {
            skill.skillType = skillType;

            skill.bulletType = BulletType.Direct;
            skill.canRotate = true;
            skill.coolTime = 15f;
            skill.finishTime = 2f;
            skill.affectRange = 0.5f;
            skill.realTimeRotate = true;
            skill.destroyWhenTargetDead = true;
            skill.initAngleY = 90f;
            skill.needMoveToUseSkill = true;
            skill.stayDelayForUseSkill = 1.5f;
        } else if(skillType == SkillType.Fire30) {
            skill.skillType = skillType;

            skill.bulletType = BulletType.Direct;
            skill.canRotate = true;
            skill.coolTime = 15f;
            skill.finishTime = 0.7f;
            skill.affectRange = 0.5f;
            skill.realTimeRotate = true;
            skill.destroyWhenTargetDead = true;
            skill.initAngleY = 45f;
            skill.needMoveToUseSkill = true;
            skill.stayDelayForUseSkill = 1.5f;
        } else if(skillType == SkillType.Fire31) {
            skill.skillType = skillType;

            skill.bulletType = BulletType.Direct;
            skill.canRotate = true;
            skill.coolTime = 15f;
            skill.finishTime = 0.7f;
            skill.affectRange = 0.5f;
            skill.realTimeRotate = true;
            skill.destroyWhenTargetDead = true;
            skill.initAngleY = 45f;
            skill.needMoveToUseSkill = true;
            skill.stayDelayForUseSkill = 1.5f;
        } else if (skillType == SkillType.HolyDefenseBase) {
            skill.skillType = skillType;

            skill.bulletType = BulletType.Direct;
            skill.initScale = new Vector3(0.66f, 1f, 1f);
            skill.destroyWhenTargetDead = true;
            skill.finishTime = 10f;
            skill.coolTime = 60f;

            skill.valueType = SkillValueType.Buff;
            skill.factorValueType = FactorValueType.DamageReduce;
        } else if (skillType == SkillType.ShieldSphere) {
            skill.skillType = skillType;

            skill.bulletType = BulletType.Direct;
            skill.destroyWhenTargetDead = true;
            skill.initScale = new Vector3(1.2f, 1f, 1.3f);
            skill.coolTime = 40f;

            skill.valueType = SkillValueType.Buff;
            skill.factorValueType = FactorValueType.Unbeatable;
        } else if (skillType == SkillType.GroundImpact) {
            skill.skillType = skillType;

            skill.bulletType = BulletType.Direct;
            skill.initScale = new Vector3(1.2f, 1f, 1.3f);
            skill.coolTime = 30f;
            skill.finishTime = 0.2f;
            skill.attackMotion = "SE";
        } else if (skillType == SkillType.BlackHole) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.coolTime = 15f;
            skill.finishTime = 2f;
        } else if (skillType == SkillType.DeathExplosion) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.coolTime = 35f;
            skill.finishTime = 0.2f;
            skill.affectRange = 1f;
        } else if (skillType == SkillType.Blind) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.coolTime = 30f;
            skill.initPos = new Vector3(0f, 0.52f, 0f);
            skill.initScale = new Vector3(1f, 1f, 1f);

            skill.valueType = SkillValueType.Debuff;
            skill.factorValueType = FactorValueType.Abnormal;
        } else if (skillType == SkillType.Virtical17) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.initPos = new Vector3(0f, -0.33f, 0f);
            skill.finishTime = 0.5f;
            skill.affectRange = 1f;
            skill.coolTime = 20f;
        } else if (skillType == SkillType.HeailngRitual) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.initPos = new Vector3(0f, -0.73f, 0f);
            skill.initRotate = new Vector3(45f, -1.92f, 1f);
            skill.finishTime = 0.5f;
            skill.coolTime = 20f;
            skill.valueType = SkillValueType.Heal;
            skill.factorValueType = FactorValueType.Attack;
        } else if (skillType == SkillType.FireRain) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 1.5f;
            skill.affectRange = 1f;
            skill.coolTime = 20f;
            skill.initPos = new Vector3(-0.27f, 9.36f, 0f);
            skill.initRotate = new Vector3(62.7f, 2.2f, 15.9f); 
        } else if (skillType == SkillType.Multishot) {
            skill.skillType = skillType;
            skill.coolTime = 20f;
        } else if (skillType == SkillType.LightningBolt) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.initPos = new Vector3(0f, 1.54f, 0f);
            skill.finishTime = 0.5f;
            skill.affectRange = 1f;
            skill.coolTime = 25f;
        } else if (skillType == SkillType.HelixHealing) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.initPos = new Vector3(0f, -1.52f, 0f);
            skill.finishTime = 0.5f;
            skill.coolTime = 8f;
        } else if (skillType == SkillType.RapidRecovery) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.coolTime = 13f;
            skill.attackMotion = "SE2";
        } else if (skillType == SkillType.BloodEffect1Flash) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 0.02f;
            skill.coolTime = 10f;

            skill.needMoveToUseSkill = true;
            skill.stayDelayForUseSkill = 0.8f;
        } else if (skillType == SkillType.CFX3_LightBall_A) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.FlyToGoal;
            skill.finishTime = 0.5f;
            skill.coolTime = 10f;
        } else if (skillType == SkillType.CFX3_IceBall_A) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.FlyToGoal;
            skill.affectRange = 1f;
            skill.finishTime = 0.5f;
            skill.coolTime = 10f;
        } else if (skillType == SkillType.ArcaneFlash || skillType == SkillType.ArcaneFlash2) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.FlyToGoal;
            skill.finishTime = 0.5f;
            skill.coolTime = 12f;
        } else if (skillType == SkillType.Trail1) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.FlyToGoal;
            skill.coolTime = 3f;
        } else if (skillType == SkillType.HitEffect4Flash) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.needMoveToUseSkill = true;
            skill.attackMotion = "SE2";
            skill.stayDelayForUseSkill = 0.5f;
            skill.coolTime = 7f;
            // This is the only entry that assigns value. Every other Skill keeps the default.
            skill.value = -1;
        } else if (skillType == SkillType.LightningExplosion) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.needMoveToUseSkill = true;
            skill.attackMotion = "SE2";
            skill.stayDelayForUseSkill = 0.5f;
            skill.coolTime = 7f;
        } else if (skillType == SkillType.VisionBuff) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 8f;
            skill.coolTime = 40f;
            skill.valueType = SkillValueType.Buff;
            skill.factorValueType = FactorValueType.CriticalDamage;
        } else if (skillType == SkillType.AttackSpeedBuff) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 8f;
            skill.coolTime = 40f;
            skill.valueType = SkillValueType.Buff;
            skill.factorValueType = FactorValueType.AttackSpeed;
        } else if (skillType == SkillType.RegenBuff) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 15f;
            skill.coolTime = 50f;
            skill.valueType = SkillValueType.Buff;
            skill.factorValueType = FactorValueType.Regen;
        } else if (skillType == SkillType.AttackDebuff) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 10f;
            skill.coolTime = 50f;
            skill.valueType = SkillValueType.Buff;
            skill.factorValueType = FactorValueType.Attack;
        } else if (skillType == SkillType.DefenceBuff) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 15f;
            skill.coolTime = 50f;
            skill.valueType = SkillValueType.Buff;
            skill.factorValueType = FactorValueType.Defence;
        } else if (skillType == SkillType.FireExplosion) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 3f;
            skill.coolTime = 7f;
        } else if (skillType == SkillType.ArcaneFlashExplosion) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 3f;
        } else if (skillType == SkillType.IceExplosion) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 3f;
        } else if (skillType == SkillType.GreenFireExplosion) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 3f;
        } else if (skillType == SkillType.RainbowExplosion) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 3f;
        } else if (skillType == SkillType.FireballExplosion) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 3f;
        } else if (skillType == SkillType.LightningFlashExplosion) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 3f;
        } else if (skillType == SkillType.LightningFlash) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.FlyToGoal;
            skill.affectRange = 1f;
            skill.coolTime = 35f;
        } else if (skillType == SkillType.BigFireBall) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.FlyToGoal;
            skill.affectRange = 1f;
            skill.coolTime = 23f;
        } else if (skillType == SkillType.BigFireBallExplosion) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 3f;
        } else if (skillType == SkillType.ExplosionArrow) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.FlyToGoal;
            skill.coolTime = 7f;
        } else if (skillType == SkillType.DieEffect || skillType == SkillType.DieEffect2) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 1f;
        } else if (skillType == SkillType.HolyFlash) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 3f;
            skill.coolTime = 7f;
        } else if (skillType == SkillType.Flare26) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 10f;
            skill.coolTime = 45f;

            skill.valueType = SkillValueType.Buff;
            skill.factorValueType = FactorValueType.Defence;

            skill.attackMotion = "SE";
        }

        // If no branch matched, the Skill is returned with only its default field values.
        return skill;
    }

    /// <summary>
    /// Returns a new list on each call. Its contents depend only on unitClass and unitType, except
    /// that DrakeMeleeDealer draws one random fire skill. Melee monsters and Mage types without a
    /// branch below get an empty list. The order of the Add calls matters, because the stage
    /// trimming at the end keeps entries from the front.
    /// </summary>
    public static List<SkillType> GetSkillList(UnitClass unitClass, UnitType unitType, bool applyStageLevel = false) {
        var skillList = new List<SkillType>();

        if(unitClass == UnitClass.Melee) {
            if(unitType == UnitType.Monster) {
                // nothing to do
            } else {
                if(unitType == UnitType.DrakeMeleeDealer) {
                    // The integer overload of Random.Range excludes its upper bound, so this
                    // yields 0, 1 or 2, each with a one in three chance. Because the fire skill is
                    // added first, it is always the entry that survives the heaviest stage
                    // trimming.
                    var randomSkill = UnityEngine.Random.Range(0, 3);
                    if(randomSkill == 0) skillList.Add(SkillType.Fire30);
                    else if(randomSkill == 1) skillList.Add(SkillType.Fire31);
                    else skillList.Add(SkillType.FireBreath);
                }

                // Every non-monster melee unit gets these three, including DrakeMeleeDealer. They
                // are followed by either the Tanker pair or GroundImpact. A DrakeMeleeDealer
                // therefore ends with five entries: a fire skill, these three, and GroundImpact.
                skillList.Add(SkillType.LightningExplosion);
                skillList.Add(SkillType.BloodEffect1Flash);
                skillList.Add(SkillType.HitEffect4Flash);

                if(unitType == UnitType.Tanker) {
                    skillList.Add(SkillType.Flare26);
                    skillList.Add(SkillType.RapidRecovery);
                } else {
                    skillList.Add(SkillType.GroundImpact);
                }
            }
        } else if(unitClass == UnitClass.Mage) {
            if(unitType == UnitType.DarkMageDealer) {
                skillList.Add(SkillType.BlackHole);
                skillList.Add(SkillType.DeathExplosion);
                skillList.Add(SkillType.BigFireBall);
                skillList.Add(SkillType.Blind);
                skillList.Add(SkillType.AttackDebuff);
            } else if(unitType == UnitType.Buffer) {
                skillList.Add(SkillType.RegenBuff);
                skillList.Add(SkillType.AttackSpeedBuff);
                skillList.Add(SkillType.LightningBolt);
                skillList.Add(SkillType.DefenceBuff);
                skillList.Add(SkillType.BigFireBall);
            } else if(unitType == UnitType.MageDealer) {
                skillList.Add(SkillType.LightningBolt);
                skillList.Add(SkillType.Virtical17);
                skillList.Add(SkillType.LightningFlash);
                skillList.Add(SkillType.BigFireBall);
            } else if(unitType == UnitType.Healer) {
                skillList.Add(SkillType.ArcaneFlash);
                skillList.Add(SkillType.HeailngRitual);
                skillList.Add(SkillType.HolyDefenseBase);
                skillList.Add(SkillType.ShieldSphere);
            }
        } else if(unitClass == UnitClass.Range) {
            // Range units all get the same four skills, because unitType is not checked in this
            // branch.
            skillList.Add(SkillType.Multishot);
            skillList.Add(SkillType.FireExplosion);
            skillList.Add(SkillType.FireRain);
            skillList.Add(SkillType.VisionBuff);
        }

        // 맵스킬이 스테이지에 따라서 목록을 가져오기 위해 스테이지에 따라서 추린다.
        if(applyStageLevel && SingletonMono<GameManager>.Instance.stage < 100) {
            // Keeps the first ceil(stage / 20) entries, clamped between 1 and the list length. For
            // example, stage 20 gives ceil(1.0) = 1 entry, stage 21 gives ceil(1.05) = 2, and
            // stage 45 gives ceil(2.25) = 3. Stage 0 or below is clamped up to 1. At stage 99,
            // ceil(4.95) = 5 covers every list built above. From stage 100 on, the condition is
            // false and the full list is returned.
            var count = Mathf.Clamp(Mathf.CeilToInt(SingletonMono<GameManager>.Instance.stage / 20f), 1, skillList.Count);
            skillList = skillList.GetRange(0, count);
        }

        return skillList;
    }
}
