/*
 * Mage unit whose GetID returns UnitID.Whitecleric, which Unit.Init stores in unitID.
 */
using UnityEngine;

public class Whitecleric : Mage
{
	protected override UnitID GetID()
	{
		return UnitID.Whitecleric;
	}
}
