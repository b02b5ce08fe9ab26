/*
 * A Mage unit reporting UnitID.Shaman; it casts light balls, or heals as a Healer.
 */
using UnityEngine;

public class Shaman : Mage
{
	protected override UnitID GetID()
	{
		return UnitID.Shaman;
	}
}
