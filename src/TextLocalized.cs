using UnityEngine;

/// <summary>
/// Shows the localised text of the identifier in text on the SpriteText of its object, in the
/// language of PlayerPrefs "Language". A changed identifier or language is shown on the next frame.
/// </summary>
public class TextLocalized : MonoBehaviour {
	
	public string text = string.Empty;
	private string shownText = null;
	private int shownLanguage = -1;
	
	void Update () {
		int language = PlayerPrefs.GetInt("Language");
		if(text != shownText || language != shownLanguage) {
			GetComponent<SpriteText>().Text = Localizer.GetTextByIdentifier(text, Localizer.IntToLang(language));
			shownText = text;
			shownLanguage = language;
		}
	}
}
