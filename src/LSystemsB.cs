/*
 * Holds the per-branch random parameters and leaf counts for the tree, and saves them as JSON.
 * Awake replaces the default data with slot 0 if that file exists. Callers change read in place,
 * then call SerializableDataSave.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 盆栽のL-system用パラメータ（枝毎の乱数と葉の数）
/// </summary>
[Serializable]
public class LSystemData
{
	/// <summary>
	/// Every array has this many entries, so branch indices run from 0 to 99.
	/// </summary>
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
		//保存済みなら読み込む
		if (File.Exists(FilePath(0))) {
			read = JsonUtility.FromJson<LSystemData>(File.ReadAllText(FilePath(0)));
		}
	}

	static string FilePath(int slot)
	{
		return Path.Combine(Application.persistentDataPath, "lsystem_" + slot.ToString() + ".json");
	}

	/// <summary>
	/// read をファイルに保存
	/// </summary>
	public void SerializableDataSave(int slot)
	{
		// Writes the whole object and replaces any earlier file for that slot.
		File.WriteAllText(FilePath(slot), JsonUtility.ToJson(read));
	}
}
