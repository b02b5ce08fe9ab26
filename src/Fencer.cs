/*
 * A Melee unit reporting UnitID.Fencer; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Fencer : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Fencer;
	}
}
