using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays the background music and the named sound effects. One instance lives across scenes;
/// a second one (from a later scene) removes itself. Effects follow DataManager.soundOn and the
/// music follows DataManager.musicOn.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager instance;

	private static readonly string[] soundNames = {
		"gamestart", "gameover", "victory", "lose", "gold", "gold2", "button",
		"birds1", "birds2", "birds3", "bell", "timer"
	};
	private const string bgmName = "bgm";

	private Dictionary<string, AudioClip> soundList = new Dictionary<string, AudioClip>();
	private AudioClip bgm;
	private AudioSource bgmSource;
	private AudioSource soundSource;
	// Counts PlayBGM/StopBGM calls, so a delayed PlayBGM gives up when a later call came first.
	private int bgmRequest;

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		bgmSource = gameObject.AddComponent<AudioSource>();
		bgmSource.loop = true;
		soundSource = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// Indexes the clips by name. The clips are blank one-second placeholders.
	/// </summary>
	public void SetSoundList()
	{
		soundList.Clear();
		for (int i = 0; i < soundNames.Length; i++)
		{
			soundList[soundNames[i]] = AudioClip.Create(soundNames[i], 44100, 1, 44100, false);
		}
		bgm = AudioClip.Create(bgmName, 44100, 2, 44100, false);
	}

	public void playSound(string name, float volume = 1f)
	{
		if (!Singleton<DataManager>.Instance.soundOn || soundSource.mute)
			return;

		AudioClip clip;
		if (!soundList.TryGetValue(name, out clip))
		{
			Debug.Log("playSound: no sound named " + name);
			return;
		}
		soundSource.PlayOneShot(clip, volume);
	}

	/// <summary>
	/// Starts the music after delay seconds at the given volume; a call while it already plays only
	/// changes the volume. Nothing plays while music is off.
	/// </summary>
	public void PlayBGM(float delay = 0f, float volume = 1f)
	{
		if (!Singleton<DataManager>.Instance.musicOn || bgm == null)
			return;

		bgmRequest++;
		if (delay > 0f)
			StartCoroutine(coPlayBGM(bgmRequest, delay, volume));
		else
			StartBGM(volume);
	}

	IEnumerator coPlayBGM(int request, float delay, float volume)
	{
		yield return new WaitForSeconds(delay);

		if (request == bgmRequest && Singleton<DataManager>.Instance.musicOn)
			StartBGM(volume);
	}

	void StartBGM(float volume)
	{
		bgmSource.volume = volume;
		if (bgmSource.isPlaying && bgmSource.clip == bgm)
			return;
		bgmSource.clip = bgm;
		bgmSource.Play();
	}

	public void StopBGM()
	{
		bgmRequest++;
		bgmSource.Stop();
	}

	/// <summary>
	/// Silences the sound effects, including any still playing.
	/// </summary>
	public void PauseSound2()
	{
		soundSource.mute = true;
		soundSource.Stop();
	}

	public void ResumeSound2()
	{
		soundSource.mute = false;
	}
}
