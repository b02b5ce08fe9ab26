/*
 * Melee unit whose GetID returns UnitID.WolfRider, which Unit.Init stores in unitID.
 */
using UnityEngine;

public class WolfRider : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.WolfRider;
	}
}
