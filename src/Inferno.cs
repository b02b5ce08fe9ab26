/*
 * A Melee unit reporting UnitID.Inferno; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Inferno : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Inferno;
	}
}
