/*
 * Builds the tree as child branch objects from the shared LSystemsB data, then updates it as it
 * grows or is pruned. Build gives first-time branches their starting leaves and places each branch
 * by a turtle walk over a fixed rewritten string. It also hides surplus branches. growthEvent
 * rebuilds when the count changes and adds leaves to older branches, while senteiEvent sets a
 * single branch; both save slot 0 afterwards.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 盆栽の木をL-systemで作る
/// 公理 "F" を規則 F → F[+F]F[-F]F で書き換え、できた文字列の先頭から
/// (5 + numberSegmentsAdd) 本の F をタートルで読んで枝にする。
/// 書き換えの深さは固定なので、枝が増えても既存の枝の形は変わらない。
///   F : 枝を1本描いて進む（長さは RandFloatP4）
///   + : 左に曲がる / - : 右に曲がる（角度は RandFloatP2、ねじれは RandFloatP3）
///   [ : 状態を積む / ] : 状態を戻す
/// 枝は子オブジェクト "Branch_&lt;i&gt;"（タグ 3DTouchObj、TouchObjParam 100/i/葉の数、Collider）。
/// </summary>
public class LSystemsGen : MonoBehaviour
{
	const string AXIOM = "F";
	const string RULE_F = "F[+F]F[-F]F";
	const int BASE_SEGMENTS = 5;
	const float BASE_LENGTH = 1.0f;
	const float BASE_ANGLE = 25f;
	const float BASE_WIDTH = 0.3f;
	const float MAX_LEAF = 20f;

	// 基本の5本に足す枝の数
	public int numberSegmentsAdd;

	// 書き換え済みの文字列（全ての木で共通）
	static string sentence;

	LSystemsB lSystemsB;
	// 今の木の枝の数（-1 は未生成）
	int builtCount = -1;

	struct TurtleState
	{
		public Vector3 pos;
		public Quaternion rot;
		public int depth;
	}

	void Awake()
	{
		lSystemsB = GetComponent<LSystemsB>();
		numberSegmentsAdd = PlayerPrefs.GetInt(Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, 0);
	}

	void Start()
	{
		// growthEventで既に作られていれば、そのまま
		if (builtCount < 0) {
			numberSegmentsAdd = PlayerPrefs.GetInt(Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, 0);
			Build();
		}
	}

	/// <summary>
	/// 成長：枝の数を segments 本追加した木に作り直し、経過秒数に応じて葉を増やす
	/// </summary>
	public void growthEvent(int segments, long seconds)
	{
		numberSegmentsAdd = segments;
		PlayerPrefs.SetInt(Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, segments);
		PlayerPrefs.Save();

		// 葉が伸びるのは前からある枝（今回生えた枝は最初の葉のまま）
		LSystemData data = Data();
		// Read before Build, because Build raises LeafCount to include the new branches, and those
		// must not receive growth leaves.
		int oldCount = data.LeafCount;
		if (builtCount != SegmentCount()) {
			Build();
		}

		// 成長ポイント1単位毎に葉が1枚増える（最大20）
		long grow = seconds / Constant.TIME_TO_GROWTH_POINT_UNIT;
		if (grow > 0) {
			for (int i = 0; i < builtCount && i < oldCount; i++) {
				// A branch at 18 leaves with grow 5 ends at min(20, 23) = 20.
				data.LeafVal[i] = Mathf.Min(MAX_LEAF, data.LeafVal[i] + grow);
				SetBranchLeaf(i, data.LeafVal[i]);
			}
		}
		lSystemsB.SerializableDataSave(0);
	}

	/// <summary>
	/// 剪定など：枝 id の葉の数を val にして保存する
	/// </summary>
	public void senteiEvent(int id, float val)
	{
		LSystemData data = Data();
		data.LeafVal[id] = val;
		SetBranchLeaf(id, data.LeafVal[id]);
		lSystemsB.SerializableDataSave(0);
	}

	LSystemData Data()
	{
		return lSystemsB.read;
	}

	int SegmentCount()
	{
		// For example, numberSegmentsAdd 3 gives 8 branches. Values that are too large or negative
		// are held between 1 and 100, so indexes stay inside the arrays.
		return Mathf.Clamp(BASE_SEGMENTS + numberSegmentsAdd, 1, LSystemData.SIZE);
	}

	// 新しい枝の葉（1～5枚）
	static float NewLeaves(LSystemData data, int i)
	{
		// RandFloatP5 of 0.5 gives 1 + floor(2.5) = 3 leaves.
		return Mathf.Clamp(1 + Mathf.FloorToInt(data.RandFloatP5[i] * 5f), 1, 5);
	}

	/// <summary>
	/// 木を作り直す
	/// </summary>
	void Build()
	{
		LSystemData data = Data();
		int count = SegmentCount();

		// 初めて生える枝には葉を付けて覚えておく
		bool newLeaves = false;
		// Starts at LeafCount so existing branches keep their values. LeafCount never decreases,
		// so a branch dropped by a smaller count keeps its leaves if it grows back.
		for (int i = data.LeafCount; i < count; i++) {
			data.LeafVal[i] = NewLeaves(data, i);
			newLeaves = true;
		}
		if (data.LeafCount < count) {
			data.LeafCount = count;
		}

		// タートルで読む
		string s = Sentence();
		Stack<TurtleState> stack = new Stack<TurtleState>();
		Vector3 pos = Vector3.zero;
		Quaternion rot = Quaternion.identity;
		int depth = 0;
		int seg = 0;
		for (int c = 0; c < s.Length && seg < count; c++) {
			switch (s[c]) {
			case 'F':
				float len = BASE_LENGTH * (1f + data.RandFloatP4[seg]);
				Vector3 end = pos + (rot * Vector3.up) * len;
				// Passes the midpoint so the branch centre sits halfway along the segment, with
				// its Y scale equal to the length.
				PlaceBranch(seg, (pos + end) * 0.5f, rot, len, depth, data.LeafVal[seg]);
				pos = end;
				seg++;
				break;
			case '+':
				// seg is the index of the next F, so the turn before a branch uses that branch's
				// random values.
				rot = rot * Turn(data, seg, 1f);
				break;
			case '-':
				rot = rot * Turn(data, seg, -1f);
				break;
			case '[':
				TurtleState st = new TurtleState();
				st.pos = pos;
				st.rot = rot;
				st.depth = depth;
				stack.Push(st);
				depth++;
				break;
			case ']':
				if (stack.Count > 0) {
					TurtleState back = stack.Pop();
					pos = back.pos;
					rot = back.rot;
					depth = back.depth;
				}
				break;
			}
		}

		// 余った枝を消す（消えるのはフレームの終わりなので、先に非表示・改名して探されないようにする）
		for (int i = count; i < LSystemData.SIZE; i++) {
			Transform old = transform.Find("Branch_" + i.ToString());
			if (old) {
				old.gameObject.SetActive(false);
				old.gameObject.name = "Branch_Removed";
				Destroy(old.gameObject);
			}
		}

		builtCount = count;
		// Saves only when new branches received leaves; a rebuild with the same or fewer branches
		// writes nothing.
		if (newLeaves) {
			lSystemsB.SerializableDataSave(0);
		}
	}

	// 曲がり角（RandFloatP2）と幹の周りのねじれ（RandFloatP3）
	static Quaternion Turn(LSystemData data, int seg, float sign)
	{
		// With RandFloatP3 and RandFloatP2 both 0.5, this gives a 45° twist about Y and then a 30°
		// bend about Z.
		float twist = data.RandFloatP3[seg] * 90f;
		float angle = BASE_ANGLE + data.RandFloatP2[seg] * 10f;
		return Quaternion.Euler(0f, twist, 0f) * Quaternion.Euler(0f, 0f, sign * angle);
	}

	void PlaceBranch(int id, Vector3 center, Quaternion rot, float len, int depth, float leaf)
	{
		string branchName = "Branch_" + id.ToString();
		Transform t = transform.Find(branchName);
		GameObject branch;
		if (t) {
			branch = t.gameObject;
			branch.SetActive(true);
		} else {
			branch = new GameObject(branchName);
			branch.transform.SetParent(transform, false);
			branch.tag = "3DTouchObj";
			branch.AddComponent<TouchObjParam>();
			branch.AddComponent<Collider>();
		}
		// Branches get thinner with nesting: depth 0 gives 0.3, and depth 2 gives 0.3 / 2 = 0.15.
		float width = BASE_WIDTH / (1f + depth * 0.5f);
		branch.transform.localPosition = center;
		branch.transform.localRotation = rot;
		branch.transform.localScale = new Vector3(width, len, width);

		TouchObjParam param = branch.GetComponent<TouchObjParam>();
		param.objectType = 100;
		param.objectId = id;
		param.objectVal = leaf;
	}

	void SetBranchLeaf(int id, float leaf)
	{
		Transform t = transform.Find("Branch_" + id.ToString());
		// Branches not built yet are skipped; the caller has still stored their value in LeafVal.
		if (t && t.GetComponent<TouchObjParam>()) {
			t.GetComponent<TouchObjParam>().objectVal = leaf;
		}
	}

	// 公理を F が SIZE 本以上になるまで書き換える
	static string Sentence()
	{
		if (sentence != null) {
			return sentence;
		}
		string s = AXIOM;
		// Each pass multiplies the F count by five (1, 5, 25, 125), so after three passes the
		// cached string holds 125 F symbols.
		while (CountF(s) < LSystemData.SIZE) {
			StringBuilder sb = new StringBuilder();
			foreach (char ch in s) {
				if (ch == 'F') {
					sb.Append(RULE_F);
				} else {
					sb.Append(ch);
				}
			}
			s = sb.ToString();
		}
		sentence = s;
		return s;
	}

	static int CountF(string s)
	{
		int n = 0;
		foreach (char ch in s) {
			if (ch == 'F') {
				n++;
			}
		}
		return n;
	}
}
