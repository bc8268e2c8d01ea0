// Stand-in for SmartLocalization's LanguageManager (Smart Localization plugin): keeps the language code it is given.
namespace SmartLocalization
{
    public class LanguageManager
    {
        public static LanguageManager Instance { get; } = new LanguageManager();

        public string languageCode;   // last code passed to ChangeLanguage

        public void ChangeLanguage(string languageCode) { this.languageCode = languageCode; }
    }
}
