/*
 * A Mage unit reporting UnitID.Archmagef; it casts light balls, or heals as a Healer.
 */
using UnityEngine;

public class Archmagef : Mage
{
	protected override UnitID GetID()
	{
		return UnitID.Archmagef;
	}
}
