// Stands in for the phone: its pages, frame, panorama, application service, navigation and timers,
// the toolkit's TransitionFrame, the vibrator, XNA's audio and the AdRotator control.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml;
using Microsoft.Phone.Host;

namespace Microsoft.Phone.Controls
{
    public enum SupportedPageOrientation { Portrait, Landscape, PortraitOrLandscape }
    public enum PageOrientation { None, Portrait, Landscape }

    public class PhoneApplicationPage : UserControl
    {
        public NavigationService NavigationService { get; internal set; }
        public SupportedPageOrientation SupportedOrientations { get; set; }
        /// <summary>Internal, so that inside a page the app's Orientation.Horizontal still names the
        /// panels' Orientation; the page's XAML sets it all the same.</summary>
        internal PageOrientation Orientation { get; set; }
        protected virtual void OnNavigatedTo(NavigationEventArgs e) { }
        protected virtual void OnNavigatedFrom(NavigationEventArgs e) { }
        internal void NavigatedTo() => OnNavigatedTo(new NavigationEventArgs());
        internal void NavigatedFrom() => OnNavigatedFrom(new NavigationEventArgs());
    }

    /// <summary>The app's first frame is the one the phone navigates; it keeps the back stack.</summary>
    public class PhoneApplicationFrame : ContentControl
    {
        readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();
        readonly NavigationService service;

        public PhoneApplicationFrame()
        {
            service = new NavigationService(this);
            Current ??= this;
        }

        internal static PhoneApplicationFrame Current { get; set; }
        internal PhoneApplicationPage Page => Content as PhoneApplicationPage;
        internal bool CanGoBack => backStack.Count > 0;
        public event NavigatedEventHandler Navigated;
        public event NavigationFailedEventHandler NavigationFailed;

        /// <summary>Creates the page that the XAML resource at the URI names in x:Class.</summary>
        internal void Navigate(Uri uri)
        {
            PhoneApplicationPage page;
            try
            {
                var assembly = Application.Current.GetType().Assembly;
                using var xaml = XmlReader.Create(assembly.GetManifestResourceStream(uri.OriginalString.TrimStart('/'))
                    ?? throw new FileNotFoundException("No page at " + uri));
                xaml.MoveToContent();
                var type = assembly.GetType(xaml.GetAttribute("Class", "http://schemas.microsoft.com/winfx/2006/xaml"), true);
                page = (PhoneApplicationPage)Activator.CreateInstance(type);
            }
            catch (Exception ex)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs(ex));
                throw;
            }
            if (Page != null)
            {
                Page.NavigatedFrom();
                backStack.Push(Page);
            }
            Show(page);
        }

        internal void GoBack()
        {
            var page = backStack.Pop();
            Page.NavigatedFrom();
            Show(page);
        }

        void Show(PhoneApplicationPage page)
        {
            Content = page;
            page.NavigationService = service;
            Navigated?.Invoke(this, new NavigationEventArgs());
            page.NavigatedTo();
            page.RaiseLoaded();
        }
    }

    /// <summary>The toolkit's frame that animates page changes; here a plain frame.</summary>
    public class TransitionFrame : PhoneApplicationFrame { }

    public class Panorama : ItemsControl
    {
        public object DefaultItem { get; set; }
    }

    public class PanoramaItem : ContentControl
    {
        public object Header { get; set; }
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs { }

    public class NavigationFailedEventArgs : EventArgs
    {
        internal NavigationFailedEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
    }

    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);
    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);

    public sealed class NavigationService
    {
        readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;
        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame) { this.frame = frame; }
        public bool Navigate(Uri source) { frame.Navigate(source); return true; }
        public void GoBack() => frame.GoBack();
    }
}

namespace System.Windows.Threading
{
    /// <summary>Ticks on PhoneHost's clock, when the host waits past its due time.</summary>
    public class DispatcherTimer
    {
        internal static readonly List<DispatcherTimer> Running = new List<DispatcherTimer>();
        internal TimeSpan Due;
        public TimeSpan Interval { get; set; }
        public bool IsEnabled => Running.Contains(this);
        public event EventHandler Tick;

        public void Start()
        {
            Due = PhoneHost.Clock + Interval;
            if (!IsEnabled) Running.Add(this);
        }

        public void Stop() => Running.Remove(this);

        internal void RaiseTick()
        {
            Due += Interval;
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }
    public class LaunchingEventArgs : EventArgs { }
    public class ActivatedEventArgs : EventArgs { }
    public class DeactivatedEventArgs : EventArgs { }
    public class ClosingEventArgs : EventArgs { }

    /// <summary>Raises the app's lifetime events when PhoneHost says so.</summary>
    public class PhoneApplicationService
    {
        public PhoneApplicationService() { Current = this; }
        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;
        internal void RaiseLaunching() => Launching?.Invoke(this, new LaunchingEventArgs());
        internal void RaiseActivated() => Activated?.Invoke(this, new ActivatedEventArgs());
        internal void RaiseDeactivated() => Deactivated?.Invoke(this, new DeactivatedEventArgs());
        internal void RaiseClosing() => Closing?.Invoke(this, new ClosingEventArgs());
    }

    public static class SystemTray
    {
        public static readonly DependencyProperty IsVisibleProperty = new DependencyProperty("IsVisible", true);
        public static bool GetIsVisible(DependencyObject element) => (bool)element.GetValue(IsVisibleProperty);
        public static void SetIsVisible(DependencyObject element, bool isVisible) => element.SetValue(IsVisibleProperty, isVisible);
    }
}

namespace Microsoft.Devices
{
    /// <summary>The vibrator: PhoneHost shows each vibration on the screen.</summary>
    public class VibrateController
    {
        public static VibrateController Default { get; } = new VibrateController();
        public void Start(TimeSpan duration) => PhoneHost.Current.Report("(the phone vibrates for " + duration.TotalMilliseconds + " ms)");
    }
}

namespace Microsoft.Xna.Framework
{
    /// <summary>Opens the files shipped beside the app.</summary>
    public static class TitleContainer
    {
        public static Stream OpenStream(string name) => File.OpenRead(Path.Combine(AppContext.BaseDirectory, name));
    }

    /// <summary>Pumps XNA's audio; this stand-in's sounds need no pumping.</summary>
    public static class FrameworkDispatcher
    {
        public static void Update() { }
    }
}

namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>A wave file's sound: PhoneHost shows each Play, with the sound's length, on the screen.</summary>
    public class SoundEffect
    {
        TimeSpan duration;

        /// <summary>Reads a RIFF wave: its byte rate from the fmt chunk and its length from the data chunk.</summary>
        public static SoundEffect FromStream(Stream stream)
        {
            var reader = new BinaryReader(stream);
            reader.ReadBytes(12);
            int byteRate = 0;
            while (true)
            {
                var chunk = new string(reader.ReadChars(4));
                var size = reader.ReadInt32();
                if (chunk == "data")
                    return new SoundEffect { duration = TimeSpan.FromSeconds((double)size / byteRate) };
                var body = reader.ReadBytes(size);
                if (chunk == "fmt ") byteRate = BitConverter.ToInt32(body, 8);
            }
        }

        public bool Play()
        {
            PhoneHost.Current.Report("(a sound plays for " + duration.TotalMilliseconds + " ms)");
            return true;
        }
    }
}

namespace AdRotator
{
    /// <summary>The ad control: it shows its house ad and never calls the network.</summary>
    public class AdRotatorControl : ContentControl
    {
        public Uri DefaultSettingsFileUri { get; set; }
        public string SettingsUrl { get; set; }
        public object DefaultHouseAdBody { get => Content; set => Content = value; }
    }
}
