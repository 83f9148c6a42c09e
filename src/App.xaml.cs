using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Diagnostics;

namespace MetroSnake
{
    public partial class App : Application
    {
        /// <summary>
        /// Created lazily on first read of ViewModel, so every page shares one instance.
        /// </summary>
        private static MainViewModel viewModel = null;
        public static MainViewModel ViewModel
        {
            get
            {
                if (viewModel == null)
                {
                    viewModel = new MainViewModel();
                }

                return viewModel;
            }
        }

        private AdRotator.AdRotatorControl adControl = null;

        public PhoneApplicationFrame RootFrame { get; private set; }

        private bool phoneApplicationInitialized = false;

        private HighScores _highScores = new HighScores();

        public App()
        {

            // Global handler for uncaught exceptions. 
            UnhandledException += Application_UnhandledException;

            // Standard Silverlight initialization
            InitializeComponent();

            // Phone-specific initialization
            InitializePhoneApplication();

            // Show graphics profiling information while debugging.
            if (Debugger.IsAttached)
            {
                // Display the current frame rate counters.
                Application.Current.Host.Settings.EnableFrameRateCounter = true;

                // Prevent the screen from turning off while under the debugger by disabling
                // the application's idle detection.
                // Caution:- Use this under debug mode only. Application that disables user idle detection will continue to run
                // and consume battery power when the user is not using the phone.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        /// <summary>
        /// Returns the single ad control, detached from any previous parent panel so a new page can
        /// add it. With create false, returns null if no control exists yet.
        /// </summary>
        public UIElement GetAdControl(bool create = true)
        {
            if (adControl == null && create == true)
            {
                // If construction throws, null is returned and adControl stays null, so a later
                // call tries again.
                try
                {
                    adControl = new AdRotator.AdRotatorControl
                    {
                        DefaultSettingsFileUri = new Uri("defaultAdSettings.xml", UriKind.Relative),
                        SettingsUrl = "http://ads.example/defaultAdSettings.xml",

                        DefaultHouseAdBody = new AdRotatorExample.MyDefaultAd()
                    };
                    return adControl;
                }
                catch 
                { 
                    return null; 
                }
            }
            else if (adControl == null)
                return null;
            else
            {
                // A UIElement can have only one parent, so it must be removed from the old panel
                // before it is inserted elsewhere.
                var parent = adControl.Parent as Panel;
                if (parent != null)
                    parent.Children.Remove(adControl);

                return adControl;
            }
        }

        /// <summary>
        /// Runs on a fresh launch, and from Application_Activated when a tombstoned app comes back.
        /// </summary>
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            LoadPersistedSettings();

            // The shared resource brushes are modified in place, so every element bound to them
            // picks up the darker colour.
            var brush = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["GridLineBrush"];
            // Scales each RGB channel by the factor and keeps alpha, e.g. 200 at 0.8 gives 160.
            brush.Color = AdjustColor(brush, 0.8);
            brush = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["FoodElementBrush"];
            brush.Color = AdjustColor(brush, 0.4);

            // The order of insertion is the order in which the mazes are listed.
            Mazes = new List<Maze>();

            Mazes.Add(new Box());
            Mazes.Add(new Tunnel());
            Mazes.Add(new Caves());
            Mazes.Add(new Twots());
            Mazes.Add(new Cross());
            Mazes.Add(new Blocks());
            Mazes.Add(new ZigZag());
        }

        private static System.Windows.Media.Color AdjustColor(System.Windows.Media.SolidColorBrush brush, double scaleFactor)
        {
            int r = brush.Color.R;
            int g = brush.Color.G;
            int b = brush.Color.B;

            // The Min caps results of factors above 1 at 255 before the byte cast.
            r = (byte)Math.Min(255, r * scaleFactor);
            g = (byte)Math.Min(255, g * scaleFactor);
            b = (byte)Math.Min(255, b * scaleFactor);

            return System.Windows.Media.Color.FromArgb(brush.Color.A, (byte)r, (byte)g, (byte)b);
        }

        

        private void LoadPersistedSettings()
        {
            Serializer<HighScores> serializer = new Serializer<HighScores>();
            // A null result is replaced with defaults, so _highScores is never left null.
            _highScores = serializer.LoadMyData("HighScores");
            if (_highScores == null)
            {
                _highScores = new HighScores();
            }            

            Serializer<GameState> serializerGameState = new Serializer<GameState>();
            // Unlike the other two, CurrentGameState is left null when nothing has been saved.
            CurrentGameState = serializerGameState.LoadMyData("GameState");

            Serializer<GameSettings> serializerSettings = new Serializer<GameSettings>();
            Settings = serializerSettings.LoadMyData("GameSettings");
            if (Settings == null)
            {
                Settings = new GameSettings();
            }
        }

        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            // Reloads only when the view model is empty; a resume that kept its memory skips the
            // reload. A tombstoned app comes back without Launching, so it sets up here what
            // Launching does; the main page loads the view model, and builds its panorama items,
            // when it is shown.
            if (!ViewModel.IsDataLoaded)
            {
                Application_Launching(sender, null);
            }
        }

        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            // Saves on deactivation because the app may be terminated without Closing being
            // raised.
            PersistSettings();
        }

        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            PersistSettings();
        }

        public GameState CurrentGameState { get; set; }

        /// <summary>
        /// Gets or sets the settings.
        /// </summary>
        /// <value>The settings.</value>
        public GameSettings Settings { get; set; }


        /// <summary>
        /// Writes all three stores on every deactivate and close; CurrentGameState may be null
        /// here.
        /// </summary>
        private void PersistSettings()
        {
            Serializer<HighScores> serializerHighScores = new Serializer<HighScores>();
            serializerHighScores.SaveMyData(_highScores, "HighScores");

            Serializer<GameState> serializerGameState = new Serializer<GameState>();
            serializerGameState.SaveMyData(CurrentGameState, "GameState");

            Serializer<GameSettings> serializerSettings = new Serializer<GameSettings>();
            serializerSettings.SaveMyData(Settings, "GameSettings");
        }

        public GameInstance PlayArea { get; set; }


        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, System.Windows.Navigation.NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // A navigation has failed; break into the debugger
                Debugger.Break();
            }
        }

        // Code to execute on Unhandled Exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger
                Debugger.Break();
            }

            // Marks every unhandled exception as handled, so the app keeps running instead of
            // closing.
            e.Handled = true;
        }

        #region Phone application initialization

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            // Guards against building a second frame if called again.
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new TransitionFrame();
            // RootVisual is assigned only after the first navigation completes, keeping the splash
            // screen up until then.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // Ensure we don't initialize again
            phoneApplicationInitialized = true;
        }

        

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }


        /// <summary>
        /// param distinguishes scores within a mode, for example by maze.
        /// </summary>
        public int GetHighScore(GameModes mode, string param)
        {
            return _highScores.GetHighScore(mode, param);
        }

        public void SetHighScore(int score, GameModes mode, string param)
        {
            _highScores.SetHighScore(score, mode, param);
        }

        #endregion

        public List<Maze> Mazes { get; set; }
    }
}
