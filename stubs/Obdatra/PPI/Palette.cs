// Stand-in for the suite's spoke renderer (Torrimex.Obdatra.PPI), written from the Radar application's calls.
using System;
using System.Drawing;

namespace Torrimex.Obdatra.PPI
{
    /// <summary>
    /// The echo colours: ramps of 16 intensity levels (0 none, 15 strongest) starting at 250 (red), 350 (amber),
    /// 450 (green), 550 (white), 600 (standard: yellow) and 700 (enhanced: blue through green and yellow to red).
    /// </summary>
    public static class Palette
    {
        private const int Levels = 16;

        /// <summary>The colour of an index; an index outside the ramps gives a grey of level index mod 16.</summary>
        public static Color GetColor(int index)
        {
            int start = RampStart(index);
            if (start < 0)
            {
                int level = ((index % Levels) + Levels) % Levels;
                return Scale(Color.White, level / (double)(Levels - 1));
            }
            double t = (index - start) / (double)(Levels - 1);
            switch (start)
            {
                case 250:
                    return Scale(Color.Red, t);
                case 350:
                    return Scale(Color.FromArgb(255, 191, 0), t);
                case 450:
                    return Scale(Color.Lime, t);
                case 550:
                    return Scale(Color.White, t);
                case 600:
                    return Scale(Color.Yellow, t);
                default:
                    return Enhanced(t);
            }
        }

        /// <summary>The first index of the ramp that holds the index, or -1.</summary>
        private static int RampStart(int index)
        {
            foreach (int start in new[] { 250, 350, 450, 550, 600, 700 })
            {
                if (index >= start && index < start + Levels)
                {
                    return start;
                }
            }
            return -1;
        }

        private static Color Scale(Color c, double t)
        {
            return Color.FromArgb((int)(c.R * t), (int)(c.G * t), (int)(c.B * t));
        }

        private static Color Enhanced(double t)
        {
            if (t <= 0)
            {
                return Color.Black;
            }
            if (t < 1.0 / 3)
            {
                return Blend(Color.Blue, Color.Lime, t * 3);
            }
            if (t < 2.0 / 3)
            {
                return Blend(Color.Lime, Color.Yellow, t * 3 - 1);
            }
            return Blend(Color.Yellow, Color.Red, Math.Min(1.0, t * 3 - 2));
        }

        private static Color Blend(Color a, Color b, double t)
        {
            return Color.FromArgb(
                (int)(a.R + (b.R - a.R) * t),
                (int)(a.G + (b.G - a.G) * t),
                (int)(a.B + (b.B - a.B) * t));
        }
    }
}
