/*
 * A Mage unit reporting UnitID.Sorceress; it casts light balls, or heals as a Healer.
 */
using UnityEngine;

public class Sorceress : Mage
{
	protected override UnitID GetID()
	{
		return UnitID.Sorceress;
	}
}
