using UnityEngine;

/// <summary>
/// Everything a skill bullet needs. Skill.GetBulletInfo fills the skill part; the casting unit sets
/// attacker, target and optionally parentTranform. value is a multiplier until BulletManager
/// resolves it into an amount.
/// </summary>
public class BulletInfo
{
	public GamePrefabType gpt;
	public string ani;
	public bool canRotate;
	public float initAngle;
	public BulletType bt;
	public float finishTime;
	public SkillType skillType;
	public float affectRange;
	public Vector3 initPos;
	public Vector3 initRotate;
	public Vector3 initScale;
	public float value;
	public int inRangeTargetValue;
	public bool realTimeRotate;
	public bool destroyWhenTargetDead;
	public float startDelayTime;
	public float sumTimeForStartDelay;
	public float initAngleY;
	public SkillValueType valueType;
	public FactorValueType factorValueType;

	public Unit attacker;
	public Unit target;
	public Transform parentTranform;
}
