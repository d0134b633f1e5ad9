/*
 * Shows the radar's status as a text block at the top-left of the canvas whenever the radar is not
 * delivering a usable picture. The status, simulate flag and warm-up time come in through property
 * setters, each of which rebuilds the cached text under a lock on the instance. Draw also
 * refreshes the status and spoke availability from the shared radar handler before deciding
 * whether to draw. Label returns the cached text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Exceptions;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using System.Text;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Obdatra.Applications.Radar
{
	public class NODATASymbol : IShape, ISymbolOnOff
	{
		private bool _On;
        private Canvas _Canvas;

        private bool _Simulate;
        private bool _NoSpokes;
        private RadarStatusEnum _Status;
        private string _Text;
        private int _WarmingUpTime;
        private int _OperationTime;

        /// <summary>
        /// Builds one line per item: an optional SIMULATE line, then a line for the status, each
        /// translated and then upper-cased. Ready adds a line only when no spokes arrive, so a
        /// Ready radar that has spokes gives empty text unless it is simulating. Warming adds three
        /// lines: the word with an ellipsis, the remaining seconds, and the scanner type name.
        /// </summary>
        private void SetText()
        {
            StringBuilder statusText = new StringBuilder();
            if (_Simulate)
            {
                statusText.AppendFormat("{0}{1}", LT.Get("Simulate").ToUpper(), Environment.NewLine);
            }
            switch (_Status)
            {
                case RadarStatusEnum.Off:
                    statusText.AppendFormat("{0}{1}", LT.Get("Radar is off").ToUpper(), Environment.NewLine);
                    break;
                case RadarStatusEnum.Standby:
                    statusText.AppendFormat("{0}{1}", LT.Get("Radar is in standby").ToUpper(), Environment.NewLine);
                    break;
                case RadarStatusEnum.TestMode:
                    statusText.AppendFormat("{0}{1}", LT.Get("Test Mode").ToUpper(), Environment.NewLine);
                    break;
                case RadarStatusEnum.Ready:
                    if (_NoSpokes)
                    {
                        statusText.AppendFormat("{0}{1}", LT.Get("NoSpokesData").ToUpper(), Environment.NewLine);
                    }
                    break;
                case RadarStatusEnum.Warming:
                    string radarType = SharedModuleManager.RadarHandler.ScanerType.ToString("G");
                    // Keeps only the part of the scanner type name after its first underscore, so
                    // a name A_B becomes B. A name with no underscore, or one that starts with an
                    // underscore, stays whole.
                    int indexOfInderscore = radarType.IndexOf("_");
                    if (indexOfInderscore > 0)
                    {
                        radarType = radarType.Substring(indexOfInderscore + 1);
                    }
                    statusText.AppendFormat("{0}...{1}", LT.Get("Warming").ToUpper(), Environment.NewLine);
                    statusText.AppendFormat("{0} s{1}", _WarmingUpTime, Environment.NewLine);
                    statusText.AppendFormat("{0}", radarType);
                    break;
                case RadarStatusEnum.NoScanner:
                    statusText.AppendFormat("{0}{1}", LT.Get("No scanner").ToUpper(), Environment.NewLine);
                    break;
                case RadarStatusEnum.Detecting:
                    statusText.AppendFormat("{0}{1}", LT.Get("Detecting").ToUpper(), Environment.NewLine);
                    break;
                case RadarStatusEnum.NoData:
                    statusText.AppendFormat("{0}{1}", LT.Get("No radar data").ToUpper(), Environment.NewLine);
                    break;
            }            
            _Text = statusText.ToString();
        }
        /// <summary>
        /// Each setter holds the instance lock while it stores the value and rebuilds the text.
        /// Label takes the same lock, so it reads the text as of a completed rebuild.
        /// </summary>
        public int WarmingUpTime
        {
            get { lock (this) { return _WarmingUpTime; } }
            set
            {
                lock (this)
                {
                    _WarmingUpTime = value;
                    SetText();
                }
            }
        }
        public int OperationTime
        {
            get { lock (this) { return _OperationTime; } }
            set
            {
                lock (this)
                {
                    _OperationTime = value;
                    SetText();
                }
            }
        }
        public bool Simulate
        {
            get { lock (this) { return _Simulate; } }
            set
            {
                lock (this)
                {
                    _Simulate = value;
                    SetText();
                }
            }
        }
        public RadarStatusEnum Status
        {
            get { lock (this) { return _Status; } }
            set
            {
                lock (this)
                {
                    _Status = value;
                    SetText();
                }
            }
        }
        /// <summary>
        /// Starts switched on, unlike the other overlays. Status is assigned through its setter,
        /// which builds the text before the simulate flag is stored. Draw reassigns Status on every
        /// call, which rebuilds the text with the flag included.
        /// </summary>
        public NODATASymbol(Canvas canvas)
        {
            _Canvas = canvas;
            _On = true;
            RadarHandler radarHandler = SharedModuleManager.RadarHandler;
            Status = radarHandler.Status;
            _Simulate = radarHandler.IsInSimulateMode;
        }
		public bool Contains(IGlobeContext g, GlobePoint p)
		{
			return false;
		}

		public string Label
		{
			get { lock (this) { return _Text; } }
			set {}
		}

		public void Move(GlobePoint pos)
		{
		}

		/// <summary>
		/// Drops the canvas reference when the symbol is removed.
		/// </summary>
		public void OnRemove()
		{
			_Canvas = null;
		}

        /// <summary>
        /// Polls the radar handler on every draw, so the text follows the radar without anyone
        /// calling the setters. Nothing is drawn when the radar is Ready and spokes arrive.
        /// Otherwise the text is written in bold 16 pt Arial, one pixel inside the top-left of the
        /// visible clip, with a font that is created and disposed on each call.
        /// </summary>
        public void Draw(IGlobeContext g)
        {
            if (!_On)
            {
                return;
            }
            IGraphicsSettings prev = g.Save();

            RadarHandler radarHandler = SharedModuleManager.RadarHandler;
            _NoSpokes = radarHandler.NoSpokesData;
            Status = radarHandler.Status;
            if (_Status == RadarStatusEnum.Ready && !_NoSpokes)
            {
                return;
            }

            g.Pen = g.GetSharedPen(SharedGraphicalAttributes.RadarWarnings);
            g.Brush = g.GetSharedBrush(SharedGraphicalAttributes.Background);
            g.Font = new System.Drawing.Font("Arial", 16, FontStyle.Bold);

            SizeF labelSize = g.Graphics.MeasureString(_Text, g.Font);
			Point start = new Point();
			RectangleF rect = g.Graphics.VisibleClipBounds;
            start.X = Convert.ToInt32(rect.X + 1);
            start.Y = Convert.ToInt32(g.Graphics.VisibleClipBounds.Y + 1);

            g.Brush = g.GetSharedBrush(SharedGraphicalAttributes.RadarWarnings);
            g.Graphics.DrawString(Label, g.Font, g.Brush, start.X, start.Y, StringFormat.GenericDefault);
            g.Font.Dispose();
            g.Restore(prev);
        }

        public bool On
        {
            get { return _On; }
            set { _On = value; }
        }
    }
}
