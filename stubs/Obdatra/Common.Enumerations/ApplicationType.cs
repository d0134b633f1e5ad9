// Stand-in for the suite's common enumerations (Torrimex.Obdatra.Common.Enumerations), written from the Radar application's calls.
namespace Torrimex.Obdatra.Common.Enumerations
{
    /// <summary>The kind of application a pane belongs to.</summary>
    public enum ApplicationType
    {
        Radar
    }
}
