using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.Radar;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.RadarHost;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Radar.Tests
{
    /// <summary>The window that the host builds, used as a user uses it: menu buttons, keys and the mouse.</summary>
    internal sealed class RadarWindow : IDisposable
    {
        /// <summary>Builds the window with the radar as it starts: factory settings, in standby, no targets.</summary>
        public RadarWindow()
        {
            // The handler is shared through SharedModuleManager and outlives each window.
            // Resetting it and setting StandBy before the window is built keeps state from leaking
            // between tests, which is also why test parallelization is disabled.
            SharedModuleManager.RadarHandler.ResetToTheFactoryDefaultSetting();
            SharedModuleManager.RadarHandler.Status = RadarStatusEnum.StandBy;
            Window = Program.BuildWindow();
            Window.Show();
            // Shown and pumped so load and first-paint handlers have run before any test reads the
            // window.
            Pump();
        }

        public Program.HostWindow Window { get; }

        public RadarPaneForm Pane
        {
            get { return (RadarPaneForm)Window.Pane; }
        }

        public RadarCanvas Canvas
        {
            get { return Pane._Canvas; }
        }

        public SoftKeyMenu Menu
        {
            get { return Pane.ApplicationMenu; }
        }

        public MultiButton Button(string panel, string name)
        {
            return Menu.GetButton(panel, name);
        }

        public void Click(string panel, string name)
        {
            // Every action pumps afterwards, so handlers and timers queued by the click have run
            // before the test asserts.
            Button(panel, name).PerformClick();
            Pump();
        }

        public void Choose(string panel, string name, string value)
        {
            Button(panel, name).ChooseValue(value);
            Pump();
        }

        public void Key(Keys key)
        {
            Window.HandleKey(key);
            Pump();
        }

        public void Transmit()
        {
            Choose("MainPanel", "btnRadarOnOff", "Transmit");
        }

        /// <summary>The mouse button goes down at a pixel of the canvas, moves to another and comes up there.</summary>
        public void Drag(Point from, Point to)
        {
            // The protected Control handlers are invoked through reflection, so no real cursor,
            // screen position or focus is involved. Every event carries the left button and a
            // click count of 1.
            Mouse("OnMouseDown", from);
            Mouse("OnMouseMove", to);
            Mouse("OnMouseUp", to);
            Pump();
        }

        /// <summary>A click on the canvas at a pixel.</summary>
        public void ClickAt(Point at)
        {
            // A click is a drag of zero length: down, move and up at the same pixel.
            Drag(at, at);
        }

        /// <summary>A click on the canvas where it shows a position.</summary>
        public void ClickAt(GlobePoint position)
        {
            // ToDev uses the canvas's current context, so the pixel depends on the range and
            // centre in effect at the time of the click.
            ClickAt(Canvas.GetContext().ToDev(position));
        }

        private void Mouse(string handler, Point at)
        {
            typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Canvas, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0) });
        }

        public string StatusPanel(int index)
        {
            // As the tests use them, panel 0 shows the range, panel 1 the rings and panel 4 the
            // radar status.
            return Pane.infoStatusBar1.Panels[index].Text;
        }

        public T Shape<T>(string layer) where T : class, IShape
        {
            // Returns null when the layer holds no shape of that type; tests rely on this to check
            // that a target is gone.
            return Canvas.GetLayer(layer).FindAll().OfType<T>().FirstOrDefault();
        }

        /// <summary>Lets the window work for a while, long enough for the status bar's update timer.</summary>
        public static void Pump()
        {
            // Waits at least 600 ms, running DoEvents about every 10 ms, so each Click, Choose or
            // Key costs at least 0.6 s.
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 600)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        public void Dispose()
        {
            Window.Dispose();
            // Pumping after Dispose lets the close messages be handled before the next test builds
            // a new window.
            Pump();
        }
    }

    /// <summary>What the application publishes while it lives: ExceptionManager writes it to standard error.</summary>
    internal sealed class PublishedErrors : IDisposable
    {
        /// <summary>
        /// The writer in effect at construction is kept so Dispose can restore it. Text can still
        /// be read after Dispose.
        /// </summary>
        private readonly System.IO.TextWriter _stderr = Console.Error;
        private readonly System.IO.StringWriter _published = new System.IO.StringWriter();

        public PublishedErrors()
        {
            // From here on, everything written to Console.Error goes into the StringWriter until
            // Dispose.
            Console.SetError(_published);
        }

        public string Text
        {
            get { return _published.ToString(); }
        }

        public void Dispose()
        {
            Console.SetError(_stderr);
        }
    }
}
