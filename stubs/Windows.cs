// Stands in for the phone: Silverlight's System.Windows core (application, elements, resources,
// bindings, message boxes), holding only what the app's code and XAML use. No layout or drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using Microsoft.Phone.Host;
using Portable.Xaml;
using Portable.Xaml.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation", "System.Windows")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation", "System.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation", "System.Windows.Data")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation", "System.Windows.Media")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation", "System.Windows.Shapes")]

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum TextAlignment { Center, Left, Right, Justify }
    public enum TextWrapping { NoWrap, Wrap }
    public enum GridUnitType { Auto, Pixel, Star }
    public enum MessageBoxButton { OK, OKCancel }
    public enum MessageBoxResult { None, OK, Cancel }

    public record struct Point(double X, double Y);

    [TypeConverter(typeof(ThicknessConverter))]
    public record struct Thickness(double Left, double Top, double Right, double Bottom)
    {
        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength) { }
    }

    [TypeConverter(typeof(GridLengthConverter))]
    public record struct GridLength(double Value, GridUnitType GridUnitType)
    {
        public GridLength(double pixels) : this(pixels, GridUnitType.Pixel) { }
        public static GridLength Auto => new GridLength(1, GridUnitType.Auto);
    }

    /// <summary>Turns an attribute's text into the value of one of the types below.</summary>
    internal abstract class TextConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) => Parse(((string)value).Trim());
        protected abstract object Parse(string text);
        protected static double Number(string text) => double.Parse(text, CultureInfo.InvariantCulture);
    }

    internal class ThicknessConverter : TextConverter
    {
        protected override object Parse(string text)
        {
            var n = text.Split(',').Select(Number).ToArray();
            return n.Length == 4 ? new Thickness(n[0], n[1], n[2], n[3]) : n.Length == 2 ? new Thickness(n[0], n[1], n[0], n[1]) : new Thickness(n[0]);
        }
    }

    internal class GridLengthConverter : TextConverter
    {
        protected override object Parse(string text)
        {
            if (text == "Auto") return GridLength.Auto;
            if (text.EndsWith("*")) return new GridLength(text == "*" ? 1 : Number(text.TrimEnd('*')), GridUnitType.Star);
            return new GridLength(Number(text));
        }
    }

    /// <summary>A property that can hold a local value or a binding; attached properties use it too.</summary>
    public class DependencyProperty
    {
        internal readonly string Name;
        internal readonly object DefaultValue;
        internal DependencyProperty(string name, object defaultValue = null) { Name = name; DefaultValue = defaultValue; }
    }

    public class DependencyObject
    {
        readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();
        readonly Dictionary<DependencyProperty, Binding> bindings = new Dictionary<DependencyProperty, Binding>();

        /// <summary>A bound property reads its source's current value each time.</summary>
        public object GetValue(DependencyProperty dp)
        {
            // SetValue here leaves an existing binding in place, so the binding goes on supplying
            // the value. In Silverlight, setting a local value replaces a one-way binding.
            if (bindings.TryGetValue(dp, out var binding)) return binding.ValueFor(this);
            return values.TryGetValue(dp, out var value) ? value : dp.DefaultValue;
        }

        /// <summary>A local value is read only while the property is not bound.</summary>
        public void SetValue(DependencyProperty dp, object value) { values[dp] = value; }
        public void ClearValue(DependencyProperty dp) { bindings.Remove(dp); values.Remove(dp); }
        internal bool HasValue(DependencyProperty dp) => values.ContainsKey(dp) || bindings.ContainsKey(dp);
        internal void Bind(DependencyProperty dp, Binding binding) { values.Remove(dp); bindings[dp] = binding; }
    }

    public class RoutedEventArgs : EventArgs { }
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
        public event EventHandler<GestureEventArgs> Tap;
        internal bool HasTapHandler => Tap != null;
        internal void RaiseTap(GestureEventArgs e) => Tap?.Invoke(this, e);
    }

    [RuntimeNameProperty("Name")]
    public class FrameworkElement : UIElement
    {
        public static readonly DependencyProperty DataContextProperty = new DependencyProperty("DataContext");
        ResourceDictionary resources;

        public string Name { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public Thickness Margin { get; set; }
        public Style Style { get; set; }
        public DependencyObject Parent { get; internal set; }
        public event RoutedEventHandler Loaded;

        /// <summary>Falls back to the application's resources, and those to the phone's theme.</summary>
        public ResourceDictionary Resources => resources ??= new ResourceDictionary(() => Application.Current?.Resources);

        /// <summary>Inherited from the parent unless set here.</summary>
        public object DataContext
        {
            get => HasValue(DataContextProperty) ? GetValue(DataContextProperty) : (Parent as FrameworkElement)?.DataContext;
            set => SetValue(DataContextProperty, value);
        }

        /// <summary>
        /// Returns nothing here, whereas Silverlight's SetBinding returns a BindingExpression.
        /// </summary>
        public void SetBinding(DependencyProperty dp, Binding binding) => Bind(dp, binding);

        public object FindName(string name) => Descendants(this).OfType<FrameworkElement>().FirstOrDefault(e => e.Name == name);

        /// <summary>The elements this one holds, in the order the screen shows them.</summary>
        internal virtual IEnumerable<UIElement> LogicalChildren => Enumerable.Empty<UIElement>();
        internal void RaiseLoaded() => Loaded?.Invoke(this, new RoutedEventArgs());

        internal static IEnumerable<UIElement> Descendants(UIElement element)
        {
            yield return element;
            if (element is FrameworkElement fe)
                foreach (var child in fe.LogicalChildren)
                    foreach (var d in Descendants(child)) yield return d;
        }

        internal static DependencyProperty Property(Type type, string name) =>
            (DependencyProperty)type.GetField(name + "Property", Reflection.BindingFlags.Public | Reflection.BindingFlags.Static | Reflection.BindingFlags.FlattenHierarchy).GetValue(null);

        internal static void Adopt(object child, DependencyObject parent)
        {
            if (child is FrameworkElement fe) fe.Parent = parent;
        }
    }

    /// <summary>A dictionary whose missing keys are looked up in its fallback.</summary>
    public class ResourceDictionary : Dictionary<object, object>
    {
        readonly Func<ResourceDictionary> fallback;
        public ResourceDictionary() { }
        internal ResourceDictionary(Func<ResourceDictionary> fallback) { this.fallback = fallback; }

        public new object this[object key]
        {
            get => TryGetValue(key, out var value) ? value : fallback?.Invoke()?[key];
            set => base[key] = value;
        }

        /// <summary>The key under which a resource is held here or in a fallback.</summary>
        internal object KeyOf(object resource) =>
            this.FirstOrDefault(pair => ReferenceEquals(pair.Value, resource)).Key ?? fallback?.Invoke()?.KeyOf(resource);
    }

    /// <summary>
    /// This stub's Style holds only TargetType, and nothing applies it to an element. Silverlight's
    /// Style carries setters that set the element's properties.
    /// </summary>
    public class Style
    {
        public Type TargetType { get; set; }
    }

    public class StaticResourceExtension : MarkupExtension
    {
        public StaticResourceExtension() { }
        public StaticResourceExtension(object resourceKey) { ResourceKey = resourceKey; }
        public object ResourceKey { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var root = ((IRootObjectProvider)serviceProvider.GetService(typeof(IRootObjectProvider)))?.RootObject;
            var resources = (root as FrameworkElement)?.Resources ?? Application.Current.Resources;
            return resources[ResourceKey] ?? throw new XamlException("Resource not found: " + ResourceKey);
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex) { ExceptionObject = ex; }
        public Exception ExceptionObject { get; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        public Application()
        {
            Current = this;
            Resources = new ResourceDictionary(() => PhoneHost.Theme);
        }

        public static Application Current { get; private set; }
        public ResourceDictionary Resources { get; }
        public UIElement RootVisual { get; set; }
        public SilverlightHost Host { get; } = new SilverlightHost();
        public IList ApplicationLifetimeObjects { get; } = new List<object>();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        internal bool HandleException(Exception ex)
        {
            var e = new ApplicationUnhandledExceptionEventArgs(ex);
            UnhandledException?.Invoke(this, e);
            return e.Handled;
        }

        /// <summary>Builds the component from the XAML embedded under "/Assembly;component/Path".</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            var path = resourceLocator.OriginalString.Split(";component/")[1];
            using var xaml = component.GetType().Assembly.GetManifestResourceStream(path)
                ?? throw new ArgumentException("No XAML resource " + resourceLocator);
            var context = new XamlSchemaContext();
            var reader = new XamlXmlReader(xaml, context, new XamlXmlReaderSettings { LocalAssembly = component.GetType().Assembly });
            XamlServices.Transform(reader, new XamlObjectWriter(context, new XamlObjectWriterSettings { RootObjectInstance = component }));
        }
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText) => Show(messageBoxText, "", MessageBoxButton.OK);
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button) =>
            PhoneHost.Current.ShowMessageBox(messageBoxText, caption, button);
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        /// <summary>
        /// Only stored here, and no counter is drawn. In Silverlight, setting it to true shows
        /// frame rate counters on the screen.
        /// </summary>
        public bool EnableFrameRateCounter { get; set; }
    }
}

namespace System.Windows.Data
{
    /// <summary>A one-way binding that reads its path from the target's DataContext when asked.</summary>
    public class Binding : MarkupExtension
    {
        public Binding() { }
        public Binding(string path) { Path = path; }
        public string Path { get; set; }

        internal object ValueFor(DependencyObject target)
        {
            var value = (target as FrameworkElement)?.DataContext;
            foreach (var name in (Path ?? "").Split('.', StringSplitOptions.RemoveEmptyEntries))
                value = value?.GetType().GetProperty(name)?.GetValue(value);
            return value;
        }

        /// <summary>In XAML, binds the property it stands on; the null it gives is set but not read.</summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var target = (IProvideValueTarget)serviceProvider.GetService(typeof(IProvideValueTarget));
            var element = (FrameworkElement)target.TargetObject;
            element.SetBinding(FrameworkElement.Property(element.GetType(), ((System.Reflection.MemberInfo)target.TargetProperty).Name), this);
            return null;
        }
    }
}

namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs { }
    public class MouseButtonEventArgs : RoutedEventArgs { }
}
