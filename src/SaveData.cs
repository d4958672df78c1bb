/*
 * Holds one save record of daily mission counters and copies of player preference values, shared
 * as a single instance and serialized whole to a JSON file in the persistent data folder. Instance
 * builds the record lazily and fills it from that file. Save writes every public field back, while
 * Reload and Delete overwrite the fields in place, so code holding the instance sees the new
 * values. Nothing reaches the file until Save is called.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// セーブデータ（クラウド保存用のPlayerPrefsの写しと、デイリーミッションの記録）
/// persistentDataPath/savedata.json にJSONで保存する。
/// </summary>
[Serializable]
public class SaveData
{
	const string FILE_NAME = "savedata.json";

	static SaveData instance;
	// 読み込んだ時の persistentDataPath（変わったら読み直す）
	static string loadedPath;

	public static SaveData Instance
	{
		get {
			string path = Application.persistentDataPath;
			// Checking the path as well as null means a new persistent data folder gives a fresh
			// record read from that folder, not the one loaded from the old folder.
			if (instance == null || loadedPath != path) {
				instance = new SaveData();
				loadedPath = path;
				instance.Reload();
			}
			return instance;
		}
	}

	// ============================================
	// デイリー
	// ============================================
	public int jsonUtility_DAILY_TAP_COUNT;
	public int jsonUtility_DAILY_SKILL_USE_COUNT;
	// プレイ秒数（数字の文字列）
	public string jsonUtility_DAILY_PLAY_TIME = "0";
	public int jsonUtility_DAILY_LOGIN_BONUS;
	// 0 未達成 / 1 達成 / 2 報酬受取済み
	public int[] jsonUtility_DAILY_MISSION_STATUS = new int[5];

	// ============================================
	// PlayerPrefs の写し
	// ============================================
	public string jsonUtility_PREF_NAME_HEART_POINT = "0";
	public string jsonUtility_PREF_NAME_DIA_POINT = "0";
	public int jsonUtility_PREF_NAME_GROWTH_POINT;
	public int jsonUtility_PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD;
	public string jsonUtility_PREF_NAME_PLAY_START_TIME = "0";
	public string jsonUtility_PREF_NAME_PROGRESS_TIME = "0";
	public string jsonUtility_PREF_NAME_GROWTH_POINT_TIME = "0";
	/// <summary>
	/// Array lengths come only from these initializers; a loaded file replaces each array with the
	/// stored one, whatever its length.
	/// </summary>
	public int[] jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type1 = new int[1];
	public int[] jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type2 = new int[15];
	public int[] jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type3 = new int[12];
	public int[] jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type4 = new int[12];
	public float[] jsonUtility_PREF_NAME_SKILL_EACH_CHARGE_PROGRESS = new float[3];
	public float jsonUtility_PREF_NAME_SKILL_CHARGE_PROGRESS;
	public int jsonUtility_PREF_NAME_TUTORIAL_PAGE_NUM;
	public int jsonUtility_PREF_NAME_PLAY_COUNT;

	static string FilePath()
	{
		return Path.Combine(Application.persistentDataPath, FILE_NAME);
	}

	/// <summary>
	/// ファイルに保存
	/// </summary>
	public void Save()
	{
		File.WriteAllText(FilePath(), JsonUtility.ToJson(this));
	}

	/// <summary>
	/// ファイルから読み直す（無い場合は初期値）
	/// </summary>
	public void Reload()
	{
		string path = FilePath();
		// With no file, the JSON of a new SaveData is applied, so every field returns to its
		// initializer; overwriting only sets fields the JSON contains.
		JsonUtility.FromJsonOverwrite(File.Exists(path) ? File.ReadAllText(path) : JsonUtility.ToJson(new SaveData()), this);
	}

	/// <summary>
	/// ファイルを消して初期値に戻す
	/// </summary>
	public void Delete()
	{
		string path = FilePath();
		if (File.Exists(path)) {
			File.Delete(path);
		}
		Reload();
	}

	/// <summary>
	/// サーバーに送るJSON
	/// </summary>
	public string ServerSaveGetJson()
	{
		return JsonUtility.ToJson(this);
	}
}
