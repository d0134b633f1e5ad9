// Stand-in for the suite's soft-key menu (Torrimex.Obdatra.Common.UI): the menu control and its panels, written from the Radar application's calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torrimex.Toolkit.ExceptionManagement;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>One panel of a soft-key menu: its buttons, top to bottom.</summary>
    public sealed class SoftKeyPanel : FlowLayoutPanel
    {
        internal SoftKeyPanel(string name, IEnumerable<MultiButton> buttons)
        {
            Name = name;
            Buttons = buttons.ToList();
            Dock = DockStyle.Fill;
            FlowDirection = FlowDirection.TopDown;
            WrapContents = false;
            AutoScroll = true;
            foreach (MultiButton button in Buttons)
            {
                var view = new Button { Size = new Size(150, 46), Tag = button };
                view.Click += ViewClick;
                view.GotFocus += (sender, e) => LastFocus = (Control)sender;
                Controls.Add(view);
                button.View = view;
            }
        }

        /// <summary>The button of this panel that last had the focus.</summary>
        public Control LastFocus { get; private set; }

        internal List<MultiButton> Buttons { get; private set; }

        private static void ViewClick(object sender, EventArgs e)
        {
            try
            {
                ((MultiButton)((Control)sender).Tag).PerformClick();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
            }
        }
    }

    /// <summary>
    /// A soft-key menu: named panels of buttons, one shown at a time, and under them the editor of the
    /// button whose slider or up/down stepper is open (with OK, Cancel and Close).
    /// </summary>
    public sealed class SoftKeyMenu : UserControl
    {
        private readonly List<SoftKeyPanel> _panels;
        private readonly Panel _editor = new Panel();
        private readonly Label _editorValue = new Label();
        private readonly TrackBar _slider = new TrackBar();
        private readonly ContextMenuStrip _values = new ContextMenuStrip();
        private Button _up;
        private Button _down;
        private bool _available = true;
        private bool _updatingSlider;

        internal SoftKeyMenu(string name, IEnumerable<SoftKeyPanel> panels)
        {
            Name = name;
            Width = 170;
            _panels = panels.ToList();
            foreach (MultiButton button in _panels.SelectMany(p => p.Buttons))
            {
                button.Menu = this;
                button.Refresh();
            }
            BuildEditor();
            SetCurrentPanel(_panels[0].Name);
        }

        public SoftKeyPanel CurrentPanel { get; private set; }

        public string CurrentPanelName
        {
            get { return CurrentPanel.Name; }
        }

        /// <summary>True while a button's slider or stepper is open over the panel.</summary>
        public bool HasSubpanel
        {
            get { return Editing != null; }
        }

        /// <summary>When false, no button can be used.</summary>
        public bool Available
        {
            get { return _available; }
            set
            {
                _available = value;
                foreach (MultiButton button in _panels.SelectMany(p => p.Buttons))
                {
                    button.Refresh();
                }
            }
        }

        internal MultiButton Editing { get; private set; }

        public void SetCurrentPanel(string panelName)
        {
            SoftKeyPanel panel = _panels.Find(p => p.Name == panelName);
            if (panel == null)
            {
                throw new ArgumentException("The menu " + Name + " has no panel " + panelName, "panelName");
            }
            if (Editing != null)
            {
                Editing.CloseEditor();
            }
            if (panel == CurrentPanel)
            {
                return;
            }
            // the focus moves with the panel: a focused button that goes away would take the keys with it
            bool hadFocus = CurrentPanel != null && CurrentPanel.ContainsFocus;
            SuspendLayout();
            if (CurrentPanel != null)
            {
                Controls.Remove(CurrentPanel);
            }
            CurrentPanel = panel;
            Controls.Add(panel);
            panel.BringToFront();
            ResumeLayout();
            if (hadFocus)
            {
                InitFocus();
            }
        }

        public MultiButton GetButton(string panelName, string buttonName)
        {
            SoftKeyPanel panel = _panels.Find(p => p.Name == panelName);
            return panel == null ? null : panel.Buttons.Find(b => b.Name == buttonName);
        }

        /// <summary>The button of that name on the current panel, else the first one on any panel.</summary>
        public MultiButton GetButton(string buttonName)
        {
            return CurrentPanel.Buttons.Find(b => b.Name == buttonName)
                ?? _panels.SelectMany(p => p.Buttons).FirstOrDefault(b => b.Name == buttonName);
        }

        public void InitFocus()
        {
            Control focus = CurrentPanel.LastFocus
                ?? CurrentPanel.Buttons.Where(b => b.Visible && b.Usable).Select(b => (Control)b.View).FirstOrDefault();
            if (focus != null)
            {
                focus.Focus();
            }
        }

        internal void OfferValues(MultiButton button)
        {
            if (!button.View.IsHandleCreated)
            {
                return;
            }
            _values.Items.Clear();
            for (int i = 0; i < button.Children.Count; i++)
            {
                string data = button.Children[i].DomainData;
                var item = new ToolStripMenuItem(button.Children[i].Caption) { Checked = i == button.CurrentSelectedChildIndex };
                item.Click += (sender, e) => Act(() => button.ChooseValue(data));
                _values.Items.Add(item);
            }
            _values.Show(button.View, new Point(button.View.Width, 0));
        }

        internal void OpenEditor(MultiButton button)
        {
            Editing = button;
            RefreshEditor();
            _editor.Visible = true;
        }

        internal void CloseEditorView()
        {
            Editing = null;
            _editor.Visible = false;
        }

        internal void RefreshEditor()
        {
            MultiButton button = Editing;
            _slider.Visible = button.IsSlider;
            _up.Visible = _down.Visible = button.IsUpDown;
            if (!button.IsSlider)
            {
                _editorValue.Text = button.Caption + ": " + button.UpDownValue;
                return;
            }
            float step = SliderStep(button);
            _updatingSlider = true;
            _slider.Maximum = Math.Max(1, (int)Math.Round(button.SliderMaximum / step));
            _slider.LargeChange = Math.Max(1, (int)Math.Round(button.SliderLargeChange / step));
            _slider.TickFrequency = Math.Max(1, (int)Math.Round(button.SliderSmallTickFrequency / step));
            _slider.Value = Math.Max(0, Math.Min(_slider.Maximum, (int)Math.Round(button.SliderValue / step)));
            _updatingSlider = false;
            _editorValue.Text = button.Caption + ": " + button.SliderValue + button.SliderSmallTickSuffix;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _values.Dispose();
                foreach (SoftKeyPanel panel in _panels.Where(p => p != CurrentPanel))
                {
                    panel.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private static float SliderStep(MultiButton button)
        {
            return button.SliderSmallChange > 0 ? button.SliderSmallChange : 1;
        }

        private void BuildEditor()
        {
            _editor.Dock = DockStyle.Bottom;
            _editor.Height = 128;
            _editor.Visible = false;
            _editorValue.SetBounds(2, 2, 160, 22);
            _editorValue.TextAlign = ContentAlignment.MiddleCenter;
            _slider.SetBounds(2, 26, 160, 44);
            _slider.ValueChanged += SliderMoved;
            _slider.MouseUp += (sender, e) => ActOnEditing(b => b.OnSlideDone());
            _editor.Controls.Add(_editorValue);
            _editor.Controls.Add(_slider);
            _up = AddEditorButton("Up", 2, 28, 79, b => b.Step(true));
            _down = AddEditorButton("Down", 83, 28, 79, b => b.Step(false));
            AddEditorButton("OK", 2, 80, 52, b => b.PressOK());
            AddEditorButton("Cancel", 56, 80, 52, b => b.PressCancel());
            AddEditorButton("Close", 110, 80, 52, b => b.CloseEditor());
            Controls.Add(_editor);
        }

        private Button AddEditorButton(string text, int x, int y, int width, Action<MultiButton> action)
        {
            var button = new Button { Text = text };
            button.SetBounds(x, y, width, 42);
            button.Click += (sender, e) => ActOnEditing(action);
            _editor.Controls.Add(button);
            return button;
        }

        private void SliderMoved(object sender, EventArgs e)
        {
            if (!_updatingSlider)
            {
                ActOnEditing(b => b.OnSlide((float)Math.Round(_slider.Value * SliderStep(b), 3)));
            }
        }

        private void ActOnEditing(Action<MultiButton> action)
        {
            Act(() =>
            {
                if (Editing != null)
                {
                    action(Editing);
                }
            });
        }

        private static void Act(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
            }
        }
    }
}
