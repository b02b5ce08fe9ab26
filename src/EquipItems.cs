/*
 * Rolls and equips items once at startup: each ID is looked up in InvDatabase, given a random
 * quality and level, and equipped on an InvEquipment that is added if absent; the script then
 * removes itself.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			var equipment = GetComponent<InvEquipment>();
			if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();
			int maxQ = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				var id = itemIDs[i];
				var ba = InvDatabase.FindByID(id);

				if (ba != null)
				{
					var item = new InvGameItem(id, ba);
					// Integer Random.Range excludes the max, giving quality 0 to 11.
					item.quality = (InvGameItem.Quality)Random.Range(0, maxQ);
                    item.itemLevel = NGUITools.RandomRange(ba.minItemLevel, ba.maxItemLevel);
					equipment.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		Destroy(this);
	}
}
