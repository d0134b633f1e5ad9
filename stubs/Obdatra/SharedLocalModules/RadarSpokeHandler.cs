// Stand-in for the suite's radar spoke stream (Torrimex.Obdatra.SharedLocalModules), written from the Radar application's calls.
using System.Collections.Generic;
using System.Windows.Forms;
using Torrimex.Obdatra.PPI;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>The radar's test pattern: while enabled, the picture shows its echoes whatever the radar does.</summary>
    public class RadarTestPatternGenerator
    {
        public bool Enabled { get; set; }
    }

    /// <summary>
    /// The spoke stream of the radar, handed to the attached renderers. Without a radar the stream carries only the
    /// antenna's turns (one every 2.5 seconds, 24 turns a minute) and the test pattern's echoes. Create it on the UI
    /// thread: the turns come from a Windows Forms timer.
    /// </summary>
    public class RadarSpokeHandler
    {
        private const int SweepMilliseconds = 2500;

        private readonly RadarTestPatternGenerator _testPattern;
        private readonly List<PPIController> _renderers = new List<PPIController>();
        private readonly Timer _antenna = new Timer();

        public RadarSpokeHandler(RadarTestPatternGenerator testPattern)
        {
            _testPattern = testPattern;
            _antenna.Interval = SweepMilliseconds;
            _antenna.Tick += delegate { Sweep(); };
        }

        /// <summary>How far the spokes reach beyond the range, as a factor of the range.</summary>
        public double OverscanFactor
        {
            get { return 1.0; }
        }

        /// <summary>Whether the stream runs.</summary>
        public bool ProcessSpokes
        {
            get { return _antenna.Enabled; }
            set { _antenna.Enabled = value; }
        }

        public void Attach(PPIController renderer)
        {
            if (!_renderers.Contains(renderer))
            {
                _renderers.Add(renderer);
            }
        }

        public void Detach(PPIController renderer)
        {
            _renderers.Remove(renderer);
        }

        private void Sweep()
        {
            foreach (PPIController renderer in _renderers.ToArray())
            {
                renderer.Sweep(_testPattern.Enabled);
            }
        }
    }
}
