// Stand-in for the Silverlight 4 runtime: one-way data binding, value converters and data templates.
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using SilverlightStandIn;

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public enum BindingMode { OneWay, OneTime, TwoWay }

    public class Binding
    {
        public Binding() { }
        public Binding(string path) { Path = path; }
        public string Path { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        /// <summary>
        /// Mode is never read here, so a TwoWay binding writes nothing back to its source and a
        /// OneTime binding still refreshes on PropertyChanged, unlike Silverlight.
        /// </summary>
        public BindingMode Mode { get; set; }
    }

    /// <summary>One binding on one element's property: it reads the inherited DataContext and is
    /// refreshed when the source raises PropertyChanged for its path (or for all, with a null name).</summary>
    internal sealed class BindingExpression
    {
        private readonly FrameworkElement _target;
        private readonly PropertyInfo _property;
        private readonly Binding _binding;
        private INotifyPropertyChanged _source;

        public BindingExpression(FrameworkElement target, PropertyInfo property, Binding binding)
        {
            _target = target; _property = property; _binding = binding;
        }

        public void Refresh()
        {
            object context = _target.DataContext;
            if (!ReferenceEquals(context, _source))
            {
                if (_source != null) _source.PropertyChanged -= SourceChanged;
                _source = context as INotifyPropertyChanged;
                if (_source != null) _source.PropertyChanged += SourceChanged;
            }
            if (context == null) return;
            object value = context;
            if (!string.IsNullOrEmpty(_binding.Path) && _binding.Path != ".")
                foreach (var part in _binding.Path.Split('.'))
                    value = value?.GetType().GetProperty(part)?.GetValue(value);
            if (_binding.Converter != null)
                value = _binding.Converter.Convert(value, _property.PropertyType, _binding.ConverterParameter, CultureInfo.CurrentCulture);
            if (value != null && !_property.PropertyType.IsInstanceOfType(value))
                value = value is string ? XamlLoader.ConvertString((string)value, _property.PropertyType)
                    : System.Convert.ChangeType(value, Nullable.GetUnderlyingType(_property.PropertyType) ?? _property.PropertyType, CultureInfo.InvariantCulture);
            _property.SetValue(_target, value);
        }

        /// <summary>
        /// Only the DataContext object is watched, so a change raised by an object further along a
        /// dotted path does not refresh the target, unlike Silverlight, which listens at each step
        /// of the path.
        /// </summary>
        private void SourceChanged(object sender, PropertyChangedEventArgs e)
        {
            string first = (_binding.Path ?? "").Split('.')[0];
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == first) Refresh();
        }
    }
}

namespace System.Windows
{
    /// <summary>The XAML of one item's look, made anew for each item.</summary>
    public class DataTemplate : DependencyObject
    {
        internal XElement Xml;
        internal XamlLoader.Context Context;
        public DependencyObject LoadContent() { return (DependencyObject)XamlLoader.LoadTemplate(this); }
    }
}
