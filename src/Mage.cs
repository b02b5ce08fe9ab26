using UnityEngine;

/// <summary>
/// Casts light balls from a distance. A healer mends its weakest hurt teammate instead, when there
/// is one.
/// </summary>
public class Mage : Unit
{
	protected override void SetClassData()
	{
		attackRange = 2.5f;
		moveSpeed = 0.8f;
		attackSpeed = 2.5f;
	}

	protected override void DoAttack(Unit target)
	{
		if (unitType == UnitType.Healer)
		{
			Unit ally = SingletonMono<UnitManager>.Instance.GetMinHPMyTeam(this);
			if (ally != null && ally.GetCurHP() < ally.maxHp)
			{
				CreateBullet(SkillManager.GetSkill(SkillType.HelixHealing), ally, 0f);
				ally.OnBeHit(this, GetAttack(true), true);
				return;
			}
		}

		CreateBullet(SkillManager.GetSkill(SkillType.CFX3_LightBall_A), target, 1f);
	}
}
