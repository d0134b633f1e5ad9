// Stand-in for the suite's canvas layer (Torrimex.Obdatra.UICanvas), written from the Radar application's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.UICanvas
{
    /// <summary>
    /// A Windows Forms control that keeps named layers of shapes and draws them in order through its context when it
    /// paints. It finds shapes under the cursor, hands the mouse to the interaction handler of its view handler's current
    /// view, and calls <see cref="UpdateCanvas"/> from its update timer. The view of the globe (context, centre, azimuth,
    /// resolution) is the subclass's.
    /// </summary>
    public abstract class Canvas : Control
    {
        /// <summary>The canvas's own pens, made by <see cref="InitToolSets"/>.</summary>
        protected PenSet _PenSet;

        /// <summary>The canvas's own brushes, made by <see cref="InitToolSets"/>.</summary>
        protected BrushSet _BrushSet;

        private readonly List<Layer> _layers = new List<Layer>();
        private readonly Timer _updateTimer = new Timer();
        private ViewHandler _viewHandler;
        private Point _cursor;

        protected Canvas()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            _updateTimer.Tick += UpdateTimer_Tick;
            InitToolSets();
        }

        /// <summary>The context that projects and draws for this canvas.</summary>
        public abstract IGlobeContext GetContext();

        /// <summary>The globe position at the middle of the canvas.</summary>
        public abstract GlobePoint Center { get; set; }

        /// <summary>The true bearing that points to the top of the canvas.</summary>
        public abstract Angle Azimuth { get; set; }

        /// <summary>Pixels per metre.</summary>
        public abstract double Resolution { get; }

        /// <summary>Shows whether the CPA of the selected target can be drawn (called by the target symbols).</summary>
        public abstract void CPACheck(bool enableCPA);

        /// <summary>The resource group (pens and brushes of routes and objects) for a group of symbols.</summary>
        public abstract int ResourceGroupNumber(string symbolGroup);

        /// <summary>The pane that holds the canvas.</summary>
        public Control PaneBaseForm { get; set; }

        /// <summary>The view handler whose current view's interaction handler gets the mouse.</summary>
        public ViewHandler ViewHandler
        {
            get { return _viewHandler; }
        }

        /// <summary>The shape drawn in place of a clipped cursor; none while the cursor is the system's.</summary>
        public IShape ControlShape
        {
            get { return null; }
        }

        /// <summary>Milliseconds between the calls of <see cref="UpdateCanvas"/>; 0 stops them.</summary>
        public int UpdateInterval
        {
            get { return _updateTimer.Enabled ? _updateTimer.Interval : 0; }
            set
            {
                if (value > 0)
                {
                    _updateTimer.Interval = value;
                    _updateTimer.Start();
                }
                else
                {
                    _updateTimer.Stop();
                }
            }
        }

        public void SetViewHandler(ViewHandler viewHandler)
        {
            _viewHandler = viewHandler;
        }

        /// <summary>Adds a layer on top, or puts it in the place of the layer of the same name.</summary>
        public void Add(Layer layer)
        {
            lock (_layers)
            {
                int index = _layers.FindIndex(l => l.Name == layer.Name);
                if (index >= 0)
                {
                    _layers[index] = layer;
                }
                else
                {
                    _layers.Add(layer);
                }
            }
        }

        public void Remove(string layerName)
        {
            lock (_layers)
            {
                _layers.RemoveAll(l => l.Name == layerName);
            }
        }

        /// <summary>The layer of that name, or null.</summary>
        public Layer GetLayer(string layerName)
        {
            lock (_layers)
            {
                return _layers.Find(l => l.Name == layerName);
            }
        }

        /// <summary>The layers, bottom first.</summary>
        public Layer[] GetLayers()
        {
            lock (_layers)
            {
                return _layers.ToArray();
            }
        }

        /// <summary>The shapes of the enabled layers that the position hits, topmost first.</summary>
        public IList Find(GlobePoint pos)
        {
            IGlobeContext g = GetContext();
            var result = new ArrayList();
            Layer[] layers = GetLayers();
            for (int i = layers.Length - 1; i >= 0; i--)
            {
                layers[i].Find(g, pos, result);
            }
            return result;
        }

        /// <summary>The shapes of all layers that match, bottom first.</summary>
        public IList Find(Layer.ISearch search)
        {
            var result = new ArrayList();
            foreach (Layer layer in GetLayers())
            {
                layer.Find(search, result);
            }
            return result;
        }

        /// <summary>The first shape (bottom layer first) that matches, with its layer; null if none.</summary>
        public IShape FindFirst(Layer.ISearch search, out Layer layer)
        {
            foreach (Layer l in GetLayers())
            {
                IShape shape = l.FindFirst(search);
                if (shape != null)
                {
                    layer = l;
                    return shape;
                }
            }
            layer = null;
            return null;
        }

        /// <summary>Whether the globe position shows on the canvas.</summary>
        public bool Contains(GlobePoint pos)
        {
            return ClientRectangle.Contains(GetContext().ToDev(pos));
        }

        /// <summary>Whether a pixel lies within a radius in pixels of a globe position.</summary>
        public bool InCircle(GlobePoint center, int radius, Point pos)
        {
            return GetContext().InCircle(center, radius, pos);
        }

        /// <summary>The globe position under the cursor (its last position over the canvas).</summary>
        public GlobePoint CursorPosition()
        {
            return GetContext().ToGlobe(_cursor);
        }

        /// <summary>The pixel in the middle of the canvas, where its centre shows.</summary>
        protected Point GetCanvasCenter()
        {
            return new Point(ClientSize.Width / 2, ClientSize.Height / 2);
        }

        public virtual void Redraw()
        {
            Invalidate();
        }

        /// <summary>Called by the update timer; the canvas repaints.</summary>
        protected virtual void UpdateCanvas()
        {
            Invalidate();
        }

        /// <summary>Makes the pen and brush sets: one of each palette colour.</summary>
        protected virtual void InitToolSets()
        {
            int[] locations = new int[(int)SharedGraphicalAttributes.RadarWarnings + 1];
            for (int n = 0; n < locations.Length; n++)
            {
                locations[n] = n;
            }
            _PenSet = new PenSet(locations);
            _BrushSet = new BrushSet(locations);
            SetPalette();
        }

        /// <summary>Gives the pens and brushes the colours of the palette.</summary>
        protected void SetPalette()
        {
            if (_PenSet != null)
            {
                _PenSet.ApplyPalette();
            }
            if (_BrushSet != null)
            {
                _BrushSet.ApplyPalette();
            }
        }

        /// <summary>Draws the layers, bottom first.</summary>
        protected void DrawLayers(IGlobeContext g)
        {
            foreach (Layer layer in GetLayers())
            {
                layer.Draw(g);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            IGlobeContext g = GetContext();
            g.Graphics = e.Graphics;
            DrawLayers(g);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            CursorManager.Instance.CursorShowing(true);
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            CursorManager.Instance.CursorShowing(false);
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _cursor = e.Location;
            base.OnMouseDown(e);
            if (_viewHandler != null)
            {
                _viewHandler.MouseDown(this, e);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            _cursor = e.Location;
            base.OnMouseMove(e);
            if (_viewHandler != null)
            {
                _viewHandler.MouseMove(this, e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _cursor = e.Location;
            base.OnMouseUp(e);
            if (_viewHandler != null)
            {
                _viewHandler.MouseUp(this, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _updateTimer.Stop();
                _updateTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        private void UpdateTimer_Tick(object sender, EventArgs e)
        {
            UpdateCanvas();
        }
    }
}
