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
		return Path.Combine(Application.persistentDataPath ?? "", FILE_NAME);
	}

	/// <summary>
	/// ファイルに保存
	/// </summary>
	public void Save()
	{
		string path = FilePath();
		string dir = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(dir)) {
			Directory.CreateDirectory(dir);
		}
		File.WriteAllText(path, JsonUtility.ToJson(this));
	}

	/// <summary>
	/// ファイルから読み直す（無い・壊れている場合は初期値）
	/// </summary>
	public void Reload()
	{
		SetDefaults();
		string path = FilePath();
		if (!File.Exists(path)) {
			return;
		}
		try {
			JsonUtility.FromJsonOverwrite(File.ReadAllText(path), this);
		} catch (Exception e) {
			Debug.Log("SaveData: " + e.Message);
			SetDefaults();
		}
		FixArrays();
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
		SetDefaults();
	}

	/// <summary>
	/// サーバーに送るJSON
	/// </summary>
	public string ServerSaveGetJson()
	{
		return JsonUtility.ToJson(this);
	}

	void SetDefaults()
	{
		jsonUtility_DAILY_TAP_COUNT = 0;
		jsonUtility_DAILY_SKILL_USE_COUNT = 0;
		jsonUtility_DAILY_PLAY_TIME = "0";
		jsonUtility_DAILY_LOGIN_BONUS = 0;
		jsonUtility_DAILY_MISSION_STATUS = new int[5];
		jsonUtility_PREF_NAME_HEART_POINT = "0";
		jsonUtility_PREF_NAME_DIA_POINT = "0";
		jsonUtility_PREF_NAME_GROWTH_POINT = 0;
		jsonUtility_PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD = 0;
		jsonUtility_PREF_NAME_PLAY_START_TIME = "0";
		jsonUtility_PREF_NAME_PROGRESS_TIME = "0";
		jsonUtility_PREF_NAME_GROWTH_POINT_TIME = "0";
		jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type1 = new int[1];
		jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type2 = new int[15];
		jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type3 = new int[12];
		jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type4 = new int[12];
		jsonUtility_PREF_NAME_SKILL_EACH_CHARGE_PROGRESS = new float[3];
		jsonUtility_PREF_NAME_SKILL_CHARGE_PROGRESS = 0;
		jsonUtility_PREF_NAME_TUTORIAL_PAGE_NUM = 0;
		jsonUtility_PREF_NAME_PLAY_COUNT = 0;
	}

	// 古い・欠けたデータでも配列の長さと文字列を保つ
	void FixArrays()
	{
		jsonUtility_DAILY_MISSION_STATUS = Sized(jsonUtility_DAILY_MISSION_STATUS, 5);
		jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type1 = Sized(jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type1, 1);
		jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type2 = Sized(jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type2, 15);
		jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type3 = Sized(jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type3, 12);
		jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type4 = Sized(jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type4, 12);
		jsonUtility_PREF_NAME_SKILL_EACH_CHARGE_PROGRESS = Sized(jsonUtility_PREF_NAME_SKILL_EACH_CHARGE_PROGRESS, 3);
		if (string.IsNullOrEmpty(jsonUtility_DAILY_PLAY_TIME)) {
			jsonUtility_DAILY_PLAY_TIME = "0";
		}
		if (string.IsNullOrEmpty(jsonUtility_PREF_NAME_HEART_POINT)) {
			jsonUtility_PREF_NAME_HEART_POINT = "0";
		}
		if (string.IsNullOrEmpty(jsonUtility_PREF_NAME_DIA_POINT)) {
			jsonUtility_PREF_NAME_DIA_POINT = "0";
		}
		if (string.IsNullOrEmpty(jsonUtility_PREF_NAME_PLAY_START_TIME)) {
			jsonUtility_PREF_NAME_PLAY_START_TIME = "0";
		}
		if (string.IsNullOrEmpty(jsonUtility_PREF_NAME_PROGRESS_TIME)) {
			jsonUtility_PREF_NAME_PROGRESS_TIME = "0";
		}
		if (string.IsNullOrEmpty(jsonUtility_PREF_NAME_GROWTH_POINT_TIME)) {
			jsonUtility_PREF_NAME_GROWTH_POINT_TIME = "0";
		}
	}

	static T[] Sized<T>(T[] array, int length)
	{
		if (array != null && array.Length == length) {
			return array;
		}
		T[] sized = new T[length];
		if (array != null) {
			Array.Copy(array, sized, Math.Min(array.Length, length));
		}
		return sized;
	}
}
