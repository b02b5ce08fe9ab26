/*
 * Melee unit whose GetID returns UnitID.Spearmanx, which Unit.Init stores in unitID.
 */
using UnityEngine;

public class Spearmanx : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Spearmanx;
	}
}
