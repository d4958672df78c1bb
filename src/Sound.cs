using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 効果音・BGMの再生
/// シーンをまたいで残るオブジェクト "Sound" のAudioSourceで鳴らす（消えていたら作り直す）。
/// PlayerPrefs "SeMute" / "BgmMute" が 1 のときは鳴らさない。
/// </summary>
public static class Sound
{
	static GameObject soundObj;
	static AudioSource bgmSource;
	// チャンネル毎のSE用AudioSource（-1は共用チャンネル）
	static Dictionary<int, AudioSource> seSources = new Dictionary<int, AudioSource>();

	/// <summary>
	/// 効果音を鳴らす
	/// </summary>
	public static void PlaySe(string name, int channel, float volume)
	{
		if (PlayerPrefs.GetInt("SeMute", 0) == 1) {
			return;
		}
		AudioClip clip = LoadClip(name);
		if (!clip) {
			return;
		}
		SeSource(channel).PlayOneShot(clip, volume);
	}

	/// <summary>
	/// BGMを鳴らす（同じ曲が既に鳴っていれば、そのまま）
	/// </summary>
	public static void PlayBgm(string name, bool loop)
	{
		if (PlayerPrefs.GetInt("BgmMute", 0) == 1) {
			return;
		}
		AudioClip clip = LoadClip(name);
		if (!clip) {
			return;
		}
		AudioSource source = BgmSource();
		if (source.isPlaying && source.clip && source.clip.name == clip.name && source.loop == loop) {
			return;
		}
		if (source.isPlaying) {
			source.Stop();
		}
		source.clip = clip;
		source.loop = loop;
		source.Play();
	}

	/// <summary>
	/// BGMを止める
	/// </summary>
	public static void StopBgm()
	{
		if (!soundObj || !bgmSource) {
			return;
		}
		bgmSource.Stop();
	}

	static AudioClip LoadClip(string name)
	{
		return Resources.Load<AudioClip>("Sounds/" + name);
	}

	static void Prepare()
	{
		if (soundObj) {
			return;
		}
		soundObj = new GameObject("Sound");
		Object.DontDestroyOnLoad(soundObj);
		bgmSource = soundObj.AddComponent<AudioSource>();
		seSources.Clear();
	}

	static AudioSource BgmSource()
	{
		Prepare();
		if (!bgmSource) {
			bgmSource = soundObj.AddComponent<AudioSource>();
		}
		return bgmSource;
	}

	static AudioSource SeSource(int channel)
	{
		Prepare();
		if (channel < 0) {
			channel = -1;
		}
		AudioSource source;
		if (!seSources.TryGetValue(channel, out source) || !source) {
			source = soundObj.AddComponent<AudioSource>();
			seSources[channel] = source;
		}
		return source;
	}
}
