// Stand-in for the suite's shared alert types (Torrimex.Obdatra.SharedLocalModules), named by the Radar application's using aliases.
namespace Torrimex.Obdatra.SharedLocalModules
{
    public enum ALERTSTATUS
    {
    }

    public enum ALERTACTIONS
    {
    }

    public enum ALERT_NOTIFYCATION_TYPE
    {
    }

    public class CPAandTCPAinformation
    {
    }
}
