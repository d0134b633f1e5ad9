// The host's part of the suite's application container: it starts the Radar application as the container does,
// shows its pane with the soft-key menu in a window and routes the zoom, pan and test keys to the pane.
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.Applications.Radar;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UI;

namespace Torrimex.Obdatra.RadarHost
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(BuildWindow());
        }

        /// <summary>
        /// Builds the window: the shared modules (radar, tracker and own ship), the menu controller and the
        /// Radar application, whose pane is set up and shown with its menu.
        /// </summary>
        public static HostWindow BuildWindow()
        {
            // the shared modules are made on this, the UI thread: the spoke handler's timer runs on it
            RuntimeHelpers.RunClassConstructor(typeof(SharedModuleManager).TypeHandle);
            var menuController = new MenuController();
            var application = new RadarApplication();
            application.Initialise();

            PaneBaseControl pane = application.GetPane(new ChangePaneContentsEventArgs());
            pane.Controller.SetUpApplicationMenu(menuController);
            pane.Controller.SetUpDialogs(menuController);
            pane.Dock = DockStyle.Fill;

            var window = new HostWindow(pane);
            pane.ActivatePane();
            return window;
        }

        /// <summary>The window that shows the pane; the container's keys go to the pane.</summary>
        public sealed class HostWindow : Form
        {
            private readonly PaneBaseControl _pane;

            public HostWindow(PaneBaseControl pane)
            {
                _pane = pane;
                Text = "Radar";
                ClientSize = new Size(1024, 720);
                Controls.Add(pane);
            }

            public PaneBaseControl Pane
            {
                get { return _pane; }
            }

            /// <summary>
            /// Routes a key as the container does: + and - zoom, the arrows pan, F2 opens the test values form, Home shows own ship (ShowBoat).
            /// Returns false for a key that is not the container's.
            /// </summary>
            public bool HandleKey(Keys keyData)
            {
                switch (keyData)
                {
                    case Keys.Add:
                    case Keys.Oemplus:
                    case Keys.Shift | Keys.Oemplus:
                        return _pane.ZoomEvent(Keys.Add);
                    case Keys.Subtract:
                    case Keys.OemMinus:
                        return _pane.ZoomEvent(Keys.Subtract);
                    case Keys.Left:
                    case Keys.Right:
                    case Keys.Up:
                    case Keys.Down:
                        return _pane.PanEvent(keyData);
                    case Keys.F2:
                        _pane.ShowTestValuesInputform();
                        return true;
                    case Keys.Home:
                        _pane.ShowBoat();
                        return true;
                }
                return false;
            }

            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                return HandleKey(keyData) || base.ProcessCmdKey(ref msg, keyData);
            }
        }
    }
}
