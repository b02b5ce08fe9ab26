/// <summary>
/// One stat change: stat, increase type, integer value and a factor defaulting to 1.
/// </summary>
public class StatAddInfo
{
    public StatType     statType;
    public IncreaseType increaseType;
    public int          statValue;
    public float        statFactor = 1.0f;
}
