/*
 * A Range unit reporting UnitID.ARCHER; it shoots Trail1 arrows from three units away.
 */
using UnityEngine;

public class Archer : Range
{
	protected override UnitID GetID()
	{
		return UnitID.ARCHER;
	}
}
