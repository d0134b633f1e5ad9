// Stand-in for the suite's common types (Torrimex.Obdatra.Common.BearingMode), written from the Radar application's calls.
namespace Torrimex.Obdatra.Common
{
    /// <summary>Whether bearings are shown true or magnetic. Names the callers use for one mode share its value.</summary>
    public enum BearingMode
    {
        True = 0,
        Magnetic = 1,
        Mag = 1
    }
}
