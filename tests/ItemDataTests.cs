/*
 * Checks ItemData lookups. GetItem returns a separate copy of the entry that GetItemLink returns,
 * with the same id and the next item in its upgrade line. Setting the copy's count to 9 leaves the
 * linked entry at 1. GetMagicExtractedItem(n) gives n Essence1 items, and none for 0.
 */
using System.Collections.Generic;
using Xunit;

public class ItemDataTests
{
	[Fact]
	public void GetItemClonesTheCatalogueEntryAndGearUpgradesAlongItsLine()
	{
		ItemInfo link = ItemData.Instance.GetItemLink(ItemID.LightShoes1);
		ItemInfo copy = ItemData.Instance.GetItem(ItemID.LightShoes1);
		Assert.NotSame(link, copy);
		Assert.Equal(ItemID.LightShoes1, copy.itemID);
		Assert.Equal(ItemID.LightShoes2, copy.upperItemID);
		copy.count = 9;
		Assert.Equal(1, ItemData.Instance.GetItemLink(ItemID.LightShoes1).count);

		List<ItemInfo> essence = ItemData.Instance.GetMagicExtractedItem(3);
		Assert.Equal(3, essence.Count);
		Assert.All(essence, item => Assert.Equal(ItemID.Essence1, item.itemID));
		Assert.Empty(ItemData.Instance.GetMagicExtractedItem(0));
	}
}
