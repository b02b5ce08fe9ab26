/*
 * A Range unit reporting UnitID.Ranger; it shoots Trail1 arrows from three units away.
 */
using UnityEngine;

public class Ranger : Range
{
	protected override UnitID GetID()
	{
		return UnitID.Ranger;
	}
}
