// Stand-in for the suite's translation toolkit (Torrimex.Toolkit.LanguageTranslation), written from the Radar application's calls.
namespace Torrimex.Toolkit.LanguageTranslation
{
    /// <summary>Translation of user-interface texts. The suite's translations are not part of this program, so a text is its own key.</summary>
    public static class LT
    {
        public static string Get(string key)
        {
            return key ?? string.Empty;
        }
    }
}
