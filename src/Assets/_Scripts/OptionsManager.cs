using UnityEngine;

//	The player's options: music, sounds and the language of the texts.
public static class OptionsManager
{
	public static bool musicEnabled = true;
	public static bool soundsEnabled = true;

	public static bool IsLanguageChinese
	{
		get { return Localization.language == "Chinese"; }
	}
}
