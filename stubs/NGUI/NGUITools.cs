// Stand-in for NGUI's NGUITools (NGUI is not here): helpers the scripts call.
public static class NGUITools
{
	// Both ends included.
	public static int RandomRange(int min, int max)
	{
		if (min >= max) return min;
		return UnityEngine.Random.Range(min, max + 1);
	}
}
