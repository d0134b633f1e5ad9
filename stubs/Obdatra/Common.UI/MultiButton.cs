// Stand-in for the suite's soft-key menu (Torrimex.Obdatra.Common.UI): one soft-key button, written from the Radar application's calls.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>
    /// A soft-key button: a caption with a value text under it. A button either does something when
    /// clicked, or offers values (its children), or opens a slider or an up/down stepper with OK and Cancel.
    /// Each user action raises the event that the menu definition wired to one of the controller's handlers:
    /// click, change (a value chosen, a step, or a plain click), slide, slideDone (slider let go), ok, cancel, close.
    /// The public action methods do what the user's mouse does, and nothing when the user could not do it.
    /// </summary>
    public sealed class MultiButton : IMultiButton
    {
        internal readonly List<MultiButton> Children = new List<MultiButton>();
        internal readonly Dictionary<string, Delegate> Handlers = new Dictionary<string, Delegate>();
        internal bool IsSlider;
        internal bool IsUpDown;
        internal SoftKeyMenu Menu;
        internal Button View;

        private string _additionalText = string.Empty;
        private ButtonState _state = ButtonState.Normal;
        private bool _notImplemented;
        private int _selected = -1;
        private float _sliderValue;
        private string _upDownValue = string.Empty;

        internal MultiButton(string name, string caption, string domainData)
        {
            Name = name;
            Caption = caption;
            DomainData = domainData;
            SliderMaximum = 100;
            SliderSmallChange = 1;
            SliderLargeChange = 10;
            SliderSmallTickFrequency = 10;
            SliderSmallTickSuffix = string.Empty;
        }

        public string Name { get; private set; }

        public string Caption { get; private set; }

        public string DomainData { get; set; }

        public string AdditionalButtonText
        {
            get { return _additionalText; }
            set { _additionalText = value ?? string.Empty; Refresh(); }
        }

        public ButtonState State
        {
            get { return _state; }
            set { _state = value; Refresh(); }
        }

        public bool NotImplemented
        {
            get { return _notImplemented; }
            set { _notImplemented = value; Refresh(); }
        }

        public bool Visible
        {
            get { return _state != ButtonState.Hidden; }
        }

        public int CurrentSelectedChildIndex
        {
            get { return _selected; }
            set
            {
                _selected = value >= 0 && value < Children.Count ? value : -1;
                if (_selected >= 0)
                {
                    AdditionalButtonText = Children[_selected].Caption;
                }
            }
        }

        public float SliderValue
        {
            get { return _sliderValue; }
            set { _sliderValue = value; Refresh(); }
        }

        public float SliderMaximum { get; set; }

        public float SliderSmallChange { get; set; }

        public float SliderLargeChange { get; set; }

        public float SliderSmallTickFrequency { get; set; }

        public string SliderSmallTickSuffix { get; set; }

        public string UpDownValue
        {
            get { return _upDownValue; }
            set { _upDownValue = value ?? string.Empty; Refresh(); }
        }

        /// <summary>True while this button's slider or stepper is open.</summary>
        public bool IsEditing
        {
            get { return Menu != null && Menu.Editing == this; }
        }

        internal bool Usable
        {
            get { return _state == ButtonState.Normal && !_notImplemented && (Menu == null || Menu.Available); }
        }

        public IList<MultiButton> GetChildren()
        {
            return Children.AsReadOnly();
        }

        public MultiButton GetChildAtIndex(int index)
        {
            return Children[index];
        }

        /// <summary>Shows the value: the child whose DomainData it is becomes the selected one, else the text itself shows.</summary>
        public void SetValue(string value)
        {
            DomainData = value;
            _selected = Children.FindIndex(c => c.DomainData == value);
            AdditionalButtonText = _selected >= 0 ? Children[_selected].Caption : value;
        }

        public static void SetValue(MultiButton button, string value)
        {
            if (button != null)
            {
                button.SetValue(value);
            }
        }

        public static void SetOnOff(MultiButton button, bool on)
        {
            SetValue(button, on ? "On" : "Off");
        }

        public static void SetOff(MultiButton button)
        {
            SetValue(button, "Off");
        }

        /// <summary>The user clicks the button.</summary>
        public void PerformClick()
        {
            if (!Usable || CloseOpenEditor())
            {
                return;
            }
            Raise("click", EventArgs.Empty);
            if (Children.Count > 0)
            {
                Menu.OfferValues(this);
            }
            else if (IsSlider || IsUpDown)
            {
                Menu.OpenEditor(this);
            }
            else
            {
                Raise("change", new MultiChangedEventArgs(this));
            }
        }

        /// <summary>The user chooses the value whose DomainData is given.</summary>
        public void ChooseValue(string domainData)
        {
            int index = Children.FindIndex(c => c.DomainData == domainData);
            if (!Usable || index < 0)
            {
                return;
            }
            CloseOpenEditor();
            SetValue(domainData);
            Raise("change", new MultiChangedEventArgs(Children[index]));
        }

        /// <summary>The user drags the open slider to the value and lets it go.</summary>
        public void Slide(float value)
        {
            if (OnSlide(value))
            {
                OnSlideDone();
            }
        }

        /// <summary>The user steps the open stepper up or down once.</summary>
        public void Step(bool up)
        {
            if (IsEditing && IsUpDown)
            {
                DomainData = (up ? "UP" : "DOWN") + "|1";
                Raise("change", new MultiChangedEventArgs(this));
            }
        }

        public void PressOK()
        {
            if (IsEditing)
            {
                Menu.CloseEditorView();
                Raise("ok", new MultiChangedEventArgs(this));
            }
        }

        public void PressCancel()
        {
            if (IsEditing)
            {
                Menu.CloseEditorView();
                Raise("cancel", EventArgs.Empty);
            }
        }

        /// <summary>The open slider or stepper closes without OK or Cancel.</summary>
        public void CloseEditor()
        {
            if (IsEditing)
            {
                Menu.CloseEditorView();
                Raise("close", EventArgs.Empty);
            }
        }

        internal bool OnSlide(float value)
        {
            if (!IsEditing || !IsSlider)
            {
                return false;
            }
            SliderValue = Math.Max(0, Math.Min(SliderMaximum, value));
            Raise("slide", new ValueChangedEventArgs(SliderValue));
            return true;
        }

        internal void OnSlideDone()
        {
            Raise("slideDone", new ValueChangedEventArgs(SliderValue));
        }

        /// <summary>Closes the open slider or stepper of the menu; true if it was this button's.</summary>
        private bool CloseOpenEditor()
        {
            MultiButton editing = Menu.Editing;
            if (editing != null)
            {
                editing.CloseEditor();
            }
            return editing == this;
        }

        private void Raise(string eventName, EventArgs e)
        {
            Delegate handler;
            if (!Handlers.TryGetValue(eventName, out handler))
            {
                return;
            }
            if (handler is MultiChangedEventHandler)
            {
                ((MultiChangedEventHandler)handler)(this, e as MultiChangedEventArgs ?? new MultiChangedEventArgs(this));
            }
            else if (handler is ValueChangedEventHandler)
            {
                ((ValueChangedEventHandler)handler)(this, e as ValueChangedEventArgs ?? new ValueChangedEventArgs(SliderValue));
            }
            else if (handler is MultiClickedEventHandler)
            {
                ((MultiClickedEventHandler)handler)(this, e);
            }
            else
            {
                ((EventHandler)handler)(this, e);
            }
        }

        internal void Refresh()
        {
            if (View != null)
            {
                View.Text = _additionalText.Length > 0 ? Caption + "\n" + _additionalText : Caption;
                View.Visible = Visible;
                View.Enabled = Usable;
            }
            if (IsEditing)
            {
                Menu.RefreshEditor();
            }
        }
    }
}
