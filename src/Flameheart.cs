/*
 * A Melee unit reporting UnitID.Flameheart; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Flameheart : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Flameheart;
	}
}
