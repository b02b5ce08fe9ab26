/*
 * A Melee unit reporting UnitID.Elflord; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Elflord : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Elflord;
	}
}
