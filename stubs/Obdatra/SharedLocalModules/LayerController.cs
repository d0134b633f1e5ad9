// Stand-in for the suite's layer controller base (Torrimex.Obdatra.SharedLocalModules), written from the Radar application's calls.
using Torrimex.Obdatra.EventMediatorInterface;
using Torrimex.Obdatra.EventMediatorPublishableEvents;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// The base of the controllers that keep layers of a canvas. When the radar stops transmitting the controller
    /// saves its state (hides or clears its symbols); when it transmits again the state is restored. A controller
    /// that subscribes gets the radar's status itself and refreshes its layers (clearing them when the radar transmits).
    /// </summary>
    public abstract class LayerController : Subscriber
    {
        /// <summary>The name of the controller's layer.</summary>
        protected string _Name;

        /// <summary>The message of the last error the controller met.</summary>
        protected string _LastError;

        private bool _stateSaved;

        /// <summary>Whether the controller's layer shows.</summary>
        public abstract bool Enable { get; set; }

        /// <summary>Puts the controller's layers and symbols on the canvas.</summary>
        public virtual void CreateLayers()
        {
        }

        /// <summary>Brings the created layers to their first state.</summary>
        public virtual void InitLayers()
        {
        }

        /// <summary>Called when the radar stops transmitting: the symbols that need the picture go.</summary>
        public virtual void SaveState()
        {
        }

        /// <summary>Called when the radar transmits again: the symbols come back.</summary>
        public virtual void RestoreState()
        {
        }

        /// <summary>The radar's status changed: saves or restores the state, between the two hooks.</summary>
        public void StatusChanged(RadarStatusEnum status)
        {
            BeforeStatusChanged(status);
            bool transmitting = status == RadarStatusEnum.Transmit;
            if (transmitting && _stateSaved)
            {
                _stateSaved = false;
                RestoreState();
            }
            else if (!transmitting && !_stateSaved)
            {
                _stateSaved = true;
                SaveState();
            }
            AfterStatusChanged(status);
        }

        protected virtual void BeforeStatusChanged(RadarStatusEnum status)
        {
        }

        protected virtual void AfterStatusChanged(RadarStatusEnum status)
        {
        }

        /// <summary>Brings the layers up to date; clear: the radar transmits, so what they showed before is stale.</summary>
        protected virtual void RefreshLayers(bool clear)
        {
        }

        [EventHandler(typeof(LocalStatusEventArgs))]
        private void OnRadarStatus(RadarStatusEnum status)
        {
            RefreshLayers(status == RadarStatusEnum.Transmit);
        }
    }
}
