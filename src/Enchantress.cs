/*
 * A Mage unit reporting UnitID.Enchantress; it casts light balls, or heals as a Healer.
 */
using UnityEngine;

public class Enchantress : Mage
{
	protected override UnitID GetID()
	{
		return UnitID.Enchantress;
	}
}
