/*
 * A Mage unit reporting UnitID.ADEPT; it casts light balls, or heals as a Healer.
 */
using UnityEngine;

public class Adept : Mage
{
	protected override UnitID GetID()
	{
		return UnitID.ADEPT;
	}
}
