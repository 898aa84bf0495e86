using UnityEngine;

//	A label whose text is the localized key chosen by its parameter (the setup screen's title: champion or map),
//	set whenever it is enabled and whenever the language changes.
public class LocalizeBasedOnParameterBehavior : MonoBehaviour
{
	public string[] keys;
	public int parameter;

	void OnEnable()
	{
		Localize();
		SelectLanguageButtonBehavior.OnLanguageChange += Localize;
	}

	void OnDisable()
	{
		SelectLanguageButtonBehavior.OnLanguageChange -= Localize;
	}

	private void Localize()
	{
		GetComponent<UILabel>().text = Localization.Get(keys[parameter]);
	}
}
