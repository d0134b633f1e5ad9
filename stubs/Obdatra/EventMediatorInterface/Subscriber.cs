// Stand-in for the suite's event mediator interface (Torrimex.Obdatra.EventMediatorInterface), written from the Radar application's calls.
using Torrimex.Obdatra.EventMediator;
using Torrimex.Toolkit.DisposableBase;

namespace Torrimex.Obdatra.EventMediatorInterface
{
    /// <summary>A base for objects whose [EventHandler] methods receive published events on the UI thread.</summary>
    public abstract class Subscriber : Disposable
    {
        /// <summary>Registers this object's [EventHandler] methods; call it on the UI thread.</summary>
        protected void Subscribe()
        {
            EventMediatorFacade.Subscribe(this, true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                EventMediatorFacade.Unsubscribe(this);
            }
            base.Dispose(disposing);
        }
    }
}
