// Stand-in for the suite's language translation (Torrimex.Obdatra.Common.LanguageTranslation), written from the Radar application's calls.
namespace Torrimex.Obdatra.Common.LanguageTranslation
{
    internal static class Namespace { }
}
