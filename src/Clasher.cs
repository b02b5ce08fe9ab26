/*
 * A Melee unit reporting UnitID.CLASHER; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Clasher : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.CLASHER;
	}
}
