using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 文言の取得：Resources "Localization/strings"（KEY=value の行）から読む
/// 値の中の \n は改行。見つからないキーはキーをそのまま返す。
/// </summary>
public static class LocalizationManager
{
	const string RESOURCE_PATH = "Localization/strings";

	static Dictionary<string, string> table;
	// 読み込んだ時の contentPath（変わったら読み直す）
	static string loadedContentPath;

	public static string Get(string key)
	{
		if (key == null) {
			return string.Empty;
		}
		if (table == null || loadedContentPath != Application.contentPath) {
			Load();
		}
		string value;
		if (table.TryGetValue(key, out value)) {
			return value;
		}
		return key;
	}

	static void Load()
	{
		table = new Dictionary<string, string>();
		loadedContentPath = Application.contentPath;
		TextAsset asset = Resources.Load<TextAsset>(RESOURCE_PATH);
		if (!asset || asset.text == null) {
			Debug.Log("LocalizationManager: no " + RESOURCE_PATH);
			return;
		}
		foreach (string rawLine in asset.text.Split('\n')) {
			string line = rawLine.TrimEnd('\r');
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) {
				continue;
			}
			int eq = line.IndexOf('=');
			if (eq <= 0) {
				continue;
			}
			string k = line.Substring(0, eq).Trim();
			string v = line.Substring(eq + 1).Replace("\\n", "\n");
			table[k] = v;
		}
	}
}
