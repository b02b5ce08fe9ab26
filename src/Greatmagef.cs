/*
 * A Mage unit reporting UnitID.Greatmagef; it casts light balls, or heals as a Healer.
 */
using UnityEngine;

public class Greatmagef : Mage
{
	protected override UnitID GetID()
	{
		return UnitID.Greatmagef;
	}
}
