// Stand-in for the suite's soft-key menu (Torrimex.Obdatra.Common.UI): button states and menu events, written from the Radar application's calls.
using System;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>What a user may do with a soft-key button. Names the callers use for one state share its value.</summary>
    public enum ButtonState
    {
        Normal = 0,
        Enabled = 0,
        Active = 0,
        Disabled = 1,
        Inactive = 1,
        Hidden = 2,
        Hide = 2
    }

    /// <summary>Whether the user's keys work the soft-key menu or the pane.</summary>
    public enum UIMode
    {
        Menu,
        Pane
    }

    public interface IMultiButton
    {
    }

    /// <summary>A button changed: <see cref="EventTemplate"/> is the chosen value (a child button) or the button itself.</summary>
    public class MultiChangedEventArgs : EventArgs
    {
        public MultiChangedEventArgs(MultiButton eventTemplate)
        {
            EventTemplate = eventTemplate;
        }

        public MultiButton EventTemplate { get; private set; }
    }

    /// <summary>A button's slider moved to <see cref="NewValue"/>.</summary>
    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(float newValue)
        {
            NewValue = newValue;
        }

        public float NewValue { get; private set; }
    }

    public delegate void MultiChangedEventHandler(object sender, MultiChangedEventArgs e);

    public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs e);

    public delegate void MultiClickedEventHandler(object sender, EventArgs e);
}
