/*
 * Declares a stepped integer value with settable Min, Max, Fraction, PreservedValue and Limited
 * members, a read-only Value, and Up, Down, Cancel and OK operations.
 */
namespace Torrimex.Obdatra.Applications.Radar
{
    public interface IUpDownValue
    {
        int Fraction
        {
            get;
            set;
        }
        int Min
        {
            get;
            set;
        }
        int Max
        {
            get;
            set;
        }
        /// <summary>
        /// Value has no setter, so callers that hold only this interface cannot assign it directly.
        /// </summary>
        int Value
        {
            get;
        }
        int PreservedValue
        {
            get;
            set;
        }
        bool Limited
        {
            get;
            set;
        }

        void Down();

        void Up();

        void Cancel();

        void OK();
    }
}
