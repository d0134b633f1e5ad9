// Stand-in for the suite's event mediator interface (Torrimex.Obdatra.EventMediatorInterface), written from the Radar application's calls.
using System;

namespace Torrimex.Obdatra.EventMediatorInterface
{
    /// <summary>Marks a method that the event mediator calls for each published event of the given type.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class EventHandlerAttribute : Attribute
    {
        public EventHandlerAttribute(Type eventType)
            : this(eventType, false)
        {
        }

        /// <param name="eventType">the published event class</param>
        /// <param name="synchronous">true: a publisher on another thread waits until the handler has run on the UI thread</param>
        public EventHandlerAttribute(Type eventType, bool synchronous)
        {
            EventType = eventType;
            Synchronous = synchronous;
        }

        public Type EventType { get; private set; }

        public bool Synchronous { get; private set; }
    }
}
