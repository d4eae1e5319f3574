// Stands in for Silverlight's System.Windows.Data: the Binding written in XAML and the
// expression that moves its value between a control and the DataContext.
using System.Globalization;
using System.Reflection;
using System.Windows.Controls;

namespace System.Windows.Data
{
    public enum BindingMode { OneWay, TwoWay }

    public enum UpdateSourceTrigger { Default, Explicit }

    public class Binding
    {
        public Binding(string path) { Path = path; }
        public string Path { get; }
        public BindingMode Mode { get; set; }
        public UpdateSourceTrigger UpdateSourceTrigger { get; set; }
        public bool ValidatesOnExceptions { get; set; }
        public bool NotifyOnValidationError { get; set; }
    }

    public class BindingExpression
    {
        private readonly FrameworkElement target;
        private readonly DependencyProperty property;
        private readonly Binding binding;
        private ValidationError error;

        internal BindingExpression(FrameworkElement target, DependencyProperty property, Binding binding)
        {
            this.target = target;
            this.property = property;
            this.binding = binding;
        }

        private PropertyInfo Source => target.DataContext.GetType().GetProperty(binding.Path);

        internal void UpdateTarget()
        {
            if (target.DataContext != null)
                target.SetValue(property, Convert.ChangeType(Source.GetValue(target.DataContext), property.PropertyType, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Sets the source property to the target's value converted to its type. With
        /// ValidatesOnExceptions a failed conversion or setter becomes a validation error.
        /// </summary>
        public void UpdateSource()
        {
            try
            {
                Source.SetValue(target.DataContext, Convert.ChangeType(target.GetValue(property), Source.PropertyType, CultureInfo.InvariantCulture));
            }
            catch (Exception e) when (binding.ValidatesOnExceptions)
            {
                error = new ValidationError(e is TargetInvocationException ? e.InnerException : e);
                Notify(ValidationErrorEventAction.Added);
                return;
            }
            if (error != null)
            {
                Notify(ValidationErrorEventAction.Removed);
                error = null;
            }
        }

        // NotifyOnValidationError raises BindingValidationError on the target, then on each parent.
        private void Notify(ValidationErrorEventAction action)
        {
            var args = new ValidationErrorEventArgs { Action = action, Error = error, OriginalSource = target };
            if (binding.NotifyOnValidationError)
                for (var element = target; element != null; element = element.Parent)
                    element.OnBindingValidationError(args);
        }
    }
}
