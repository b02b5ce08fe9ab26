/*
 * A Range unit reporting UnitID.Marksman; it shoots Trail1 arrows from three units away.
 */
using UnityEngine;

public class Marksman : Range
{
	protected override UnitID GetID()
	{
		return UnitID.Marksman;
	}
}
