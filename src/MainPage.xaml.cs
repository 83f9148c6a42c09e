/*
 * Builds the main menu page. It hosts an ad control, fills a high-score list, picks a panorama
 * background to match the theme, and on first load adds one panorama section per game mode with
 * speed and maze pickers. Tapping a section's play panel calls StartGame, which asks before
 * replacing an in-progress game state on the App and then opens the game page. On each load, the
 * dashboard shows either the running game's mode, level and score or the no-game panel, and the
 * key-layout checkmarks are synced with the stored setting. The high-score list is built in the
 * constructor and rebuilt on every navigation to the page.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace MetroSnake
{
    public partial class MainPage : PhoneApplicationPage
    {
        // Constructor
        public MainPage()
        {
            InitializeComponent();
            // The result is checked for null and added only when present; OnNavigatedTo later
            // requests one with true if the ad box is still empty.
            var adControl = (((App)(Application.Current)).GetAdControl(false));
            if (adControl != null)
                this.adViewBox.Children.Add(adControl);
            // Built here so the list is filled before the first navigation; OnNavigatedTo clears
            // and rebuilds it each time the page is shown.
            AddUpdateHighScoresList();
           
            // The theme resource is Visible under the dark theme, which gets the plain background
            // image; any other value picks the _light image.
            var dark = (Visibility)this.Resources["PhoneDarkThemeVisibility"];
            ImageBrush brush = new ImageBrush();
            if(dark == Visibility.Visible)
            {
                brush.ImageSource = new BitmapImage(new Uri("Images/PanoramaBackground.png", UriKind.Relative));                
            }
            else
            {
                brush.ImageSource = new BitmapImage(new Uri("Images/PanoramaBackground_light.png", UriKind.Relative));                
            }
            this.mainPanaaroma.Background = brush;
          
            // Set the data context of the page to provide design-time data 
            // and easy binding to run-time collections.
            this.DataContext = App.ViewModel;

            // Add an event hook to load the appropriate data when the main page loads
            Loaded += new RoutedEventHandler(MainPage_Loaded);
        }

        /// <summary>
        /// Rebuilds the high-score list from scratch: one row for classic open mode, then one row
        /// for each entry in app.Mazes. Each row is a 350-wide, three-column grid with the label in
        /// column 0, the maze name in column 1 for maze rows, and the score right-aligned in column
        /// 2. Clearing first keeps repeated calls from stacking duplicate rows.
        /// </summary>
        void AddUpdateHighScoresList()
        {
            lstHighScores.Items.Clear();
            App app = Application.Current as App;
            var item = new ListBoxItem();
            var panel = new Grid();
            item.Content = panel;
            this.lstHighScores.Items.Add(item);
            panel.Width = 350;
            panel.ColumnDefinitions.Add(new ColumnDefinition());
            panel.ColumnDefinitions.Add(new ColumnDefinition());
            panel.ColumnDefinitions.Add(new ColumnDefinition());
            var text = new TextBlock();
            text.Style = Application.Current.Resources["PhoneTextTitle3Style"] as Style;
            text.Text = "Classic";
            Grid.SetColumn(text, 0);
            Grid.SetRow(text, 0);
            panel.Children.Add(text);

            text = new TextBlock();
            text.Style = Application.Current.Resources["PhoneTextTitle3Style"] as Style;
            // Classic mode's score is looked up with an empty key, while each maze uses its list
            // index as a string; for example, the third maze uses key "2".
            text.Text = app.GetHighScore(GameModes.ClassicOpen,"").ToString();
            text.TextAlignment = System.Windows.TextAlignment.Right;
            Grid.SetColumn(text, 2);
            Grid.SetRow(text, 0);
            panel.Children.Add(text);

            // With an empty maze list, only the classic row is shown.
            for (int i = 0; i < app.Mazes.Count; i++)
            {
                panel = new Grid();
                panel.Width = 350;
                panel.ColumnDefinitions.Add(new ColumnDefinition());
                panel.ColumnDefinitions.Add(new ColumnDefinition());
                panel.ColumnDefinitions.Add(new ColumnDefinition());
                text = new TextBlock();
                text.Style = Application.Current.Resources["PhoneTextTitle3Style"] as Style;
                text.Text = "Maze";
                Grid.SetColumn(text, 0);
                panel.Children.Add(text);

                text = new TextBlock();
                text.Style = Application.Current.Resources["PhoneTextTitle3Style"] as Style;
                text.Text = app.Mazes[i].Name;
                Grid.SetColumn(text, 1);
                panel.Children.Add(text);

                text = new TextBlock();
                text.Style = Application.Current.Resources["PhoneTextTitle3Style"] as Style;
                text.Text = app.GetHighScore(GameModes.Maze,i.ToString()).ToString();
                text.TextAlignment = System.Windows.TextAlignment.Right;
                Grid.SetColumn(text, 2);
                panel.Children.Add(text);
                item = new ListBoxItem();
                item.Content = panel;
                this.lstHighScores.Items.Add(item);
            }
        }

        #region Routed Event Handlers

        // Load data for the ViewModel Items
        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            
            // The view-model data and the two mode sections are created only once; later loads
            // skip this block, so the panorama does not gain duplicate sections.
            if (!App.ViewModel.IsDataLoaded)
            {
                App.ViewModel.LoadData();
                CreatePanaromaItem(GameModes.ClassicOpen);
                CreatePanaromaItem(GameModes.Maze);
            }
            // The tap handlers are reused with null arguments to show the matching checkmark; they
            // also write the same layout back to Settings.
            if ((App.Current as App).Settings.KeysLayout == KeysLayouts.ArrowKeys)
                EnableArrowKeys(null, null);
            else
                EnableStairKeys(null, null);

            // The in-progress dashboard needs a non-null state with InProgress set; otherwise the
            // no-game panel is shown and the other one is collapsed.
            var gameState = ((App)Application.Current).CurrentGameState;
            if (gameState != null && gameState.InProgress)
            {
                this.noGameInProgressDashboard.Visibility = System.Windows.Visibility.Collapsed;
                this.inProgressDashboard.Visibility = System.Windows.Visibility.Visible;
                // The mode is shown lowercased, as in the panorama headers built by
                // CreatePanaromaItem.
                txtMode.Text = gameState.GameMode.GetDescription().ToLower();
                txtLevel.Text = gameState.SpeedLevel.ToString();
                txtScore.Text = gameState.Score.ToString();
            }
            else
            {
                this.noGameInProgressDashboard.Visibility = System.Windows.Visibility.Visible;
                this.inProgressDashboard.Visibility = System.Windows.Visibility.Collapsed;

            }
        }

        #endregion


        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {

        }

        /// <summary>
        /// Runs on every arrival at the page, including a return from the game page, so the ad and
        /// high scores are refreshed here rather than only in the constructor.
        /// </summary>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // An ad is added only when the box is empty, so repeated navigations do not stack ad
            // controls.
            if(adViewBox.Children.Count==0)
                adViewBox.Children.Add((Application.Current as App).GetAdControl(true));
            AddUpdateHighScoresList();
            try
            {
                // Moves the panorama back to its first section; any exception, such as indexing an
                // empty item list, is ignored.
                mainPanaaroma.DefaultItem = mainPanaaroma.Items[0];
            }
            catch { }
            base.OnNavigatedTo(e);
        }


        #region Helper methods
        /// <summary>
        /// Builds one panorama section for a game mode and appends it to the panorama. Its grid has
        /// four auto rows and one star row: the play panel in row 0, "Select Speed" in row 1 and
        /// the speed list in row 2. For Maze only, "Select Maze" goes in row 3 and the maze list in
        /// row 4, which takes the remaining height. The maze list is created for every mode but
        /// placed in the grid only for Maze.
        /// </summary>
        protected void CreatePanaromaItem(GameModes gameMode)
        {
            PanoramaItem panaromaItem = new PanoramaItem();
            this.mainPanaaroma.Items.Add(panaromaItem);
            panaromaItem.Header = gameMode.GetDescription().ToLower();
            var stack = new Grid();
            panaromaItem.Content = stack;
            stack.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            stack.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            stack.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            stack.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            stack.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            var lstboxLevels = GetSpeedSelectListBox();
            var lstboxMazes = GetMazeListBox();
            var playStack = new StackPanel();
            playStack.Orientation = Orientation.Horizontal;
            playStack.Margin = new Thickness(0, 0, 0, 17);
            // The lambdas capture the list boxes and read their selections when tapped. The speed
            // selection is cast to int, and the maze item is cast to KeyValuePair<string, int>,
            // whose Value becomes the maze number; other modes always pass maze number 0.
            if(gameMode ==GameModes.Maze)
            playStack.Tap += (s, e) => StartGame(gameMode, (int)lstboxLevels.SelectedValue, ((KeyValuePair<string, int>)lstboxMazes.SelectedItem).Value);
            else
                playStack.Tap += (s, e) => StartGame(gameMode, (int)lstboxLevels.SelectedValue, 0);

            // An accent-colored 100 by 100 square holds one large character in the Webdings font
            // as the play icon.
            var img = new StackPanel { Height = 100, Width = 100, Background = Application.Current.Resources["PhoneAccentBrush"] as Brush,
                Margin=new Thickness(12,0,9,0)};
            var textChrome = new TextBlock { Text = "4", FontFamily = new FontFamily("Webdings"), FontSize = 100, Foreground = Application.Current.Resources["PhoneChromeBrush"] as Brush };
            img.Children.Add(textChrome);
            playStack.Children.Add(img);

            var textStackPanel = new StackPanel();
            var text1 = new TextBlock { Text = "Play", TextWrapping = TextWrapping.Wrap, Margin = new Thickness(12, -6, 12, 0) };
            text1.Style = Application.Current.Resources["PhoneTextExtraLargeStyle"] as Style;
            textStackPanel.Children.Add(text1);
            var text2 = new TextBlock { Text = gameMode.GetDescription(), TextWrapping = TextWrapping.Wrap, Margin = new Thickness(12, -6, 12, 0), Style = Application.Current.Resources["PhoneTextSubtleStyle"] as Style };
            textStackPanel.Children.Add(text2);
            playStack.Children.Add(textStackPanel);

            // The play panel sets no Grid.Row, so it stays in the default row 0.
            stack.Children.Add(playStack);
            stack.Children.Add(lstboxLevels);
            if (gameMode == GameModes.Maze)
            {
                stack.Children.Add(lstboxMazes);
            }

            var text3 = new TextBlock { Style = Application.Current.Resources["PhoneTextTitle3Style"] as Style, Margin = new Thickness(2), Text = "Select Speed" };
            var text4 = new TextBlock { Style = Application.Current.Resources["PhoneTextTitle3Style"] as Style, Margin = new Thickness(2), Text = "Select Maze" };
            stack.Children.Add(text3);
            Grid.SetRow(text3, 1);
            Grid.SetRow(lstboxLevels, 2);
            if (gameMode == GameModes.Maze)
            {
                Grid.SetRow(lstboxMazes, 4);
                stack.Children.Add(text4);
                Grid.SetRow(text4, 3);
            }
        }

        /// <summary>
        /// A horizontal speed picker. Its bindings name no source, so they resolve against the
        /// page's DataContext, App.ViewModel, once the list is in the visual tree. SelectedItem
        /// binds to DefaultStartLevel, so the default is a level value.
        /// </summary>
        private static ListBox GetSpeedSelectListBox()
        {
            ListBox lstbox = new ListBox();
            lstbox.Style = Application.Current.Resources["HorizontalListBoxStyle"] as Style;
            lstbox.ItemsPanel = Application.Current.Resources["HorizontalItemsPanelTemplate"] as ItemsPanelTemplate;
            lstbox.SetBinding(ListBox.ItemsSourceProperty, new Binding("StartLevelNumbers"));
            lstbox.SetBinding(ListBox.SelectedItemProperty, new Binding("DefaultStartLevel"));
            lstbox.ItemTemplate = Application.Current.Resources["levelsDataTemplate"] as DataTemplate;
            lstbox.Margin = new Thickness(2);
            return lstbox;
        }

        /// <summary>
        /// A maze picker bound to Mazes. Its selection binds through SelectedIndex to DefaultMaze,
        /// so the default is a position in the list, unlike the speed picker, which binds the
        /// selected item itself.
        /// </summary>
        private static ListBox GetMazeListBox()
        {
            ListBox lstbox = new ListBox();
            lstbox.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Mazes"));
            lstbox.SetBinding(ListBox.SelectedIndexProperty, new Binding("DefaultMaze"));
            lstbox.ItemTemplate = Application.Current.Resources["mazesDataTemplate"] as DataTemplate;
            lstbox.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
            lstbox.Margin = new Thickness(2);
            return lstbox;
        }

        private void ResumeGame()
        {
            // Opens the game page without touching CurrentGameState, so the stored state is left
            // as it is.
            base.NavigationService.Navigate(new Uri("/GamePage.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Starts a new game for the chosen mode, speed and maze, then opens the game page. If a
        /// game is already running, the user must confirm with OK; Cancel returns before anything
        /// changes, and OK sets abandonedGame so the running state is overwritten.
        /// </summary>
        private void StartGame(GameModes mode, int speedLevel, int mazeLevel = 0)
        {
            var app = Application.Current as App;
            bool abandonedGame = false;
            if (app.CurrentGameState != null && app.CurrentGameState.InProgress)
            {
                var res = MessageBox.Show("Another game is already in progress. Are you sure you want to abandon the game and start a new one?", "Confirm", MessageBoxButton.OKCancel);
                if (res == MessageBoxResult.Cancel)
                    return;
                abandonedGame = true;
            }
            if (app.CurrentGameState == null || !app.CurrentGameState.InProgress || abandonedGame)
            {
                var newGameState = new GameState(mode);
                // Both the current and the starting speed get the chosen level; picking level 3
                // gives SpeedLevel 3 and StartingSpeedLevel 3.
                newGameState.SpeedLevel = newGameState.StartingSpeedLevel = speedLevel;
                app.CurrentGameState = newGameState;
                // Set through app.CurrentGameState, which at this point is the same object as
                // newGameState.
                app.CurrentGameState.MazeNumber = mazeLevel;
            }
            base.NavigationService.Navigate(new Uri("/GamePage.xaml", UriKind.Relative));
        }


        private void PlayStarving_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }

        private void btnResume_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            ResumeGame();
        }

        /// <summary>
        /// Shows the arrow-keys checkmark, hides the stairs checkmark and stores ArrowKeys in
        /// Settings. MainPage_Loaded also calls this with null arguments.
        /// </summary>
        private void EnableArrowKeys(object sender, System.Windows.Input.GestureEventArgs e)
        {
            arrowKeysCheck.Visibility = System.Windows.Visibility.Visible;
            stairsCheck.Visibility = System.Windows.Visibility.Collapsed;
            (Application.Current as App).Settings.KeysLayout = KeysLayouts.ArrowKeys;
        }

        /// <summary>
        /// The mirror of EnableArrowKeys: shows the stairs checkmark, hides the arrow-keys
        /// checkmark and stores Stairs in Settings.
        /// </summary>
        private void EnableStairKeys(object sender, System.Windows.Input.GestureEventArgs e)
        {
            arrowKeysCheck.Visibility = System.Windows.Visibility.Collapsed;
            stairsCheck.Visibility = System.Windows.Visibility.Visible;
            (Application.Current as App).Settings.KeysLayout = KeysLayouts.Stairs;
        }
    }
        #endregion

}
