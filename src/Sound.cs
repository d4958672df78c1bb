/*
 * Effects and music use two separate AudioSources on the shared object, so a one-shot effect never
 * replaces the music clip; every play path runs Prepare first so both sources exist.
 */
using UnityEngine;

/// <summary>
/// 効果音・BGMの再生
/// シーンをまたいで残るオブジェクト "Sound" のAudioSourceで鳴らす（消えていたら作り直す）。
/// PlayerPrefs "SeMute" / "BgmMute" が 1 のときは鳴らさない。
/// </summary>
public static class Sound
{
	static GameObject soundObj;
	static AudioSource seSource;
	static AudioSource bgmSource;

	/// <summary>
	/// 効果音を鳴らす（チャンネルは共用）
	/// </summary>
	public static void PlaySe(string name, int channel, float volume)
	{
		if (PlayerPrefs.GetInt("SeMute", 0) == 1) {
			return;
		}
		Prepare();
		seSource.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + name), volume);
	}

	/// <summary>
	/// BGMを鳴らす（同じ曲が既に鳴っていれば、そのまま）
	/// </summary>
	public static void PlayBgm(string name, bool loop)
	{
		if (PlayerPrefs.GetInt("BgmMute", 0) == 1) {
			return;
		}
		Prepare();
		// A track with the same name that is still playing is left running; a stopped track is
		// reloaded and restarted. Muting blocks only new plays, not music already playing.
		if (bgmSource.isPlaying && bgmSource.clip.name == name) {
			return;
		}
		bgmSource.clip = Resources.Load<AudioClip>("Sounds/" + name);
		bgmSource.loop = loop;
		bgmSource.Play();
	}

	/// <summary>
	/// BGMを止める
	/// </summary>
	public static void StopBgm()
	{
		// bgmSource stays null until the first play, and this test skips Stop in that case.
		if (bgmSource) {
			bgmSource.Stop();
		}
	}

	static void Prepare()
	{
		if (soundObj) {
			return;
		}
		soundObj = new GameObject("Sound");
		Object.DontDestroyOnLoad(soundObj);
		seSource = soundObj.AddComponent<AudioSource>();
		bgmSource = soundObj.AddComponent<AudioSource>();
	}
}
