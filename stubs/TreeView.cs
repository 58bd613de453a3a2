// Stand-in for the third-party tree view: one container per item, made from the template that the
// item template selector picks, following the ObservableCollection it shows.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Builds one RadTreeViewItem for each item when ItemsSource is set and again on each
    /// collection change. Each item's header is made from the template the selector picks, and a
    /// hierarchical template also gives the item its own children from the bound property.
    /// </summary>
    public abstract class DataTemplateSelector
    {
        public abstract DataTemplate SelectTemplate(object item, DependencyObject container);
    }

    public class HierarchicalDataTemplate : DataTemplate
    {
        public Binding ItemsSource { get; set; }
    }

    public class ItemsControl : Control
    {
        private IEnumerable itemsSource;

        public List<RadTreeViewItem> Containers { get; } = new List<RadTreeViewItem>();

        public DataTemplateSelector ItemTemplateSelector { get; set; }

        public IEnumerable ItemsSource
        {
            get
            {
                return this.itemsSource;
            }

            set
            {
                this.itemsSource = value;
                if (value is INotifyCollectionChanged collection)
                {
                    collection.CollectionChanged += this.OnItemsChanged;
                }

                this.OnItemsChanged(value, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        // The parent item, or the tree for a root.
        public static ItemsControl ItemsControlFromItemContainer(DependencyObject container)
        {
            return (container as FrameworkElement)?.Parent as ItemsControl;
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                this.Containers.Clear();
                foreach (object item in this.itemsSource)
                {
                    this.Containers.Add(this.CreateContainer(item));
                }
            }

            if (e.OldItems != null)
            {
                this.Containers.RemoveAt(e.OldStartingIndex);
            }

            if (e.NewItems != null)
            {
                this.Containers.Insert(e.NewStartingIndex, this.CreateContainer(e.NewItems[0]));
            }
        }

        private RadTreeViewItem CreateContainer(object item)
        {
            var container = new RadTreeViewItem { DataContext = item, Parent = this, ItemTemplateSelector = this.ItemTemplateSelector };
            DataTemplate template = this.ItemTemplateSelector?.SelectTemplate(item, container);
            container.Header = template == null ? item : template.LoadContent(item);
            if (template is HierarchicalDataTemplate hierarchical)
            {
                container.ItemsSource = (IEnumerable)hierarchical.ItemsSource.Evaluate(item);
            }

            return container;
        }
    }

    public class RadTreeView : ItemsControl
    {
    }

    public class RadTreeViewItem : ItemsControl
    {
        public object Header { get; set; }

        public bool IsExpanded { get; set; }
    }
}
