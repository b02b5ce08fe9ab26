/*
 * A Range unit reporting UnitID.Bowman; it shoots Trail1 arrows from three units away.
 */
using UnityEngine;

public class Bowman : Range
{
	protected override UnitID GetID()
	{
		return UnitID.Bowman;
	}
}
