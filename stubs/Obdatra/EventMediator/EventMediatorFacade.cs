// Stand-in for the suite's event mediator (Torrimex.Obdatra.EventMediator), written from the Radar application's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Torrimex.Obdatra.EventMediatorInterface;
using Torrimex.Toolkit.ExceptionManagement;

namespace Torrimex.Obdatra.EventMediator
{
    /// <summary>
    /// Publish/subscribe within the process. A subscriber's methods marked [EventHandler(typeof(X))] are called
    /// for each published X with the values of X's own public instance properties, in declaration order, as many
    /// as the method has parameters.
    /// </summary>
    public static class EventMediatorFacade
    {
        private static readonly object _lock = new object();
        private static readonly List<Registration> _registrations = new List<Registration>();

        /// <summary>Registers the subscriber's event handler methods, those of its base classes too.</summary>
        /// <param name="subscriber">the object whose [EventHandler] methods are called</param>
        /// <param name="onUIThread">true: the handlers run on the thread that subscribes (the UI thread); false: on the publishing thread</param>
        public static void Subscribe(object subscriber, bool onUIThread)
        {
            SynchronizationContext context = onUIThread ? SynchronizationContext.Current : null;
            int threadId = Thread.CurrentThread.ManagedThreadId;
            var found = new List<Registration>();
            for (Type type = subscriber.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                MethodInfo[] methods = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                foreach (MethodInfo method in methods)
                {
                    foreach (EventHandlerAttribute attribute in method.GetCustomAttributes(typeof(EventHandlerAttribute), false))
                    {
                        found.Add(new Registration(subscriber, method, attribute, context, threadId));
                    }
                }
            }
            lock (_lock)
            {
                _registrations.RemoveAll(r => ReferenceEquals(r.Subscriber, subscriber));
                _registrations.AddRange(found);
            }
        }

        /// <summary>Removes every handler of the subscriber.</summary>
        public static void Unsubscribe(object subscriber)
        {
            lock (_lock)
            {
                _registrations.RemoveAll(r => ReferenceEquals(r.Subscriber, subscriber));
            }
        }

        /// <summary>Calls every handler registered for the event's type.</summary>
        public static void Publish(object eventArgs)
        {
            if (eventArgs == null)
            {
                throw new ArgumentNullException("eventArgs");
            }
            Registration[] targets;
            lock (_lock)
            {
                targets = _registrations.Where(r => r.Attribute.EventType.IsInstanceOfType(eventArgs)).ToArray();
            }
            foreach (Registration registration in targets)
            {
                try
                {
                    registration.Deliver(eventArgs);
                }
                catch (Exception e)
                {
                    ExceptionManager.Publish(e);
                }
            }
        }

        private sealed class Registration
        {
            public readonly object Subscriber;
            public readonly MethodInfo Method;
            public readonly EventHandlerAttribute Attribute;
            private readonly SynchronizationContext _context;
            private readonly int _threadId;

            public Registration(object subscriber, MethodInfo method, EventHandlerAttribute attribute, SynchronizationContext context, int threadId)
            {
                Subscriber = subscriber;
                Method = method;
                Attribute = attribute;
                _context = context;
                _threadId = threadId;
            }

            public void Deliver(object eventArgs)
            {
                object[] arguments = Arguments(eventArgs);
                if (_context == null || Thread.CurrentThread.ManagedThreadId == _threadId)
                {
                    Invoke(arguments);
                }
                else if (Attribute.Synchronous)
                {
                    _context.Send(state => Invoke(arguments), null);
                }
                else
                {
                    _context.Post(state => Invoke(arguments), null);
                }
            }

            /// <summary>The values of the event class's own public instance properties, in declaration order, fitted to the handler's parameters.</summary>
            private object[] Arguments(object eventArgs)
            {
                ParameterInfo[] parameters = Method.GetParameters();
                PropertyInfo[] properties = Attribute.EventType
                    .GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                    .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                    .OrderBy(p => p.MetadataToken)
                    .ToArray();
                if (properties.Length < parameters.Length)
                {
                    throw new InvalidOperationException(string.Format(
                        "{0}.{1} takes {2} values but {3} carries {4}",
                        Method.DeclaringType.Name, Method.Name, parameters.Length, Attribute.EventType.Name, properties.Length));
                }
                var arguments = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                {
                    arguments[i] = Fit(properties[i].GetValue(eventArgs, null), parameters[i].ParameterType);
                }
                return arguments;
            }

            private static object Fit(object value, Type type)
            {
                if (value == null || type.IsInstanceOfType(value))
                {
                    return value;
                }
                if (type.IsEnum)
                {
                    return Enum.ToObject(type, value);
                }
                return Convert.ChangeType(value, type);
            }

            private void Invoke(object[] arguments)
            {
                try
                {
                    Method.Invoke(Subscriber, arguments);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionManager.Publish(e.InnerException ?? e);
                }
            }
        }
    }
}
