/*
 * A Melee unit reporting UnitID.Champion; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Champion : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Champion;
	}
}
