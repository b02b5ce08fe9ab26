using UnityEngine;

/// <summary>
/// Shoots arrows from a distance. Heroes get their attack interval from Haste.
/// </summary>
public class Range : Unit
{
	protected override void SetClassData()
	{
		attackRange = 3f;
		moveSpeed = 0.8f;
		attackSpeed = 3f;
	}

	protected override void DoAttack(Unit target)
	{
		CreateBullet(SkillManager.GetSkill(SkillType.Trail1), target, 1f);
	}
}
