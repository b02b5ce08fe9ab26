/*
 * A Melee unit reporting UnitID.Avenger; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Avenger : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Avenger;
	}
}
