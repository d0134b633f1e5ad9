// Stand-in for the suite's application container (the application base), written from the Radar application's calls.
using Torrimex.Obdatra.Applications.Common;

namespace Torrimex.Obdatra.Applications
{
    /// <summary>An application plugged into the container, which asks it for its pane.</summary>
    public abstract class ApplicationBase
    {
        private PaneBaseControl _pane;

        public abstract void Initialise();

        public virtual AppUnavailableReason GetAppUnavailableReason(ChangePaneContentsEventArgs paneArgs)
        {
            return AppUnavailableReason.None;
        }

        /// <summary>The container gets the application's pane: the cached one, or a new one that is initialised.</summary>
        public PaneBaseControl GetPane(ChangePaneContentsEventArgs paneArgs)
        {
            if (_pane != null && !_pane.IsDisposed && _pane.CacheThisPane)
            {
                return _pane;
            }
            _pane = DeliverPaneChild(paneArgs);
            _pane.Available = GetAppUnavailableReason(paneArgs) == AppUnavailableReason.None;
            _pane.InitialisePane();
            return _pane;
        }

        protected abstract PaneBaseControl DeliverPaneChild(ChangePaneContentsEventArgs paneArgs);
    }
}
