// Stand-in for the suite's application container (Torrimex.Obdatra.Applications.Common): the pane base, written from the Radar application's calls.
using System.Collections.Generic;
using System.Windows.Forms;
using Torrimex.Obdatra.Common.Enumerations;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.Applications.Common
{
    /// <summary>
    /// An application's pane: <c>pnlPane</c> framed by four border panels, with the application's soft-key
    /// menu on its right and the open dialogs over <c>pnlPane</c>, the last opened on top.
    /// </summary>
    public class PaneBaseControl : UserControl
    {
        protected Panel pnlPane;
        protected Panel pnlBorderLeft;
        protected Panel pnlBorderRight;
        protected Panel pnlBorderTop;
        protected Panel pnlBorderBottom;
        protected HelpProvider _HelpProvider = new HelpProvider();
        protected FocusManager _PaneFocusManager = new FocusManager();
        protected PaneTheme _currentTheme = PaneTheme.Night;
        protected SoftKeyMenu _ApplicationMenu;
        protected ApplicationType _ApplicationType;

        private readonly Dictionary<string, NavDialog> _dialogs = new Dictionary<string, NavDialog>();
        private readonly List<NavDialog> _openDialogs = new List<NavDialog>();

        public PaneBaseControl()
        {
            pnlPane = new Panel { Name = "pnlPane", Dock = DockStyle.Fill };
            pnlBorderLeft = new Panel { Name = "pnlBorderLeft", Dock = DockStyle.Left, Width = 4 };
            pnlBorderRight = new Panel { Name = "pnlBorderRight", Dock = DockStyle.Right, Width = 4 };
            pnlBorderTop = new Panel { Name = "pnlBorderTop", Dock = DockStyle.Top, Height = 4 };
            pnlBorderBottom = new Panel { Name = "pnlBorderBottom", Dock = DockStyle.Bottom, Height = 4 };
            pnlPane.Controls.AddRange(new Control[] { pnlBorderLeft, pnlBorderRight, pnlBorderTop, pnlBorderBottom });
            Controls.Add(pnlPane);
        }

        public ControllerBase Controller { get; set; }

        /// <summary>The application's soft-key menu, shown on the pane's right.</summary>
        public SoftKeyMenu ApplicationMenu
        {
            get { return _ApplicationMenu; }
            set
            {
                if (_ApplicationMenu != null)
                {
                    Controls.Remove(_ApplicationMenu);
                }
                _ApplicationMenu = value;
                if (value != null)
                {
                    value.Dock = DockStyle.Right;
                    Controls.Add(value);
                }
            }
        }

        /// <summary>Whether the application can work (its servers and network are there).</summary>
        public bool Available { get; set; } = true;

        /// <summary>Whether the container keeps this pane to show it again.</summary>
        public virtual bool CacheThisPane
        {
            get { return true; }
        }

        public bool HasOpenDialogs
        {
            get { return _openDialogs.Count > 0; }
        }

        public NavDialog TopDialog
        {
            get { return HasOpenDialogs ? _openDialogs[_openDialogs.Count - 1] : null; }
        }

        public void RegisterDialog(NavDialog dialog)
        {
            _dialogs[dialog.Key] = dialog;
        }

        public void OpenDialog(string key)
        {
            Open(_dialogs[key]);
        }

        /// <summary>Closes the top dialog.</summary>
        public void CloseDialog()
        {
            if (HasOpenDialogs)
            {
                Close(TopDialog);
            }
        }

        /// <summary>Shows a message with two answers over the pane; the answer closes it and goes to the callback.</summary>
        public void ShowMessage(string title, string message, string okText, string cancelText, NavMessageResponseDelegate response)
        {
            NavMessageDialog dialog = null;
            dialog = new NavMessageDialog(title, message, okText, cancelText, (sender, e) =>
            {
                Close(dialog);
                dialog.Dispose();
                if (response != null)
                {
                    response(sender, e);
                }
            });
            Open(dialog);
        }

        /// <summary>The container makes this pane the active one.</summary>
        public virtual void ActivatePane()
        {
            SetFocusableControls();
        }

        public virtual void AppUIModeChanged(UIMode newMode)
        {
        }

        /// <summary>The container takes the pane away: its dialogs close.</summary>
        public virtual void Cleanup()
        {
            while (HasOpenDialogs)
            {
                CloseDialog();
            }
        }

        public virtual Canvas GetCanvas()
        {
            return null;
        }

        /// <summary>The container's key to centre the view on own ship.</summary>
        public virtual void ShowBoat()
        {
        }

        /// <summary>The container's key for the test values form.</summary>
        public virtual void ShowTestValuesInputform()
        {
        }

        /// <summary>The zoom keys (+/-); true when consumed. An open dialog takes them.</summary>
        public virtual bool ZoomEvent(Keys keyCode)
        {
            if (!HasOpenDialogs)
            {
                return false;
            }
            TopDialog.HandleZoomButton(keyCode);
            return true;
        }

        /// <summary>The arrow keys; true when consumed. An open dialog swallows them.</summary>
        public virtual bool PanEvent(Keys keyCode)
        {
            return HasOpenDialogs;
        }

        internal void InitialisePane()
        {
            InitialisePaneChild();
            RefreshTheme();
        }

        protected virtual void InitialisePaneChild()
        {
        }

        protected virtual void RefreshTheme()
        {
            pnlPane.BackColor = _currentTheme.GetColor("PaneBackColor");
            foreach (Panel border in new[] { pnlBorderLeft, pnlBorderRight, pnlBorderTop, pnlBorderBottom })
            {
                border.BackColor = _currentTheme.GetColor("PaneBorderColor");
            }
        }

        protected virtual void SetFocusableControls()
        {
            _PaneFocusManager.SetFocusableControls(true, HasOpenDialogs ? TopDialog : (Control)_ApplicationMenu);
        }

        /// <summary>Whether the pane shows its main menu, with no dialog over it.</summary>
        protected virtual bool ShowsMainMenu()
        {
            return !HasOpenDialogs;
        }

        protected void SetHelpTopic(string topic)
        {
            _HelpProvider.SetHelpKeyword(this, topic);
            _HelpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
        }

        private void Open(NavDialog dialog)
        {
            _openDialogs.Remove(dialog);
            _openDialogs.Add(dialog);
            if (dialog.Dock == DockStyle.None)
            {
                dialog.Location = new System.Drawing.Point(
                    (pnlPane.ClientSize.Width - dialog.Width) / 2, (pnlPane.ClientSize.Height - dialog.Height) / 2);
            }
            pnlPane.Controls.Add(dialog);
            dialog.BringToFront();
            SetFocusableControls();
        }

        private void Close(NavDialog dialog)
        {
            _openDialogs.Remove(dialog);
            pnlPane.Controls.Remove(dialog);
            SetFocusableControls();
        }
    }
}
