/*
 * Mage unit whose GetID returns UnitID.Thunderer, which Unit.Init stores in unitID.
 */
using UnityEngine;

public class Thunderer : Mage
{
	protected override UnitID GetID()
	{
		return UnitID.Thunderer;
	}
}
