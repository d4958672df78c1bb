/*
 * Collects the game's fixed values in one static class: PlayerPrefs key names, server endpoints
 * built from one base address, growth and span coefficients, a suffix table for large numbers and
 * the names of objects that can be generated. The readonly fields are filled in text order when
 * the class is first touched, so the environment variable is read only once and later changes to
 * it are not seen.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ゲーム全体で使う定数（PlayerPrefsのキー、サーバーURL、係数、生成オブジェクト名）
/// </summary>
public static class Constant
{
	// ============================================
	// PlayerPrefs キー（値はキー名と同じ文字列）
	// ============================================
	public const string PREF_NAME_UUID = "PREF_NAME_UUID";
	public const string PREF_NAME_HEART_POINT = "PREF_NAME_HEART_POINT";
	/// <summary>
	/// Points are saved as decimal strings under these keys, as the mission reward code does for
	/// dia points, so values beyond the int range survive.
	/// </summary>
	public const string PREF_NAME_DIA_POINT = "PREF_NAME_DIA_POINT";
	// アイテムレベルは PREF_NAME_ITEMS_TYPE_VAL + "<type>_<num>" で保存する
	public const string PREF_NAME_ITEMS_TYPE_VAL = "PREF_NAME_ITEMS_TYPE_VAL";
	public const string PREF_NAME_PROGRESS_TIME = "PREF_NAME_PROGRESS_TIME";
	public const string PREF_NAME_PLAY_START_TIME = "PREF_NAME_PLAY_START_TIME";
	public const string PREF_NAME_GROWTH_POINT = "PREF_NAME_GROWTH_POINT";
	public const string PREF_NAME_GROWTH_POINT_TIME = "PREF_NAME_GROWTH_POINT_TIME";
	public const string PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD = "PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD";
	// スキル毎のチャージは PREF_NAME_SKILL_EACH_CHARGE_PROGRESS + "<i>_" で保存する
	public const string PREF_NAME_SKILL_EACH_CHARGE_PROGRESS = "PREF_NAME_SKILL_EACH_CHARGE_PROGRESS";
	public const string PREF_NAME_SKILL_CHARGE_PROGRESS = "PREF_NAME_SKILL_CHARGE_PROGRESS";
	public const string PREF_NAME_DAILY_SAVE_DATE = "PREF_NAME_DAILY_SAVE_DATE";
	/// <summary>
	/// The tutorial code stores the page number here; 13 or more is written once page 12 is passed.
	/// </summary>
	public const string PREF_NAME_TUTORIAL_PAGE_NUM = "PREF_NAME_TUTORIAL_PAGE_NUM";
	/// <summary>
	/// Read as is for tutorial pages 0 to 3, and with the suffix _&lt;page&gt; for pages 4 to 6.
	/// </summary>
	public const string PREF_NAME_STATUS_TUTORIAL_FLG = "PREF_NAME_STATUS_TUTORIAL_FLG";
	public const string PREF_NAME_PLAY_COUNT = "PREF_NAME_PLAY_COUNT";
	public const string PREF_NAME_PROGRESS_DAY = "PREF_NAME_PROGRESS_DAY";

	// ============================================
	// サーバー（環境変数 BONSAI_SERVER_URL で差し替え可能）
	// ============================================
	public static readonly string SERVER_URL = Environment.GetEnvironmentVariable("BONSAI_SERVER_URL") ?? "http://localhost:8931/";
	// 末尾に uuid を付けて使う
	public static readonly string MY_SET_API_URL = SERVER_URL + "set?uid=";
	/// <summary>
	/// These rely on SERVER_URL being declared above them; moved above it, they would be built from
	/// null and hold only the path and query.
	/// </summary>
	public static readonly string MY_GET_API_URL = SERVER_URL + "get?uid=";
	public static readonly string MY_USERTAG_API_URL = SERVER_URL + "usertag?uid=";
	public static readonly string PRIVACYPOLICY_URL = "https://example.com/bonsai/privacy-policy";

	// ============================================
	// 成長・計算係数
	// ============================================
	// 成長ポイント1単位に必要な秒数
	public const long TIME_TO_GROWTH_POINT_UNIT = 300;
	// 効果が倍になるレベル間隔（スパンメーターの1周）
	public const int MATH_DOUBLE_SPAN_LV = 25;
	/// <summary>
	/// The span meter divides by this float so its fill is fractional; keep it equal to
	/// MATH_DOUBLE_SPAN_LV.
	/// </summary>
	public const float MATH_DOUBLE_SPAN_LV_FLOAT = 25f;

	// 大きい数字の単位（1000毎）："", K, M, B, T, aa, ab ... zz
	public static readonly string[] INT_SUFFIX_STR = SuffixList();

	// ============================================
	// 生成オブジェクト（ピックアップ＝動物、コレクション＝装飾・島）
	// ============================================
	public static readonly string[] GENERATE_ANIMAL_OBJS = {
		"Item_Obj_Animal_Frog",
		"Item_Obj_Animal_Snail",
		"Item_Obj_Animal_Turtle",
		"Item_Obj_Animal_Rabbit",
		"Item_Obj_Animal_Squirrel",
		"Item_Obj_Animal_Fox",
		"Item_Obj_Animal_Deer",
		"Item_Obj_Animal_Kurukuru",
		"Item_Obj_Animal_Avatar",
		"Item_Obj_Animal_Bird",
		"Item_Obj_Animal_Tot",
		"Item_Obj_Animal_YureAvatar"
	};

	// "mod_resource_N" は島の解放（N+1番目の島）、Item_Obj_ResN_ はその島に置く装飾
	public static readonly string[] GENERATE_DECO_OBJS = {
		"Item_Obj_Deco_Stone",
		"Item_Obj_Deco_Lantern",
		"Item_Obj_Deco_Bridge",
		"Item_Obj_Deco_Moss",
		"Item_Obj_Deco_Pond",
		"mod_resource_1",
		"Item_Obj_Res1_Torii",
		"mod_resource_2",
		"Item_Obj_Res2_Pagoda",
		"Item_Obj_Res2_Bell",
		"mod_resource_3",
		"Item_Obj_Res3_Shrine"
	};

	/// <summary>
	/// Five fixed entries come first, then every two-letter pair from aa to zz, 681 in all, so
	/// index i goes with 1000 to the power i: index 5 is aa, 30 is az, 31 is ba and 680 is zz.
	/// </summary>
	static string[] SuffixList()
	{
		List<string> list = new List<string> { "", "K", "M", "B", "T" };
		for (char a = 'a'; a <= 'z'; a++) {
			for (char b = 'a'; b <= 'z'; b++) {
				list.Add(a.ToString() + b.ToString());
			}
		}
		return list.ToArray();
	}
}
