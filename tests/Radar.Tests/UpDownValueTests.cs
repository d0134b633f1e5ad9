/*
 * Unit tests for UpDownValue covering stepping that wraps or stops at the ends, clamping on
 * assignment, and the preserve, cancel and OK cycle. The constructor arguments are read as value,
 * step, minimum and maximum, which the expected numbers bear out.
 */
using Torrimex.Obdatra.Applications.Radar;
using Xunit;

namespace Radar.Tests
{
    public class UpDownValueTests
    {
        [Fact]
        public void UnlimitedValueWrapsRoundAtEitherEnd()
        {
            // Wraps to the opposite end, not by remainder: 350 + 10 passes 359 and gives 0, then 0
            // − 10 gives 359, then 349.
            var v = new UpDownValue(350, 10, 0, 359);
            v.PreservedValue = 350;
            v.Up();
            Assert.Equal(0, v.Value);
            v.Down();
            Assert.Equal(359, v.Value);
            v.Down();
            Assert.Equal(349, v.Value);
        }

        [Fact]
        public void LimitedValueStopsAtItsLimits()
        {
            // The numbers only work out if setting PreservedValue also moves Value to it: 10 → 15
            // → 20, held at 20. Likewise 5 → 0, held at 0.
            var v = new UpDownValue(0, 5, 0, 20) { Limited = true };
            v.PreservedValue = 10;
            v.Up();
            v.Up();
            Assert.Equal(20, v.Value);
            v.Up();
            Assert.Equal(20, v.Value);
            v.PreservedValue = 5;
            v.Down();
            Assert.Equal(0, v.Value);
            v.Down();
            Assert.Equal(0, v.Value);
        }

        [Fact]
        public void SettingTheValueKeepsItWithinMinAndMax()
        {
            // Assigning 20 clamps to 8 even when not Limited.
            var v = new UpDownValue(0, 1, 2, 8);
            v.Value = 20;
            Assert.Equal(8, v.Value);
            v.Limited = true;
            v.Value = -3;
            Assert.Equal(2, v.Value);
        }

        [Fact]
        public void CancelRestoresThePreservedValueAndOkKeepsTheNewOne()
        {
            // After Cancel the value is 4. Up gives 5, OK keeps 5, and the later Down and Cancel
            // fall back to that 5.
            var v = new UpDownValue(0, 1, 0, 10);
            v.PreservedValue = 4;
            v.Up();
            v.Cancel();
            Assert.Equal(4, v.Value);
            v.Up();
            v.OK();
            v.Down();
            v.Cancel();
            Assert.Equal(5, v.Value);
            Assert.Equal(5, v.PreservedValue);
        }
    }
}
