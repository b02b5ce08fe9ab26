/*
 * A Range unit reporting UnitID.Elfranger; it shoots Trail1 arrows from three units away.
 */
using UnityEngine;

public class Elfranger : Range
{
	protected override UnitID GetID()
	{
		return UnitID.Elfranger;
	}
}
