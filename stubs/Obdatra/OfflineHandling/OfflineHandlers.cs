// Stand-in for the suite's offline command handling (Torrimex.Obdatra.OfflineHandling), written from the Radar application's calls.
using System;
using Torrimex.Obdatra.Common.UI;

namespace Torrimex.Obdatra.OfflineHandling
{
    // The suite wraps menu handlers so that, while the network is down, a validation message shows instead.
    // This program runs on one station whose network is always there: each wrapper gives back the handler itself.

    /// <summary>The validation message a wrapped handler would show while offline.</summary>
    public enum ValidationMessage
    {
        Target
    }

    public sealed class OfflineHandlingMultiChangedEventHandler
    {
        public OfflineHandlingMultiChangedEventHandler(MultiChangedEventHandler handler, bool showMessage)
        {
            EventHandler = handler;
        }

        public OfflineHandlingMultiChangedEventHandler(MultiChangedEventHandler handler, ValidationMessage message)
        {
            EventHandler = handler;
        }

        public MultiChangedEventHandler EventHandler { get; private set; }
    }

    public sealed class OfflineHandlingMultiClickedEventHandler
    {
        public OfflineHandlingMultiClickedEventHandler(MultiClickedEventHandler handler, bool showMessage)
        {
            EventHandler = handler;
        }

        public MultiClickedEventHandler EventHandler { get; private set; }
    }

    public sealed class OfflineHandlingValueChangedEventHandler
    {
        public OfflineHandlingValueChangedEventHandler(ValueChangedEventHandler handler, bool showMessage)
        {
            EventHandler = handler;
        }

        public ValueChangedEventHandler EventHandler { get; private set; }
    }

    public sealed class OfflineHandlingEventHandler
    {
        public OfflineHandlingEventHandler(EventHandler handler, bool showMessage)
        {
            EventHandler = handler;
        }

        public EventHandler EventHandler { get; private set; }
    }
}
