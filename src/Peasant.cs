/*
 * A Melee unit reporting UnitID.Peasant; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Peasant : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Peasant;
	}
}
