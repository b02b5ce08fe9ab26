/*
 * A Melee unit reporting UnitID.Captain; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Captain : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Captain;
	}
}
