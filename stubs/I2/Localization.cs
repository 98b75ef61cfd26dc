// Stand-in for I2 Localization (I2.Loc): no term list is loaded, so a term's translation is the term itself; the current language is only remembered.
namespace I2.Loc
{
    public static class ScriptLocalization
    {
        public static string Get(string term)
        {
            return LocalizationManager.GetTranslation(term);
        }
    }

    public static class LocalizationManager
    {
        static string currentLanguage = "English";

        public static string CurrentLanguage
        {
            get { return currentLanguage; }
            set { currentLanguage = string.IsNullOrEmpty(value) ? "English" : value; }
        }

        public static string GetTranslation(string term)
        {
            return term;
        }

        // Right-to-left languages would be reshaped here; the stand-in shows left-to-right text as is.
        public static string FixRTL_IfNeeded(string text)
        {
            return text;
        }
    }
}
