// Stand-in for the Windows Phone platform: the XAML loader behind Application.LoadComponent. It reads a
// .xaml file from the app's embedded resources and builds the stand-in elements that it names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace WindowsPhone
{
    internal class XamlLoader
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>
        /// The stand-in element types by their XAML names; an element of another type is walked through.
        /// </summary>
        static readonly Dictionary<string, Type> types = typeof(XamlLoader).Assembly.GetExportedTypes()
            .Where(t => !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null
                && (typeof(DependencyObject).IsAssignableFrom(t) || t.Namespace == "Microsoft.Phone.Shell"))
            .ToDictionary(t => t.Name);

        readonly object component;
        readonly FrameworkElement root;

        XamlLoader(object component)
        {
            this.component = component;
            root = component as FrameworkElement;
        }

        internal static XDocument Read(Assembly assembly, string name)
        {
            using (Stream stream = assembly.GetManifestResourceStream(name))
            {
                if (stream == null)
                {
                    throw new IOException(assembly.GetName().Name + " holds no resource " + name);
                }
                return XDocument.Load(stream);
            }
        }

        /// <summary>
        /// Loads "/Assembly;component/Name.xaml" into the component that its x:Class names.
        /// </summary>
        internal static void Load(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            XElement xaml = Read(component.GetType().Assembly, path.Substring(path.IndexOf("component/") + 10)).Root;
            XamlLoader loader = new XamlLoader(component);
            loader.SetAttributes(xaml, component);
            loader.AddChildren(xaml, component, loader.root);
        }

        void AddChildren(XElement element, object parent, FrameworkElement parentElement)
        {
            foreach (XElement child in element.Elements())
            {
                Type type;
                if (child.Name.LocalName.Contains('.') || !types.TryGetValue(child.Name.LocalName, out type))
                {
                    AddChildren(child, parent, parentElement);
                    continue;
                }
                object created = Activator.CreateInstance(type);
                FrameworkElement createdElement = created as FrameworkElement;
                if (createdElement != null)
                {
                    createdElement.Parent = parentElement;
                }
                if (parent is VisualStateGroup group)
                {
                    group.States.Add((VisualState)created);
                }
                else if (parent is VisualState state)
                {
                    state.Storyboard = (Storyboard)created;
                }
                else if (parent is ApplicationBar bar)
                {
                    bar.Buttons.Add(created);
                }
                if (created is VisualStateGroup createdGroup)
                {
                    root.StateGroups.Add(createdGroup);
                }
                else if (created is ApplicationBar createdBar)
                {
                    ((PhoneApplicationPage)component).ApplicationBar = createdBar;
                }
                SetAttributes(child, created);
                AddChildren(child, created, createdElement ?? parentElement);
            }
        }

        /// <summary>
        /// Keeps x:Name; sets string, number and bool properties; hooks events to the component's handlers;
        /// binds TextBox.Text. Other markup extensions (the phone's theme resources) are skipped.
        /// </summary>
        void SetAttributes(XElement element, object target)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                string value = attribute.Value;
                if (attribute.Name == X + "Name")
                {
                    root.Names[value] = target;
                }
                else if (attribute.IsNamespaceDeclaration || attribute.Name.Namespace != XNamespace.None || name.Contains('.'))
                {
                    continue;
                }
                // Only a TextBox's Text is bound in this stub, and the text between "{Binding" and
                // "}" is taken whole as the path, so "{Binding Path=X}" would give the path
                // "Path=X"; the platform binds any dependency property and reads Path, Mode and
                // Converter separately.
                if (value.StartsWith("{Binding") && name == "Text" && target is TextBox box)
                {
                    box.BindingPath = value.Substring(8, value.Length - 9).Trim();
                    root.Bindings.Add(box);
                    box.Bind();
                    continue;
                }
                if (value.StartsWith("{"))
                {
                    continue;
                }
                EventInfo targetEvent = target.GetType().GetEvent(name);
                if (targetEvent != null)
                {
                    MethodInfo handler = component.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (handler == null)
                    {
                        throw new InvalidOperationException(component.GetType().Name + " has no handler " + value + " for " + name);
                    }
                    targetEvent.AddEventHandler(target, Delegate.CreateDelegate(targetEvent.EventHandlerType, component, handler));
                    continue;
                }
                PropertyInfo property = target.GetType().GetProperty(name);
                Type type = property == null ? null : Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                // A colour, enum, thickness or other typed attribute is left unset in this stub,
                // while the platform converts such strings through its type converters.
                if (property != null && property.CanWrite && (type == typeof(string) || type == typeof(double) || type == typeof(bool)))
                {
                    property.SetValue(target, Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
                }
            }
        }
    }
}
