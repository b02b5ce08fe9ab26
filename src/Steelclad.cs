/*
 * Melee unit whose GetID returns UnitID.Steelclad, which Unit.Init stores in unitID.
 */
using UnityEngine;

public class Steelclad : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Steelclad;
	}
}
