// Stands in for the phone itself: it launches the app, delivers gestures, runs the timers on its own
// clock, raises the app's lifetime events, answers message boxes, holds the dark theme's resources
// and shows the current page as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Host
{
    public class PhoneHost
    {
        /// <summary>One shown piece of text and the element that shows it; Raw is what a tap names.</summary>
        record Segment(string Text, UIElement Target, string Raw);

        internal static readonly ResourceDictionary Theme = new ResourceDictionary
        {
            ["PhoneTextNormalStyle"] = new Style(),
            ["PhoneTextTitle1Style"] = new Style(),
            ["PhoneTextTitle3Style"] = new Style(),
            ["PhoneTextLargeStyle"] = new Style(),
            ["PhoneTextExtraLargeStyle"] = new Style(),
            ["PhoneTextSubtleStyle"] = new Style(),
            ["PhoneAccentBrush"] = new SolidColorBrush(Color.FromArgb(255, 27, 161, 226)),
            ["PhoneChromeBrush"] = new SolidColorBrush(Color.FromArgb(255, 31, 31, 31)),
            ["PhoneForegroundBrush"] = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)),
            ["PhoneFontFamilyNormal"] = new FontFamily("Segoe WP"),
            ["PhoneFontSizeNormal"] = 20.0,
            ["PhoneDarkThemeVisibility"] = Visibility.Visible,
            ["PhoneLightThemeVisibility"] = Visibility.Collapsed,
        };

        static readonly string[] SymbolFonts = { "Webdings", "Wingdings" };

        readonly Func<string, bool> answer;
        readonly List<string> reports = new List<string>();

        PhoneHost(Func<string, bool> answer) { this.answer = answer; }

        public static PhoneHost Current { get; private set; }
        internal static TimeSpan Clock { get; private set; }
        public Application App { get; private set; }
        public bool Closed { get; private set; }
        PhoneApplicationFrame Frame => PhoneApplicationFrame.Current;
        PhoneApplicationService Service => PhoneApplicationService.Current;

        /// <summary>A fresh install: the app's isolated storage is emptied.</summary>
        public static void Install()
        {
            using var store = IsolatedStorageFile.GetUserStoreForApplication();
            store.Remove();
        }

        /// <summary>
        /// Starts the app as a new process: its static fields start over, Launching is raised and the root
        /// frame goes to the default page named in Properties/WMAppManifest.xml. An OK/Cancel message box
        /// asks answer, which says true for OK. With tombstoned, the app comes back as a new process after
        /// it was deactivated on that page and tombstoned: Activated is raised in place of Launching.
        /// </summary>
        public static PhoneHost Launch(Type appType, Func<string, bool> answer, bool tombstoned = false)
        {
            foreach (var field in appType.Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsInitOnly && !f.IsLiteral))
                field.SetValue(null, null);
            DispatcherTimer.Running.Clear();
            Clock = TimeSpan.Zero;
            PhoneApplicationFrame.Current = null;
            var host = Current = new PhoneHost(answer);
            host.App = (Application)Activator.CreateInstance(appType);
            var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "WMAppManifest.xml"));
            var page = manifest.Descendants("DefaultTask").First().Attribute("NavigationPage").Value;
            host.Dispatch(() => { if (tombstoned) host.Service.RaiseActivated(); else host.Service.RaiseLaunching(); });
            host.Dispatch(() => host.Frame.Navigate(new Uri("/" + page, UriKind.Relative)));
            return host;
        }

        /// <summary>One gesture: tap TEXT, swipe, back, wait MS, deactivate, activate, close or open URI.</summary>
        public void Do(string gesture)
        {
            if (Closed) throw new InvalidOperationException("The app is closed.");
            var words = gesture.Trim().Split(' ', 2);
            var argument = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "tap": Tap(argument); break;
                case "swipe": Dispatch(Swipe); break;
                case "back": Dispatch(() => { if (Frame.CanGoBack) Frame.GoBack(); else Close(); }); break;
                case "wait": Wait(int.Parse(argument)); break;
                case "deactivate": Dispatch(() => { Frame.Page.NavigatedFrom(); Service.RaiseDeactivated(); }); break;
                case "activate": Dispatch(() => { Service.RaiseActivated(); Frame.Page.NavigatedTo(); }); break;
                case "close": Dispatch(Close); break;
                case "open": Dispatch(() => Frame.Navigate(new Uri(argument, UriKind.Relative))); break;
                default: throw new ArgumentException("Unknown gesture: " + gesture);
            }
        }

        void Close()
        {
            Frame.Page.NavigatedFrom();
            Service.RaiseClosing();
            Closed = true;
        }

        /// <summary>Taps the first shown text equal to what, else the first shown element so named or typed,
        /// and bubbles up from it: each element's Tap handlers run, and a list selects the item tapped.</summary>
        void Tap(string what)
        {
            var segments = Lines(Frame.Page).SelectMany(line => line).ToList();
            var target = segments.FirstOrDefault(s => s.Raw == what)?.Target
                ?? segments.SelectMany(s => Ancestors(s.Target)).FirstOrDefault(e => (e as FrameworkElement)?.Name == what || e.GetType().Name == what)
                ?? throw new ArgumentException("Nothing shown is " + what);
            Dispatch(() =>
            {
                var e = new GestureEventArgs();
                foreach (var element in Ancestors(target))
                {
                    if ((element as FrameworkElement)?.Parent is ListBox list)
                        list.SelectedItem = list.ItemFor(element);
                    element.RaiseTap(e);
                }
            });
        }

        static IEnumerable<UIElement> Ancestors(UIElement element)
        {
            for (; element != null; element = (element as FrameworkElement)?.Parent as UIElement) yield return element;
        }

        void Swipe()
        {
            var panorama = FrameworkElement.Descendants(Frame.Page).OfType<Panorama>().First();
            var items = panorama.Items;
            panorama.DefaultItem = items[(items.IndexOf(panorama.DefaultItem ?? items[0]) + 1) % items.Count];
        }

        /// <summary>Moves the clock on, firing each running timer's ticks in the order they fall due.</summary>
        public void Wait(int milliseconds)
        {
            var end = Clock + TimeSpan.FromMilliseconds(milliseconds);
            DispatcherTimer next;
            while ((next = DispatcherTimer.Running.Where(t => t.Due <= end).OrderBy(t => t.Due).FirstOrDefault()) != null)
            {
                Clock = next.Due;
                Dispatch(next.RaiseTick);
            }
            Clock = end;
        }

        /// <summary>Runs app code; what it throws goes to the app's UnhandledException, as on the phone.</summary>
        void Dispatch(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex) when (App.HandleException(ex is TargetInvocationException t ? t.InnerException : ex))
            {
                Report("(the app handled an error: " + ex.GetBaseException().Message + ")");
            }
        }

        internal void Report(string text) => reports.Add(text);

        internal MessageBoxResult ShowMessageBox(string text, string caption, MessageBoxButton button)
        {
            var box = (caption == "" ? "" : "[" + caption + "] ") + text;
            if (button == MessageBoxButton.OK)
            {
                Report("[message] " + box);
                return MessageBoxResult.OK;
            }
            var ok = answer(box);
            Report("[message] " + box + (ok ? " (ok)" : " (cancel)"));
            return ok ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }

        /// <summary>The current page as text, then what was shown or heard since the last look.</summary>
        public string Screen()
        {
            var text = new StringBuilder();
            foreach (var line in Lines(Frame.Page)) text.AppendLine(string.Join("  ", line.Select(s => s.Text)));
            foreach (var report in reports) text.AppendLine(report);
            reports.Clear();
            return text.ToString();
        }

        List<List<Segment>> Lines(UIElement element)
        {
            var lines = new List<List<Segment>>();
            if (element == null || element.Visibility == Visibility.Collapsed) return lines;
            switch (element)
            {
                case TextBlock text when !string.IsNullOrEmpty(text.Text):
                    var symbol = SymbolFonts.Contains(text.FontFamily?.Source);
                    lines.Add(new List<Segment> { new Segment(symbol ? "[" + text.FontFamily.Source + " " + text.Text + "]" : text.Text, text, symbol ? null : text.Text) });
                    break;
                case Canvas canvas:
                    lines.AddRange(CanvasLines(canvas));
                    break;
                case Panorama panorama:
                    lines.AddRange(Lines((panorama.DefaultItem ?? panorama.Items.FirstOrDefault()) as UIElement));
                    break;
                case PanoramaItem item:
                    lines.Add(new List<Segment> { new Segment("== " + item.Header + " ==", item, null) });
                    lines.AddRange(Lines(item.Content as UIElement));
                    break;
                case StackPanel { Orientation: Orientation.Horizontal } panel:
                    lines.AddRange(Joined(panel.Children.Select(Lines)));
                    break;
                case Grid grid:
                    foreach (var row in grid.Children.OfType<FrameworkElement>().GroupBy(Grid.GetRow).OrderBy(g => g.Key))
                    {
                        var cells = row.OrderBy(Grid.GetColumn).Select(Lines).Where(l => l.Count > 0).ToList();
                        lines.AddRange(cells.Count == 1 ? cells[0] : Joined(cells));
                    }
                    break;
                case ListBox list:
                    var horizontal = list.ItemsPanel?.LoadContent() is StackPanel { Orientation: Orientation.Horizontal };
                    var items = list.LogicalChildren.Select(container =>
                    {
                        var shown = Lines(container);
                        var item = list.ItemFor(container);
                        if (shown.Count > 0 && item != null && Equals(item, list.SelectedItem))
                        {
                            shown[0][0] = shown[0][0] with { Text = "[" + shown[0][0].Text };
                            shown[^1][^1] = shown[^1][^1] with { Text = shown[^1][^1].Text + "]" };
                        }
                        return shown;
                    });
                    lines.AddRange(horizontal ? Joined(items) : items.SelectMany(l => l));
                    break;
                case FrameworkElement other:
                    lines.AddRange(other.LogicalChildren.SelectMany(Lines));
                    break;
            }
            if (lines.Count == 0 && element.HasTapHandler)
                lines.Add(new List<Segment> { new Segment("[" + element.GetType().Name + "]", element, element.GetType().Name) });
            return lines;
        }

        /// <summary>Puts what several elements show side by side on one line.</summary>
        static IEnumerable<List<Segment>> Joined(IEnumerable<List<List<Segment>>> parts)
        {
            var line = parts.SelectMany(lines => lines.SelectMany(l => l)).ToList();
            return line.Count == 0 ? Enumerable.Empty<List<Segment>>() : new[] { line };
        }

        /// <summary>A canvas of equal rectangles as a grid of characters: '.' for an empty cell, else the
        /// first letter of the key under which the rectangle's brush is a resource, told in a legend.</summary>
        IEnumerable<List<Segment>> CanvasLines(Canvas canvas)
        {
            var rectangles = canvas.Children.OfType<Rectangle>().Where(r => r.Visibility == Visibility.Visible).ToList();
            if (rectangles.Count == 0) yield break;
            double width = rectangles[0].Width, height = rectangles[0].Height;
            var cells = Enumerable.Range(0, (int)(canvas.Height / height)).Select(_ => new string('.', (int)(canvas.Width / width)).ToCharArray()).ToArray();
            var legend = new SortedDictionary<char, string>();
            foreach (var rectangle in rectangles)
            {
                var key = Frame.Page.Resources.KeyOf(rectangle.Fill) as string ?? "?";
                legend[key[0]] = key;
                cells[(int)(Canvas.GetTop(rectangle) / height)][(int)(Canvas.GetLeft(rectangle) / width)] = key[0];
            }
            foreach (var row in cells) yield return new List<Segment> { new Segment(new string(row), canvas, null) };
            yield return new List<Segment> { new Segment(string.Join("  ", legend.Select(pair => pair.Key + " " + pair.Value)), canvas, null) };
        }
    }
}
