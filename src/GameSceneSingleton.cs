/*
 * Keeps one scene-surviving component, created on first access, that holds the game status flag
 * and forwards rewarded-video readiness checks and playback to RewardedVideo.
 */
using System;
using UnityEngine;

/// <summary>
/// シーンをまたいで残るゲーム状態と、動画広告（リワード）の窓口
/// </summary>
public class GameSceneSingleton : MonoBehaviour
{
	static GameSceneSingleton instance;

	public static GameSceneSingleton Instance
	{
		get {
			// Unity's boolean test also treats a destroyed component as missing, so in that case a
			// fresh object is created again.
			if (!instance) {
				instance = new GameObject("GameSceneSingleton").AddComponent<GameSceneSingleton>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	// 0 通常 / 1 初回起動
	public int gameStatus;

	public void setGameStatus(int status)
	{
		gameStatus = status;
	}

	/// <summary>
	/// リワード動画の準備ができているか
	/// </summary>
	public bool madiationIsLoaded()
	{
		return RewardedVideo.IsReady();
	}

	/// <summary>
	/// リワード動画を再生し、最後まで見たかを onFinished に渡す
	/// </summary>
	public void madiationShow(Action<bool> onFinished)
	{
		RewardedVideo.Show(onFinished);
	}
}
