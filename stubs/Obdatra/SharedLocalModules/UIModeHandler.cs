// Stand-in for the suite's UI mode switch (Torrimex.Obdatra.SharedLocalModules), written from the Radar application's calls.

using System;
using Torrimex.Obdatra.Common.UI;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>Keeps whether the keys and the cursor work the soft-key menu or the pane; the pane follows ModeChanged.</summary>
    public class UIModeHandler
    {
        public UIMode Mode { get; private set; }

        /// <summary>Raised each time a mode is set and notified.</summary>
        public event EventHandler ModeChanged;

        public void SetMenuModeAndNotify()
        {
            SetModeAndNotify(UIMode.Menu);
        }

        public void SetPaneModeAndNotify()
        {
            SetModeAndNotify(UIMode.Pane);
        }

        private void SetModeAndNotify(UIMode mode)
        {
            Mode = mode;
            if (ModeChanged != null)
            {
                ModeChanged(this, EventArgs.Empty);
            }
        }
    }
}
