/*
 * A Melee unit reporting UnitID.Flare; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Flare : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Flare;
	}
}
