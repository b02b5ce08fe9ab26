using UnityEngine;

/// <summary>
/// Fights at contact: walks up to the target and strikes it directly.
/// </summary>
public class Melee : Unit
{
	protected override void SetClassData()
	{
		attackRange = 0.4f;
		moveSpeed = 1f;
		attackSpeed = 1.5f;
	}

	protected override void DoAttack(Unit target)
	{
		target.OnBeHit(this, GetAttack(true), false);
	}
}
