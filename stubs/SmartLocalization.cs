// Stand-in for Smart Localization (the translation plug-in): the default and the current language.
// A language is supported when .NET knows its code as a culture; another is refused.
using System.Globalization;
using System.Linq;

public class LanguageManager
{
	public static readonly LanguageManager Instance = new LanguageManager();
	public string defaultLanguage = "en";
	public string LoadedLanguage = "en";

	public void SetDefaultLanguage(string languageCode) { defaultLanguage = languageCode; }

	public bool IsLanguageSupported(string languageCode)
	{
		return CultureInfo.GetCultures(CultureTypes.AllCultures).Any(c => c.Name == languageCode && languageCode != "");
	}

	public void ChangeLanguage(string languageCode)
	{
		if (IsLanguageSupported(languageCode)) LoadedLanguage = languageCode;
	}
}
