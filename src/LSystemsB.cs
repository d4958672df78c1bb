using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 盆栽のL-system用パラメータ（枝毎の乱数と葉の数）
/// </summary>
[Serializable]
public class LSystemData
{
	public const int SIZE = 100;

	// 枝の曲がり角
	public float[] RandFloatP2 = new float[SIZE];
	// 枝のねじれ（幹の周りの向き）
	public float[] RandFloatP3 = new float[SIZE];
	// 枝の長さの揺らぎ
	public float[] RandFloatP4 = new float[SIZE];
	// 新しい枝の葉の数の元
	public float[] RandFloatP5 = new float[SIZE];
	// 枝毎の葉の数（0～20）
	public float[] LeafVal = new float[SIZE];
	// 葉の数が決まっている枝の数（これ以降の枝は新しい枝）
	public int LeafCount;
}

/// <summary>
/// 盆栽のL-systemデータの保持と保存（persistentDataPath/lsystem_&lt;slot&gt;.json）
/// </summary>
public class LSystemsB : MonoBehaviour
{
	public LSystemData read = new LSystemData();

	void Awake()
	{
		SerializableDataLoad(0);
	}

	static string FilePath(int slot)
	{
		return Path.Combine(Application.persistentDataPath ?? "", "lsystem_" + slot.ToString() + ".json");
	}

	/// <summary>
	/// read をファイルに保存
	/// </summary>
	public void SerializableDataSave(int slot)
	{
		string path = FilePath(slot);
		string dir = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(dir)) {
			Directory.CreateDirectory(dir);
		}
		File.WriteAllText(path, JsonUtility.ToJson(read));
	}

	// ファイルがあれば read に読み込む
	bool SerializableDataLoad(int slot)
	{
		string path = FilePath(slot);
		if (!File.Exists(path)) {
			return false;
		}
		try {
			LSystemData data = JsonUtility.FromJson<LSystemData>(File.ReadAllText(path));
			if (data == null) {
				return false;
			}
			data.RandFloatP2 = Sized(data.RandFloatP2);
			data.RandFloatP3 = Sized(data.RandFloatP3);
			data.RandFloatP4 = Sized(data.RandFloatP4);
			data.RandFloatP5 = Sized(data.RandFloatP5);
			data.LeafVal = Sized(data.LeafVal);
			read = data;
			return true;
		} catch (Exception e) {
			Debug.Log("LSystemsB: " + e.Message);
			return false;
		}
	}

	static float[] Sized(float[] array)
	{
		if (array != null && array.Length >= LSystemData.SIZE) {
			return array;
		}
		float[] sized = new float[LSystemData.SIZE];
		if (array != null) {
			Array.Copy(array, sized, array.Length);
		}
		return sized;
	}
}
