// Stand-in for the third-party routed events: class and element handlers, and an event that
// bubbles from its element up the parents.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace Telerik.Windows
{
    public class RoutedEvent
    {
    }

    public class RoutedEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public static class EventManager
    {
        // The owner is a type for a class handler, else the element the handler was added to.
        private static readonly List<(object Owner, RoutedEvent Event, Delegate Handler, bool HandledEventsToo)> handlers = new();

        public static void RegisterClassHandler(Type classType, RoutedEvent routedEvent, Delegate handler)
        {
            handlers.Add((classType, routedEvent, handler, false));
        }

        public static void AddHandler(this UIElement element, RoutedEvent routedEvent, Delegate handler, bool handledEventsToo = false)
        {
            handlers.Add((element, routedEvent, handler, handledEventsToo));
        }

        /// <summary>
        /// At each element from this one up the parents, the class handlers for its type run
        /// first, then its own; a handled event reaches only handlers that asked for handled events
        /// too. A handler's exception comes out as it was thrown.
        /// </summary>
        internal static void RaiseEvent(this UIElement element, RoutedEvent routedEvent, RoutedEventArgs args)
        {
            for (DependencyObject current = element; current != null; current = (current as FrameworkElement)?.Parent)
            {
                var here = handlers
                    .Where(h => h.Event == routedEvent && (h.Owner is Type type ? type.IsInstanceOfType(current) : h.Owner == current))
                    .OrderBy(h => h.Owner is Type ? 0 : 1);
                foreach (var h in here)
                {
                    if (!args.Handled || h.HandledEventsToo)
                    {
                        h.Handler.Method.Invoke(h.Handler.Target, BindingFlags.DoNotWrapExceptions, null, new object[] { current, args }, null);
                    }
                }
            }
        }
    }
}
