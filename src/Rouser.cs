/*
 * A Melee unit reporting UnitID.Rouser; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Rouser : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Rouser;
	}
}
