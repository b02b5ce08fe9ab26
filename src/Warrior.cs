/*
 * Melee unit whose GetID returns UnitID.Warrior, which Unit.Init stores in unitID.
 */
using UnityEngine;

public class Warrior : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Warrior;
	}
}
