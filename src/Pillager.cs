/*
 * A Melee unit reporting UnitID.Pillager; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Pillager : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Pillager;
	}
}
