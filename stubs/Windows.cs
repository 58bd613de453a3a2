// Stand-in for the Silverlight runtime's element, application and dispatcher classes: only the
// members that the application, its XAML and the example use.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Xml.Linq;

namespace System.Windows
{
    /// <summary>
    /// Keeps only what the application and tests touch. Names registered by the XAML reader are
    /// looked up per root, and Application raises its events when the plug-in stub calls it.
    /// BeginInvoke queues actions that Plugin.Run drains, and attached Grid.Column values sit in a
    /// static table.
    /// </summary>
    public class DependencyObject
    {
    }

    public class UIElement : DependencyObject
    {
    }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public string Name { get; set; }

        public object DataContext { get; set; }

        public DependencyObject Parent { get; internal set; }

        public Dictionary<object, object> Resources { get; } = new Dictionary<object, object>();

        public object FindName(string name)
        {
            return this.names.GetValueOrDefault(name);
        }
    }

    // Holds its markup until an item is shown; bindings in it are read from that item.
    public class DataTemplate : DependencyObject
    {
        internal XElement content;

        internal object LoadContent(object item)
        {
            return new XamlReader(null, item).Create(this.content);
        }
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject { get; internal set; }

        public bool Handled { get; set; }
    }

    public class Application
    {
        public event EventHandler<StartupEventArgs> Startup;

        public event EventHandler Exit;

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public UIElement RootVisual { get; set; }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            using var stream = Assembly.Load(parts[0]).GetManifestResourceStream(parts[1]);
            new XamlReader(component, null).Fill(component, XElement.Load(stream));
        }

        internal void OnStartup()
        {
            this.Startup?.Invoke(this, new StartupEventArgs());
        }

        internal void OnExit()
        {
            this.Exit?.Invoke(this, EventArgs.Empty);
        }

        internal bool OnUnhandledException(Exception exception)
        {
            var args = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = exception };
            this.UnhandledException?.Invoke(this, args);
            return args.Handled;
        }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();

        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        internal readonly Queue<Action> queue = new Queue<Action>();

        public void BeginInvoke(Action action)
        {
            this.queue.Enqueue(action);
        }
    }
}

namespace System.Windows.Data
{
    public class Binding
    {
        public string Path { get; set; }

        internal object Evaluate(object source)
        {
            // Reads the property once from the source, with no path steps and no change tracking,
            // unlike Silverlight's Binding, which follows dotted paths and updates on change.
            return source.GetType().GetProperty(this.Path).GetValue(source);
        }
    }
}

namespace System.Windows.Markup
{
    public class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            this.Name = name;
        }

        public string Name { get; }
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
    }

    [ContentProperty("Content")]
    public class UserControl : Control
    {
        public UIElement Content { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class ColumnDefinition
    {
    }

    [ContentProperty("Children")]
    public class Grid : FrameworkElement
    {
        private static readonly Dictionary<UIElement, int> columns = new Dictionary<UIElement, int>();

        public List<UIElement> Children { get; } = new List<UIElement>();

        public List<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();

        public static int GetColumn(UIElement element)
        {
            return columns.GetValueOrDefault(element);
        }

        public static void SetColumn(UIElement element, int value)
        {
            columns[element] = value;
        }
    }
}

namespace System.Windows.Ink
{
    internal class Placeholder
    {
    }
}

namespace System.Windows.Media.Animation
{
    internal class Placeholder
    {
    }
}
