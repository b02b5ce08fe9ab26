/*
 * A Melee unit reporting UnitID.Blademaster; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Blademaster : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Blademaster;
	}
}
