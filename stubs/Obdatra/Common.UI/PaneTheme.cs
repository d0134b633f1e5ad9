// Stand-in for the suite's display themes (Torrimex.Obdatra.Common.UI), written from the Radar application's calls.
using System.Collections.Generic;
using System.Drawing;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>The named colours and fonts a pane draws with. The radar shows the night palette: light text on black.</summary>
    public sealed class PaneTheme
    {
        private static readonly PaneTheme _night = new PaneTheme();

        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>
        {
            { "PaneBackColor", Color.Black },
            { "PaneBorderColor", Color.DimGray },
            { "StatusBarForeColor", Color.White },
            { "StatusBarBackColor", Color.Black }
        };

        private readonly Dictionary<string, Font> _fonts = new Dictionary<string, Font>
        {
            { "StatusBarFont", new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold) }
        };

        private PaneTheme()
        {
        }

        public static PaneTheme Night
        {
            get { return _night; }
        }

        public Color GetColor(string name)
        {
            return _colors[name];
        }

        public Font GetFont(string name)
        {
            return _fonts[name];
        }
    }
}
