/*
 * Picks a DataTemplate by comparing the item's short runtime type name, without its namespace,
 * with each TypedTemplate's TypeName in list order. The first match wins, and null is returned
 * when nothing matches. The ContentProperty attribute lets the templates be written directly
 * inside the selector in XAML.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Telerik.Windows.Controls;
using System.Windows.Markup;

namespace DragDropGridToTreeView
{
    [ContentProperty("TypedTemplates")]
    public class TypeTemplateSelector : DataTemplateSelector
    {
        public TypeTemplateSelector()
        {
            this.TypedTemplates = new List<TypedTemplate>();
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            string typeName = item.GetType().Name;
            foreach (TypedTemplate template in TypedTemplates)
            {
                if (template.TypeName == typeName)
                {
                    return template.DataTemplate;
                }
            }

            return null;
        }

        public IList TypedTemplates { get; private set; }
    }
}
