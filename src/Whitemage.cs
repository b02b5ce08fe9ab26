/*
 * Mage unit whose GetID returns UnitID.Whitemage, which Unit.Init stores in unitID.
 */
using UnityEngine;

public class Whitemage : Mage
{
	protected override UnitID GetID()
	{
		return UnitID.Whitemage;
	}
}
