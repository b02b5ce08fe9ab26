/// <summary>
/// Kinds of item a random box gives: an epic item, a legend item or an artifact.
/// </summary>
public enum RandomBoxItemType
{
	EpicItem,
	LegendItem,
	Artifact,
}
