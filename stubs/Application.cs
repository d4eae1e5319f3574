// Stands in for Silverlight's Application and its loading of XAML: only the members this app
// calls. The plug-in's part of starting it is done by PluginHost.
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        public FrameworkElement RootVisual { get; set; }
        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        internal void OnStartup() => Startup?.Invoke(this, new StartupEventArgs());
        internal void OnExit() => Exit?.Invoke(this, EventArgs.Empty);
        internal void OnUnhandledException(ApplicationUnhandledExceptionEventArgs e) => UnhandledException?.Invoke(this, e);

        /// <summary>
        /// Loads the XAML file embedded in the component's assembly under that name onto the
        /// component: elements, attributes, events hooked to the component's methods, bindings.
        /// </summary>
        public static void LoadComponent(object component, string resource)
        {
            using (var stream = component.GetType().Assembly.GetManifestResourceStream(resource))
            {
                Fill(component, XElement.Load(stream), component);
            }
        }

        private static object Fill(object target, XElement xaml, object root)
        {
            foreach (var attribute in xaml.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.LocalName != "Class"))
            {
                string[] name = attribute.Name.LocalName.Split('.');
                string value = attribute.Value;
                var handler = target.GetType().GetEvent(name[0]);
                if (name.Length == 2)
                {
                    // An attached property such as Grid.Row.
                    var dp = Property(ElementType(name[0]), name[1]);
                    ((FrameworkElement)target).SetValue(dp, FromText(value, dp.PropertyType));
                }
                else if (handler != null)
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, root, value));
                else if (value.StartsWith("{Binding"))
                    ((FrameworkElement)target).SetBinding(Property(target.GetType(), name[0]), ParseBinding(value));
                else
                {
                    var property = target.GetType().GetProperty(name[0]);
                    property.SetValue(target, FromText(value, property.PropertyType));
                }
            }
            foreach (var child in xaml.Elements())
            {
                string[] name = child.Name.LocalName.Split('.');
                if (name.Length == 2)
                {
                    // A property element such as Grid.RowDefinitions adds its items to that collection.
                    foreach (var item in child.Elements())
                        ((IList)target.GetType().GetProperty(name[1]).GetValue(target)).Add(Create(item, root));
                }
                else if (target is Panel panel)
                    panel.Children.Add((FrameworkElement)Create(child, root));
                else
                    target.GetType().GetProperty("Content").SetValue(target, Create(child, root));
            }
            return target;
        }

        private static object Create(XElement xaml, object root) =>
            Fill(Activator.CreateInstance(ElementType(xaml.Name.LocalName)), xaml, root);

        private static Type ElementType(string name) => typeof(Panel).Assembly.GetType("System.Windows.Controls." + name, true);

        private static DependencyProperty Property(Type owner, string name) =>
            (DependencyProperty)owner.GetField(name + "Property").GetValue(null);

        /// <summary>
        /// Only enum names, colour names that are properties of Colors, and types
        /// Convert.ChangeType handles are read here; Silverlight's XAML also takes hex colours such
        /// as #FFFF0000, which fail in this stub.
        /// </summary>
        private static object FromText(string value, Type type) =>
            type.IsEnum ? Enum.Parse(type, value)
            : type == typeof(SolidColorBrush) ? new SolidColorBrush((Color)typeof(Colors).GetProperty(value).GetValue(null))
            : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);

        // {Binding Path, Setting=Value, ...}
        private static Binding ParseBinding(string markup)
        {
            // The path must come first and unnamed; Silverlight also accepts Path=Name, which this
            // stub takes as the path text itself.
            var parts = markup.Trim('{', '}').Substring("Binding".Length).Split(',');
            var binding = new Binding(parts[0].Trim());
            foreach (var setting in parts.Skip(1).Select(p => p.Split('=')))
            {
                var property = typeof(Binding).GetProperty(setting[0].Trim());
                property.SetValue(binding, FromText(setting[1].Trim(), property.PropertyType));
            }
            return binding;
        }
    }
}
