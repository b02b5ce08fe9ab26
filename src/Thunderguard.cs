/*
 * Melee unit whose GetID returns UnitID.Thunderguard, which Unit.Init stores in unitID.
 */
using UnityEngine;

public class Thunderguard : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Thunderguard;
	}
}
