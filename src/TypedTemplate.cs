/*
 * Pairs a short type name with the DataTemplate that TypeTemplateSelector returns for items of
 * that type.
 */
using System.Windows;
using Telerik.Windows.Controls;
using System.Windows.Markup;

namespace DragDropGridToTreeView
{
    [ContentProperty("DataTemplate")]
    public class TypedTemplate
    {
        public string TypeName { get; set; }

        public DataTemplate DataTemplate { get; set; }
    }
}
