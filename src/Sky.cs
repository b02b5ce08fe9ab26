/*
 * A Melee unit reporting UnitID.Sky; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Sky : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Sky;
	}
}
