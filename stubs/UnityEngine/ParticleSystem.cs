// Stand-in for UnityEngine.ParticleSystem (Unity engine is not here): no particles are drawn; a
// system plays from when it is added (play on awake) or Play is called, emits for `duration`
// game seconds, and is alive until its last particles' `lifetime` has run out.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		internal float duration = 1f, lifetime = 1f;
		[System.NonSerialized] bool playing;
		[System.NonSerialized] double startTime;

		public bool enableEmission { get; set; } = true;

		internal override void OnAdded() { Play(false); }

		public void Play(bool withChildren)
		{
			playing = true;
			startTime = Time.now;
			if (withChildren)
				foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
					if (!ReferenceEquals(ps, this)) ps.Play(false);
		}

		public bool IsAlive(bool withChildren)
		{
			if (playing && Time.now - startTime < duration + lifetime) return true;
			if (withChildren)
				foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
					if (!ReferenceEquals(ps, this) && ps.IsAlive(false)) return true;
			return false;
		}
	}
}
