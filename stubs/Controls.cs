// Stands in for the controls of Silverlight's System.Windows.Controls that this app uses. Nothing
// lays out pixels, so sizes are kept as written.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public enum Orientation { Vertical, Horizontal }

    public class Control : FrameworkElement
    {
        public SolidColorBrush Background { get; set; }
    }

    public class UserControl : Control
    {
        private FrameworkElement content;

        public FrameworkElement Content
        {
            get { return content; }
            // Setting null throws here, because value.Parent is read; Silverlight's UserControl
            // accepts null content.
            set { content = value; value.Parent = this; }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren => new[] { content }.Where(c => c != null);
    }

    public class Button : Control
    {
        public object Content { get; set; }
        public event RoutedEventHandler Click;

        internal void OnClick() => Click?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class TextBox : Control
    {
        public static readonly DependencyProperty TextProperty = new DependencyProperty(typeof(string), "");

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }

    public class Panel : FrameworkElement
    {
        public Panel() { Children = new UIElementCollection(this); }
        public SolidColorBrush Background { get; set; }
        public UIElementCollection Children { get; }
        internal override IEnumerable<FrameworkElement> LogicalChildren => Children;
    }

    /// <summary>
    /// Keeps a panel's children in order and makes the panel their parent.
    /// </summary>
    public class UIElementCollection : Collection<FrameworkElement>
    {
        private readonly Panel owner;

        internal UIElementCollection(Panel owner) { this.owner = owner; }

        protected override void InsertItem(int index, FrameworkElement item)
        {
            // An element that already has a parent simply moves to this panel; Silverlight throws
            // when it is already another element's child.
            item.Parent = owner;
            base.InsertItem(index, item);
        }
    }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class Grid : Panel
    {
        public static readonly DependencyProperty RowProperty = new DependencyProperty(typeof(int), 0);
        public static readonly DependencyProperty ColumnProperty = new DependencyProperty(typeof(int), 0);
        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public List<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();
    }

    public class RowDefinition
    {
        /// <summary>
        /// This is a plain string, where Silverlight's RowDefinition.Height is a GridLength.
        /// </summary>
        public string Height { get; set; }
    }

    public class ColumnDefinition
    {
        public string Width { get; set; }
    }

    public static class ToolTipService
    {
        public static readonly DependencyProperty ToolTipProperty = new DependencyProperty(typeof(object), null);

        public static void SetToolTip(FrameworkElement element, object value) => element.SetValue(ToolTipProperty, value);
    }

    public enum ValidationErrorEventAction { Added, Removed }

    public class ValidationError
    {
        internal ValidationError(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
    }

    public class ValidationErrorEventArgs : RoutedEventArgs
    {
        public ValidationErrorEventAction Action { get; internal set; }
        public ValidationError Error { get; internal set; }
    }
}
