// Stand-in for the suite's spoke renderer (Torrimex.Obdatra.PPI), written from the Radar application's calls.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.PPI
{
    /// <summary>Called after each full turn of the antenna.</summary>
    public delegate void FullSweepEventHandler();

    /// <summary>When the renderer asks its canvas to repaint.</summary>
    public enum RedrawPolicy
    {
        /// <summary>The canvas repaints on its own timer.</summary>
        Canvas = 0,

        /// <summary>The renderer repaints the canvas after each full sweep too.</summary>
        FullSweep = 1,
    }

    /// <summary>A canvas that attaches its renderer to the spoke stream and detaches it.</summary>
    public interface IPPIAttachDetach
    {
        void AttachPPI();

        void DetachPPI();

        bool IsPPIActive();
    }

    /// <summary>The target stretch (expansion) settings of the renderer.</summary>
    public class PeakBufferController
    {
        public bool TargetStretchEnabled { get; set; }

        /// <summary>How many pixels an echo grows when stretched.</summary>
        public int TargetStretchSize { get; set; }

        public int TargetStretchThreshold { get; set; }

        public int MinTargetStretchRange { get; set; }
    }

    /// <summary>
    /// The plan position indicator renderer of a canvas: it keeps an echo picture of the window's size that each full
    /// sweep of the spoke stream renews (or adds to, with trails), and gives the canvas at each paint a new bitmap of
    /// the canvas's size with that picture on the canvas's background. Without a radar the only echoes are those of
    /// the test pattern generator.
    /// </summary>
    public class PPIController : IDisposable
    {
        private readonly Canvas _canvas;
        private readonly PeakBufferController _peakBuffer = new PeakBufferController();
        private readonly object _sync = new object();
        private Bitmap _echoes;
        private Size _windowSize;
        private double _resolution;
        private int[] _colors = new int[0];
        private byte _trailCycle;
        private byte _trailStep;
        private byte _trailLoThresh;
        private byte _trailHiThresh;

        public PPIController(Canvas canvas, bool redrawEnabled)
        {
            _canvas = canvas;
            RedrawEnabled = redrawEnabled;
            Zoom = 1.0;
            OverscanFactor = 1.0;
            _windowSize = canvas.ClientSize;
            _echoes = NewPicture(_windowSize);
        }

        public event FullSweepEventHandler FullSweepEvent;

        public PeakBufferController PeakBufferController
        {
            get { return _peakBuffer; }
        }

        /// <summary>Scale calibration of the picture.</summary>
        public double Zoom { get; set; }

        /// <summary>Azimuth calibration, in 4096ths of a turn.</summary>
        public int ZeroAzimuth4096 { get; set; }

        /// <summary>The canvas's azimuth (the bearing at the top).</summary>
        public Angle CanvasAzimuth { get; set; }

        /// <summary>Transparency of the echoes, 0 (opaque) to 255.</summary>
        public int Alpha { get; set; }

        /// <summary>How far beyond the range the spokes reach, as a factor of the range.</summary>
        public double OverscanFactor { get; set; }

        public bool IsInHeadUpMode { get; set; }

        /// <summary>Own ship's position, where the spokes start; null: the middle of the window.</summary>
        public GlobePoint? Position { get; set; }

        public bool RedrawEnabled { get; set; }

        public RedrawPolicy RedrawPolicy { get; set; }

        /// <summary>Whether the echoes of earlier sweeps stay, fading, as trails.</summary>
        public bool TrailsEnabled { get; set; }

        public Size WindowSize
        {
            get { return _windowSize; }
        }

        /// <summary>The picture for a paint: a new bitmap of the canvas's size (the caller disposes it); set: the echo picture to start from.</summary>
        public Image Snapshot
        {
            get
            {
                var image = new Bitmap(Math.Max(1, _canvas.Width), Math.Max(1, _canvas.Height));
                using (Graphics g = Graphics.FromImage(image))
                {
                    g.Clear(_canvas.BackColor);
                    lock (_sync)
                    {
                        g.DrawImageUnscaled(_echoes, 0, 0);
                    }
                }
                return image;
            }
            set
            {
                lock (_sync)
                {
                    Bitmap old = _echoes;
                    _echoes = value != null ? new Bitmap(value) : NewPicture(_windowSize);
                    old.Dispose();
                }
            }
        }

        /// <summary>The window size and the resolution (pixels per metre) of the picture.</summary>
        public void SetSize(Size size, double resolution)
        {
            _windowSize = size;
            _resolution = resolution;
        }

        /// <summary>Makes the picture of the window's size, keeping what fits of the old one.</summary>
        public void Resize()
        {
            lock (_sync)
            {
                Bitmap old = _echoes;
                _echoes = NewPicture(_windowSize);
                using (Graphics g = Graphics.FromImage(_echoes))
                {
                    g.DrawImageUnscaled(old, 0, 0);
                }
                old.Dispose();
            }
        }

        public void ClearBuffers()
        {
            lock (_sync)
            {
                using (Graphics g = Graphics.FromImage(_echoes))
                {
                    g.Clear(Color.Transparent);
                }
            }
        }

        /// <summary>Moves the picture by dx, dy pixels (the view's centre moved the other way).</summary>
        public void Pan(int dx, int dy)
        {
            Transform(m => m.Translate(dx, dy));
        }

        /// <summary>A new window size and resolution; the picture grows by the factor about the pixel x, y.</summary>
        public void Scale(Size windowSize, double resolution, double factor, int x, int y)
        {
            _windowSize = windowSize;
            _resolution = resolution;
            Transform(m =>
            {
                m.Translate(x, y);
                m.Scale((float)factor, (float)factor);
                m.Translate(-x, -y);
            });
        }

        /// <summary>The echo colours, 16 levels as ARGB values.</summary>
        public void SetPalette(int[] colors, bool force)
        {
            lock (_sync)
            {
                if (force || _colors.Length == 0)
                {
                    _colors = (int[])colors.Clone();
                }
            }
        }

        /// <summary>The trail settings: fading cycle (seconds), step and the low and high intensity thresholds.</summary>
        public void SetTrails(byte cycle, byte step, byte loThresh, byte hiThresh)
        {
            _trailCycle = cycle;
            _trailStep = step;
            _trailLoThresh = loThresh;
            _trailHiThresh = hiThresh;
        }

        public void Dispose()
        {
            lock (_sync)
            {
                _echoes.Dispose();
            }
        }

        /// <summary>A full turn of the antenna: renews the echoes, tells the subscribers and, by the policy, repaints the canvas.</summary>
        internal void Sweep(bool testPattern)
        {
            lock (_sync)
            {
                using (Graphics g = Graphics.FromImage(_echoes))
                {
                    if (!TrailsEnabled)
                    {
                        g.Clear(Color.Transparent);
                    }
                    if (testPattern)
                    {
                        DrawTestPattern(g);
                    }
                }
            }
            FullSweepEventHandler handler = FullSweepEvent;
            if (handler != null)
            {
                handler();
            }
            if (RedrawEnabled && RedrawPolicy == RedrawPolicy.FullSweep)
            {
                _canvas.Invalidate();
            }
        }

        /// <summary>Echo rings every eighth of the window round the spokes' origin, and a spoke every 30 degrees from the top.</summary>
        private void DrawTestPattern(Graphics g)
        {
            Point origin = Position.HasValue
                ? _canvas.GetContext().ToDev(Position.Value)
                : new Point(_windowSize.Width / 2, _windowSize.Height / 2);
            float step = (float)(Math.Min(_windowSize.Width, _windowSize.Height) / 8.0 * Zoom);
            if (step < 1)
            {
                return;
            }
            int level = Math.Min(12, _colors.Length - 1);
            Color echo = level >= 0 ? Color.FromArgb(_colors[level]) : Color.Lime;
            echo = Color.FromArgb(Math.Max(0, Math.Min(255, 255 - Alpha)), echo);
            float width = _peakBuffer.TargetStretchEnabled ? 1 + Math.Max(0, _peakBuffer.TargetStretchSize) : 1;
            float reach = (float)(step * 4 * OverscanFactor);
            using (var pen = new Pen(echo, width))
            {
                for (int ring = 1; ring * step <= reach; ring++)
                {
                    float r = ring * step;
                    g.DrawEllipse(pen, origin.X - r, origin.Y - r, 2 * r, 2 * r);
                }
                for (int spoke = 0; spoke < 12; spoke++)
                {
                    double a = (spoke * 30 + ZeroAzimuth4096 * 360.0 / 4096) * Math.PI / 180.0;
                    g.DrawLine(pen, origin.X, origin.Y,
                        origin.X + (float)(reach * Math.Sin(a)), origin.Y - (float)(reach * Math.Cos(a)));
                }
            }
        }

        private void Transform(Action<Matrix> build)
        {
            lock (_sync)
            {
                Bitmap old = _echoes;
                _echoes = NewPicture(_windowSize);
                using (Graphics g = Graphics.FromImage(_echoes))
                using (var m = new Matrix())
                {
                    build(m);
                    g.Transform = m;
                    g.DrawImageUnscaled(old, 0, 0);
                }
                old.Dispose();
            }
        }

        private static Bitmap NewPicture(Size size)
        {
            return new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
        }
    }
}
