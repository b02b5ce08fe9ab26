/*
 * A Mage unit reporting UnitID.Druid; it casts light balls, or heals as a Healer.
 */
using UnityEngine;

public class Druid : Mage
{
	protected override UnitID GetID()
	{
		return UnitID.Druid;
	}
}
