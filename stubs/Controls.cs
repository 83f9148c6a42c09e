// Stands in for the phone: Silverlight's panels, text, lists, templates and shapes. They hold their
// values and children; PhoneHost reads them to show the screen as text.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using Portable.Xaml;
using Portable.Xaml.Markup;

namespace System.Windows.Controls
{
    public enum Orientation { Vertical, Horizontal }

    /// <summary>A list whose items get their owner as parent.</summary>
    public class OwnedCollection<T> : Collection<T>
    {
        readonly DependencyObject owner;
        internal OwnedCollection(DependencyObject owner) { this.owner = owner; }
        protected override void InsertItem(int index, T item) { FrameworkElement.Adopt(item, owner); base.InsertItem(index, item); }
        protected override void RemoveItem(int index) { FrameworkElement.Adopt(this[index], null); base.RemoveItem(index); }
        protected override void ClearItems() { foreach (var item in this) FrameworkElement.Adopt(item, null); base.ClearItems(); }
    }

    public class UIElementCollection : OwnedCollection<UIElement> { internal UIElementCollection(DependencyObject owner) : base(owner) { } }
    public class ItemCollection : OwnedCollection<object> { internal ItemCollection(DependencyObject owner) : base(owner) { } }

    public class Control : FrameworkElement
    {
        public Brush Background { get; set; }
        public Brush Foreground { get; set; }
        public FontFamily FontFamily { get; set; }
        public double FontSize { get; set; }
        public HorizontalAlignment HorizontalContentAlignment { get; set; }
    }

    [ContentProperty("Content")]
    public class ContentControl : Control
    {
        object content;
        public object Content
        {
            get => content;
            set { Adopt(content, null); content = value; Adopt(value, this); }
        }
        internal override IEnumerable<UIElement> LogicalChildren => Content is UIElement e ? new[] { e } : Enumerable.Empty<UIElement>();
    }

    public class UserControl : ContentControl { }

    [ContentProperty("Children")]
    public class Panel : FrameworkElement
    {
        public Panel() { Children = new UIElementCollection(this); }
        public UIElementCollection Children { get; }
        public Brush Background { get; set; }
        internal override IEnumerable<UIElement> LogicalChildren => Children;
    }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class RowDefinition { public GridLength Height { get; set; } }
    /// <summary>
    /// Has no Width, unlike Silverlight's ColumnDefinition, so columns here carry no sizes.
    /// </summary>
    public class ColumnDefinition { }

    public class Grid : Panel
    {
        public static readonly DependencyProperty RowProperty = new DependencyProperty("Row", 0);
        public static readonly DependencyProperty ColumnProperty = new DependencyProperty("Column", 0);
        public Collection<RowDefinition> RowDefinitions { get; } = new Collection<RowDefinition>();
        public Collection<ColumnDefinition> ColumnDefinitions { get; } = new Collection<ColumnDefinition>();
        public static int GetRow(FrameworkElement element) => (int)element.GetValue(RowProperty);
        public static void SetRow(FrameworkElement element, int value) => element.SetValue(RowProperty, value);
        public static int GetColumn(FrameworkElement element) => (int)element.GetValue(ColumnProperty);
        public static void SetColumn(FrameworkElement element, int value) => element.SetValue(ColumnProperty, value);
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty("Left", 0.0);
        public static readonly DependencyProperty TopProperty = new DependencyProperty("Top", 0.0);
        public static double GetLeft(UIElement element) => (double)element.GetValue(LeftProperty);
        public static void SetLeft(UIElement element, double length) => element.SetValue(LeftProperty, length);
        public static double GetTop(UIElement element) => (double)element.GetValue(TopProperty);
        public static void SetTop(UIElement element, double length) => element.SetValue(TopProperty, length);
    }

    public class TextBlock : FrameworkElement
    {
        public static readonly DependencyProperty TextProperty = new DependencyProperty("Text", "");
        public string Text
        {
            get => GetValue(TextProperty)?.ToString();
            set => SetValue(TextProperty, value);
        }
        public TextAlignment TextAlignment { get; set; }
        public TextWrapping TextWrapping { get; set; }
        public FontFamily FontFamily { get; set; }
        public double FontSize { get; set; }
        public Brush Foreground { get; set; }
    }

    [ContentProperty("Items")]
    public class ItemsControl : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = new DependencyProperty("ItemsSource");
        public ItemsControl() { Items = new ItemCollection(this); }
        public ItemCollection Items { get; }
        /// <summary>
        /// Here the source may be set while Items holds items, and ShownItems then shows only the
        /// source; Silverlight throws when both are used.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }
        public DataTemplate ItemTemplate { get; set; }
        public ItemsPanelTemplate ItemsPanel { get; set; }

        /// <summary>The items shown: the bound source, else the items added.</summary>
        internal IList<object> ShownItems => ItemsSource?.Cast<object>().ToList() ?? Items.ToList();

        /// <summary>An element item stands for itself; any other item through the item template.</summary>
        internal override IEnumerable<UIElement> LogicalChildren => ShownItems.Select(item =>
        {
            if (item is UIElement element) return element;
            // Each read builds new content from the template, with no ListBoxItem around it, so
            // anything set on that content is lost by the next read; Silverlight generates each
            // item's container once.
            var content = (FrameworkElement)ItemTemplate?.LoadContent() ?? new TextBlock { Text = item?.ToString() };
            content.DataContext = item;
            content.Parent = this;
            return content;
        }).ToList();

        /// <summary>The item that one of LogicalChildren shows.</summary>
        internal object ItemFor(UIElement container) => Items.Contains(container) ? container : ((FrameworkElement)container).DataContext;
    }

    /// <summary>
    /// Raises no SelectionChanged event, unlike Silverlight's ListBox.
    /// </summary>
    public class ListBox : ItemsControl
    {
        public static readonly DependencyProperty SelectedItemProperty = new DependencyProperty("SelectedItem");
        public static readonly DependencyProperty SelectedIndexProperty = new DependencyProperty("SelectedIndex", -1);

        public object SelectedItem
        {
            get
            {
                if (HasValue(SelectedItemProperty)) return GetValue(SelectedItemProperty);
                var index = GetValue(SelectedIndexProperty) as int? ?? -1;
                var items = ShownItems;
                return index >= 0 && index < items.Count ? items[index] : null;
            }
            // Setting clears the index, so SelectedIndexProperty reads -1 afterwards, where
            // Silverlight moves the index to the item's place.
            set { ClearValue(SelectedIndexProperty); ClearValue(SelectedItemProperty); SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Read-only and always the selected item; Silverlight's SelectedValue can be set and
        /// follows SelectedValuePath.
        /// </summary>
        public object SelectedValue => SelectedItem;
    }

    public class ListBoxItem : ContentControl { }

    public class ItemsPanelTemplate : FrameworkTemplate { }

    /// <summary>Keeps its content as XAML nodes and builds a new copy on each LoadContent.</summary>
    [ContentProperty("Template")]
    public class FrameworkTemplate
    {
        [XamlDeferLoad(typeof(TemplateLoader), typeof(UIElement))]
        public XamlNodeList Template { get; set; }

        public DependencyObject LoadContent()
        {
            var writer = new XamlObjectWriter(Template.Writer.SchemaContext);
            XamlServices.Transform(Template.GetReader(), writer);
            return (DependencyObject)writer.Result;
        }
    }

    internal class TemplateLoader : XamlDeferringLoader
    {
        public override object Load(XamlReader xamlReader, IServiceProvider serviceProvider)
        {
            var nodes = new XamlNodeList(xamlReader.SchemaContext);
            XamlServices.Transform(xamlReader, nodes.Writer);
            return nodes;
        }

        public override XamlReader Save(object value, IServiceProvider serviceProvider) => ((XamlNodeList)value).GetReader();
    }
}

namespace System.Windows
{
    public class DataTemplate : Controls.FrameworkTemplate { }
}

namespace System.Windows.Shapes
{
    public class Rectangle : FrameworkElement
    {
        public Media.Brush Fill { get; set; }
    }
}
