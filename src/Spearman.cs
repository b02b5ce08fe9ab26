/*
 * Melee unit whose GetID returns UnitID.Spearman, which Unit.Init stores in unitID.
 */
using UnityEngine;

public class Spearman : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Spearman;
	}
}
