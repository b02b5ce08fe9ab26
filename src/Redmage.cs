/*
 * A Mage unit reporting UnitID.Redmage; it casts light balls, or heals as a Healer.
 */
using UnityEngine;

public class Redmage : Mage
{
	protected override UnitID GetID()
	{
		return UnitID.Redmage;
	}
}
