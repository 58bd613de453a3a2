// Stand-in for the third-party drag-and-drop manager, with the mouse's part: one drag from a source
// element to a destination element raises the events a user's drag raises.
using System.Windows;

namespace Telerik.Windows.Controls.DragDrop
{
    public enum DragStatus
    {
        DragQuery,
        DropSourceQuery,
        DropDestinationQuery,
        DropComplete,
        DragComplete
    }

    public class ArrowCue : FrameworkElement
    {
    }

    public class DragVisualCue : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class DragDropOptions
    {
        public DragStatus Status { get; set; }

        public FrameworkElement Source { get; set; }

        public FrameworkElement Destination { get; set; }

        public object Payload { get; set; }

        public DragVisualCue DragCue { get; set; }

        public ArrowCue ArrowCue { get; set; }
    }

    public class DragDropEventArgs : RoutedEventArgs
    {
        public DragDropOptions Options { get; internal set; }
    }

    public class DragDropQueryEventArgs : DragDropEventArgs
    {
        public bool QueryResult { get; set; }
    }

    public static class RadDragAndDropManager
    {
        public static readonly RoutedEvent DragQueryEvent = new RoutedEvent();
        public static readonly RoutedEvent DropQueryEvent = new RoutedEvent();
        public static readonly RoutedEvent DragInfoEvent = new RoutedEvent();
        public static readonly RoutedEvent DropInfoEvent = new RoutedEvent();

        public static ArrowCue GenerateArrowCue()
        {
            return new ArrowCue();
        }

        public static DragVisualCue GenerateVisualCue()
        {
            return new DragVisualCue();
        }

        /// <summary>
        /// Asks the source whether it can be dragged; if so, asks the destination and then the
        /// source whether the drop may happen, and when both accept, completes it on the
        /// destination and then on the source.
        /// </summary>
        public static DragDropOptions Drag(FrameworkElement source, FrameworkElement destination)
        {
            var options = new DragDropOptions { Source = source, Destination = destination, Status = DragStatus.DragQuery };
            if (Query(source, DragQueryEvent, options))
            {
                options.Status = DragStatus.DropDestinationQuery;
                bool destinationAccepts = Query(destination, DropQueryEvent, options);
                options.Status = DragStatus.DropSourceQuery;
                bool sourceAccepts = Query(source, DragQueryEvent, options);
                if (destinationAccepts && sourceAccepts)
                {
                    options.Status = DragStatus.DropComplete;
                    destination.RaiseEvent(DropInfoEvent, new DragDropEventArgs { Options = options });
                    options.Status = DragStatus.DragComplete;
                    source.RaiseEvent(DragInfoEvent, new DragDropEventArgs { Options = options });
                }
            }

            return options;
        }

        private static bool Query(FrameworkElement element, RoutedEvent routedEvent, DragDropOptions options)
        {
            var args = new DragDropQueryEventArgs { Options = options };
            element.RaiseEvent(routedEvent, args);
            return args.QueryResult;
        }
    }
}
