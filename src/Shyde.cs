/*
 * A Mage unit reporting UnitID.Shyde; it casts light balls, or heals as a Healer.
 */
using UnityEngine;

public class Shyde : Mage
{
	protected override UnitID GetID()
	{
		return UnitID.Shyde;
	}
}
