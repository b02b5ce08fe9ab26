/*
 * A Mage unit reporting UnitID.Necromancer; it casts light balls, or heals as a Healer.
 */
using UnityEngine;

public class Necromancer : Mage
{
	protected override UnitID GetID()
	{
		return UnitID.Necromancer;
	}
}
