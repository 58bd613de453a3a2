// Stand-in for Silverlight's XAML parser behind Application.LoadComponent and DataTemplate: reads
// what the application's .xaml files hold (elements of the default and clr-namespace namespaces,
// plain and attached attributes, x:Name, x:Key, property elements, content properties,
// {Binding Path} and {StaticResource Key}).
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Markup;
using System.Xml.Linq;

namespace System.Windows
{
    /// <summary>
    /// Builds objects from XAML by reflection. Create makes the element's type from its namespace
    /// and fills it, and Fill sets attributes and adds child elements. x:Name entries go into the
    /// root's name table for FindName. A DataTemplate keeps its first child unbuilt until
    /// LoadContent builds it with the item as the binding source.
    /// </summary>
    internal class XamlReader
    {
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        private readonly object root;
        private readonly object dataContext;

        internal XamlReader(object root, object dataContext)
        {
            this.root = root;
            this.dataContext = dataContext;
        }

        internal object Create(XElement element)
        {
            object instance = Activator.CreateInstance(TypeOf(element.Name));
            this.Fill(instance, element);
            return instance;
        }

        private static Type TypeOf(XName name)
        {
            string ns = name.NamespaceName;
            string[] namespaces = ns.StartsWith("clr-namespace:")
                ? new[] { ns.Substring(14).Split(';')[0] }
                : new[] { "System.Windows", "System.Windows.Controls" };
            return (from space in namespaces
                    from assembly in AppDomain.CurrentDomain.GetAssemblies()
                    select assembly.GetType(space + "." + name.LocalName)).First(t => t != null);
        }

        internal void Fill(object instance, XElement element)
        {
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                string[] parts = attribute.Name.LocalName.Split('.');
                if (attribute.Name.Namespace == Xaml)
                {
                    if (parts[0] == "Name")
                    {
                        ((FrameworkElement)instance).Name = attribute.Value;
                        ((FrameworkElement)this.root).names[attribute.Value] = instance;
                    }
                }
                else if (parts.Length == 2)
                {
                    MethodInfo setter = TypeOf(element.GetDefaultNamespace() + parts[0]).GetMethod("Set" + parts[1]);
                    setter.Invoke(null, new[] { instance, this.Value(attribute.Value, setter.GetParameters()[1].ParameterType) });
                }
                else
                {
                    PropertyInfo property = instance.GetType().GetProperty(parts[0]);
                    property.SetValue(instance, this.Value(attribute.Value, property.PropertyType));
                }
            }

            if (instance is DataTemplate template)
            {
                template.content = element.Elements().First();
                return;
            }

            foreach (XElement child in element.Elements())
            {
                string[] parts = child.Name.LocalName.Split('.');
                if (parts.Length == 2)
                {
                    foreach (XElement item in child.Elements())
                    {
                        this.Add(instance.GetType().GetProperty(parts[1]).GetValue(instance), item);
                    }
                }
                else
                {
                    PropertyInfo content = instance.GetType().GetProperty(instance.GetType().GetCustomAttribute<ContentPropertyAttribute>().Name);
                    if (content.GetValue(instance) is IList list)
                    {
                        this.Add(list, child);
                    }
                    else
                    {
                        content.SetValue(instance, this.Create(child));
                    }
                }
            }
        }

        private void Add(object collection, XElement item)
        {
            object value = this.Create(item);
            if (collection is IDictionary dictionary)
            {
                dictionary.Add(item.Attribute(Xaml + "Key").Value, value);
            }
            else
            {
                ((IList)collection).Add(value);
            }
        }

        private object Value(string text, Type type)
        {
            if (text.StartsWith("{StaticResource "))
            {
                // Keys are looked up only in the root's Resources, unlike Silverlight, which also
                // searches parent elements and the application's resources.
                return ((FrameworkElement)this.root).Resources[text.Substring(16).TrimEnd('}')];
            }

            if (text.StartsWith("{Binding "))
            {
                var binding = new Binding { Path = text.Substring(9).TrimEnd('}') };
                return type == typeof(Binding) ? binding : binding.Evaluate(this.dataContext);
            }

            return Convert.ChangeType(text, type);
        }
    }
}
