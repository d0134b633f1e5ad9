// Stand-in for the suite's application container (Torrimex.Obdatra.Applications.Common): the controller base, written from the Radar application's calls.
using System;
using Torrimex.Obdatra.Common.UI;

namespace Torrimex.Obdatra.Applications.Common
{
    /// <summary>An application's controller: it sets up the pane's menu and dialogs and handles their events.</summary>
    public abstract class ControllerBase : IDisposable
    {
        protected PaneBaseControl _pane;

        private bool _sliderActive;

        public abstract void SetUpApplicationMenu(Torrimex.Obdatra.UI.MenuController menuController);

        public virtual void SetUpDialogs(Torrimex.Obdatra.UI.MenuController menuController)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>Puts the button's slider at the value it opens with.</summary>
        protected void InitSlider(MultiButton button, float value)
        {
            button.SliderValue = value;
        }

        /// <summary>From now on the slider's moves count, until <see cref="CancelSlider"/>.</summary>
        protected void StartSlider()
        {
            _sliderActive = true;
        }

        protected void CancelSlider()
        {
            _sliderActive = false;
        }

        /// <summary>Whether a slider move still counts (the slider was started and not cancelled).</summary>
        protected bool SliderStillActive(ValueChangedEventArgs e)
        {
            return _sliderActive;
        }

        /// <summary>A menu handler that closes the pane's top dialog.</summary>
        protected void PaneCloseDialog(object sender, MultiChangedEventArgs e)
        {
            _pane.CloseDialog();
        }
    }
}
