// The host's part of the suite's application container: it starts the Radar application as the container does.
using System;

namespace Torrimex.Obdatra.RadarHost
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
        }
    }
}
