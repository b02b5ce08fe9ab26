/*
 * Mage unit whose GetID returns UnitID.Sylph, which Unit.Init stores in unitID.
 */
using UnityEngine;

public class Sylph : Mage
{
	protected override UnitID GetID()
	{
		return UnitID.Sylph;
	}
}
