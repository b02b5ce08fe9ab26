// Stand-in for UnityEngine's AudioSource and AudioClip (Unity engine is not here): no sound is
// made; an AudioSource keeps what it was given to play, so the game's sound calls can be checked.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public int samples { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		// A blank clip (all samples silent).
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samples = lengthSamples;
			clip.frequency = frequency;
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		float playStartTime;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }

		// Names of the clips played through this source, oldest first (Play and PlayOneShot).
		public readonly List<string> playedClips = new List<string>();

		// A looping clip plays until stopped; another ends after its length in game time.
		public bool isPlaying
		{
			get
			{
				if (!playing || clip == null) return false;
				return loop || Time.time - playStartTime < clip.length;
			}
		}

		public void Play()
		{
			if (clip == null) return;
			playing = true;
			playStartTime = Time.time;
			playedClips.Add(clip.name);
		}

		public void Stop() { playing = false; }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			playedClips.Add(clip.name);
		}
	}
}
