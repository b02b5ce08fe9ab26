// Stand-in for UnityEngine.AnimationCurve (Unity engine is not here): linear between its keys,
// flat before the first and after the last.
namespace UnityEngine
{
	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				if (time > keys[i].time) continue;
				Keyframe a = keys[i - 1], b = keys[i];
				return b.time == a.time ? b.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
			}
			return keys[keys.Length - 1].value;
		}
	}
}
