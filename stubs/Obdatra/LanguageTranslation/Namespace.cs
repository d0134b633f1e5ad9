// Stand-in for the suite's language translation (Torrimex.Obdatra.LanguageTranslation), written from the Radar application's calls.
namespace Torrimex.Obdatra.LanguageTranslation
{
    internal static class Namespace { }
}
