// Stand-in for NGUI (see README.md): Localization gives the text of a key in the current language from the game's Localization.csv beside the program (NGUI's CSV), or the key itself when missing; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class Localization
{
	private static bool mLoaded = false;
	private static string[] mLanguages = new string[0];
	private static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
	private static int mLanguageIndex = 0;

	// The current language: a column of the file, the first one until another is chosen; kept in PlayerPrefs under "Language", as in NGUI.
	public static string language
	{
		get
		{
			Load();
			return mLanguages.Length > 0 ? mLanguages[mLanguageIndex] : "English";
		}
		set
		{
			Load();
			int index = Array.IndexOf(mLanguages, value);
			if (index < 0)
			{
				Debug.LogWarning("Localization: language not found: " + value);
				index = 0;
			}
			mLanguageIndex = index;
			PlayerPrefs.SetString("Language", language);
		}
	}

	// An empty text in the current language falls back to the first language's, as in NGUI.
	public static string Get(string key)
	{
		Load();
		string[] values;
		if (key != null && mDictionary.TryGetValue(key, out values) && values.Length > 0)
		{
			string text = mLanguageIndex < values.Length ? values[mLanguageIndex] : null;
			return string.IsNullOrEmpty(text) ? values[0] : text;
		}
		return key;
	}

	private static void Load()
	{
		if (mLoaded)
		{
			return;
		}
		mLoaded = true;
		string path = Path.Combine(AppContext.BaseDirectory, "Localization.csv");
		if (!File.Exists(path))
		{
			Debug.LogError("Localization: " + path + " is missing");
			return;
		}
		List<List<string>> rows = ReadCsv(File.ReadAllText(path, Encoding.UTF8));
		if (rows.Count == 0 || rows[0].Count < 2)
		{
			Debug.LogError("Localization: " + path + " has no KEY,language header");
			return;
		}
		mLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
		for (int i = 1; i < rows.Count; i++)
		{
			List<string> row = rows[i];
			if (row.Count < 2 || string.IsNullOrEmpty(row[0]))
			{
				continue;
			}
			if (mDictionary.ContainsKey(row[0]))
			{
				Debug.LogWarning("Localization: key '" + row[0] + "' is already present");
			}
			mDictionary[row[0]] = row.GetRange(1, row.Count - 1).ToArray();
		}
		mLanguageIndex = Math.Max(0, Array.IndexOf(mLanguages, PlayerPrefs.GetString("Language", mLanguages[0])));
	}

	// Fields are split by commas; a quoted field may hold commas, doubled quotes and line breaks; \n stands for a line break.
	private static List<List<string>> ReadCsv(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		bool rowHasText = false;
		int i = 0;
		while (i < text.Length)
		{
			char c = text[i];
			if (quoted)
			{
				if (c == '"')
				{
					if (i + 1 < text.Length && text[i + 1] == '"')
					{
						field.Append('"');
						i++;
					}
					else
					{
						quoted = false;
					}
				}
				else
				{
					field.Append(c);
				}
			}
			else if (c == '"')
			{
				quoted = true;
				rowHasText = true;
			}
			else if (c == ',')
			{
				row.Add(field.ToString().Replace("\\n", "\n"));
				field.Length = 0;
				rowHasText = true;
			}
			else if (c == '\n' || c == '\r')
			{
				if (rowHasText || field.Length > 0)
				{
					row.Add(field.ToString().Replace("\\n", "\n"));
					rows.Add(row);
				}
				row = new List<string>();
				field.Length = 0;
				rowHasText = false;
			}
			else
			{
				field.Append(c);
				rowHasText = true;
			}
			i++;
		}
		if (rowHasText || field.Length > 0)
		{
			row.Add(field.ToString().Replace("\\n", "\n"));
			rows.Add(row);
		}
		return rows;
	}
}
