// Stands in for the rest of Silverlight's System.Windows that this app calls: elements with
// their properties, DataContext and bindings, event arguments, the dispatcher, MessageBox and
// the browser page's script.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
        public object OriginalSource { get; internal set; }
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        internal ApplicationUnhandledExceptionEventArgs(Exception exception) { ExceptionObject = exception; }
        public Exception ExceptionObject { get; }
        public bool Handled { get; set; }
    }

    public class Dispatcher
    {
        internal readonly Queue<Action> Posted = new();

        // The work runs once the host has finished the current input.
        public void BeginInvoke(Action a) => Posted.Enqueue(a);
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();
        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public static class MessageBox
    {
        /// <summary>
        /// Prints the text instead of showing Silverlight's modal dialog, and returns nothing,
        /// where Silverlight's Show returns a MessageBoxResult.
        /// </summary>
        public static void Show(string messageBoxText) => Console.WriteLine(messageBoxText);
    }

    public class DependencyProperty
    {
        internal DependencyProperty(Type propertyType, object defaultValue) { PropertyType = propertyType; DefaultValue = defaultValue; }
        internal Type PropertyType { get; }
        internal object DefaultValue { get; }
    }

    public class FrameworkElement
    {
        private readonly Dictionary<DependencyProperty, object> values = new();
        private readonly Dictionary<DependencyProperty, BindingExpression> bindings = new();
        private object dataContext;

        public string Name { get; set; }
        /// <summary>
        /// Width and Height start at 0 here; Silverlight's start at double.NaN, meaning automatic
        /// size.
        /// </summary>
        public double Width { get; set; }
        public double Height { get; set; }
        public Visibility Visibility { get; set; }
        public FrameworkElement Parent { get; internal set; }
        public event EventHandler<ValidationErrorEventArgs> BindingValidationError;

        /// <summary>
        /// Unset, it is the parent's; setting it shows the new source in the bindings below.
        /// </summary>
        public object DataContext
        {
            get { return dataContext ?? Parent?.DataContext; }
            set { dataContext = value; UpdateTargets(); }
        }

        internal virtual IEnumerable<FrameworkElement> LogicalChildren => Enumerable.Empty<FrameworkElement>();

        public object GetValue(DependencyProperty dp) => values.TryGetValue(dp, out var value) ? value : dp.DefaultValue;

        public void SetValue(DependencyProperty dp, object value) => values[dp] = value;

        public BindingExpression GetBindingExpression(DependencyProperty dp) => bindings.GetValueOrDefault(dp);

        /// <summary>
        /// Returns nothing, where Silverlight's SetBinding returns the new BindingExpressionBase.
        /// </summary>
        public void SetBinding(DependencyProperty dp, Binding binding) => (bindings[dp] = new BindingExpression(this, dp, binding)).UpdateTarget();

        public object FindName(string name) =>
            Name == name ? this : LogicalChildren.Select(child => child.FindName(name)).FirstOrDefault(found => found != null);

        internal void OnBindingValidationError(ValidationErrorEventArgs e) => BindingValidationError?.Invoke(this, e);

        private void UpdateTargets()
        {
            foreach (var binding in bindings.Values) binding.UpdateTarget();
            foreach (var child in LogicalChildren) child.UpdateTargets();
        }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public class HtmlWindow
    {
        // There is no browser page: the script is printed where the page's script errors would show.
        public object Eval(string code)
        {
            Console.WriteLine(code);
            return null;
        }
    }
}
