/*
 * A Melee unit reporting UnitID.Enforcer; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Enforcer : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Enforcer;
	}
}
