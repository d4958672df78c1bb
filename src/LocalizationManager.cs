/*
 * Builds the key table on the first Get and keeps it for the rest of the run, so Load always runs
 * before any lookup.
 */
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

	public static string Get(string key)
	{
		if (table == null) {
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
		TextAsset asset = Resources.Load<TextAsset>(RESOURCE_PATH);
		foreach (string line in asset.text.Split('\n')) {
			int eq = line.IndexOf('=');
			// Comment lines and lines with no key before the = are skipped; a repeated key keeps
			// its later value.
			if (line.StartsWith("#") || eq <= 0) {
				continue;
			}
			// Splits at the first =, so a=b=c stores b=c under the key a.
			table[line.Substring(0, eq)] = line.Substring(eq + 1).TrimEnd('\r').Replace("\\n", "\n");
		}
	}
}
