using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Windows.Shapes;
using System.Windows.Threading;
using Microsoft.Devices;
using Microsoft.Phone.Controls;

namespace MetroSnake
{
    /// <summary>
    /// Plays the game that App.CurrentGameState describes: it starts a new game or restores the one
    /// in progress, runs GameLoop on each timer tick, draws the board and steers with the keys.
    /// </summary>
    public partial class GamePage : PhoneApplicationPage
    {
        private const double CellSize = 20;

        /// <summary>
        /// Keyed by exact type, as GameCanvas groups its items, so mega food is not drawn as food.
        /// </summary>
        private static readonly Dictionary<Type, string> brushKeys = new Dictionary<Type, string>
        {
            { typeof(SnakeElement), "SnakeBrush" },
            { typeof(OpponentSnakeElement), "OpponentSnakeBrush" },
            { typeof(Food), "FoodElementBrush" },
            { typeof(MegaFood), "MegaFoodBrush" },
            { typeof(WallElement), "GridLineBrush" },
        };

        private DispatcherTimer timer = new DispatcherTimer();

        public GamePage()
        {
            InitializeComponent();
            timer.Tick += new EventHandler(timer_Tick);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            var app = Application.Current as App;
            var state = app.CurrentGameState;
            app.PlayArea = new GameInstance(state);
            if (!state.InProgress)
            {
                var maze = state.GameMode == GameModes.Maze ? app.Mazes[state.MazeNumber] : null;
                if (maze != null && maze.SnakePosition != new Point(0, 0))
                {
                    // Scaled as GameInstance scales the wall points: X to a column, Y to a row.
                    app.PlayArea.AddSnake(state.StartingSnakeLength,
                        (int)((app.PlayArea.NumRows - 1) * maze.SnakePosition.Y),
                        (int)((app.PlayArea.NumCols - 1) * maze.SnakePosition.X));
                }
                else
                {
                    app.PlayArea.AddSnake(state.StartingSnakeLength);
                }
                if (state.AddOpponentSnake)
                {
                    app.PlayArea.AddOpponentSnake(state.StartingOpponentSnakeLength);
                }
                app.PlayArea.AddFood(1);
                state.KeysLayout = app.Settings.KeysLayout;
                state.InProgress = true;
            }

            DataContext = state;
            txtHighScore.Text = app.GetHighScore(state.GameMode, HighScoreKey(state)).ToString();
            arrowKeys.Visibility = state.KeysLayout == KeysLayouts.ArrowKeys ? Visibility.Visible : Visibility.Collapsed;
            stairKeys.Visibility = state.KeysLayout == KeysLayouts.Stairs ? Visibility.Visible : Visibility.Collapsed;
            // Each speed level takes 50 ms off a step of 550 ms: 500 ms at level 1, 100 ms at level 9.
            timer.Interval = TimeSpan.FromMilliseconds(550 - 50 * state.SpeedLevel);
            DrawBoard();
            timer.Start();
            base.OnNavigatedTo(e);
        }

        /// <summary>
        /// A game in progress keeps its board in the state's PlayItems, from which a GameInstance
        /// restores it.
        /// </summary>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            timer.Stop();
            var app = Application.Current as App;
            if (app.CurrentGameState.InProgress)
            {
                var items = new List<PlayItem>();
                foreach (var list in app.PlayArea.Canvas.PlayItems.Values)
                {
                    items.AddRange(list);
                }
                app.CurrentGameState.PlayItems = items;
            }
            base.OnNavigatedFrom(e);
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            var app = Application.Current as App;
            if (app.PlayArea.GameLoop())
            {
                DrawBoard();
            }
            else
            {
                GameOver(app);
            }
        }

        private void GameOver(App app)
        {
            timer.Stop();
            var state = app.CurrentGameState;
            state.InProgress = false;
            var key = HighScoreKey(state);
            if (state.Score > app.GetHighScore(state.GameMode, key))
            {
                app.SetHighScore(state.Score, state.GameMode, key);
            }
            if (app.Settings.Vibrations)
            {
                VibrateController.Default.Start(TimeSpan.FromMilliseconds(500));
            }
            MessageBox.Show("Your score: " + state.Score, "Game over", MessageBoxButton.OK);
            NavigationService.GoBack();
        }

        /// <summary>
        /// Classic keeps one high score, under ""; Maze one for each maze, under its index. These are
        /// the keys MainPage reads.
        /// </summary>
        private static string HighScoreKey(GameState state)
        {
            return state.GameMode == GameModes.Maze ? state.MazeNumber.ToString() : "";
        }

        /// <summary>
        /// One rectangle for each item; a Location's X is the row and its Y the column.
        /// </summary>
        private void DrawBoard()
        {
            gameCanvas.Children.Clear();
            foreach (var pair in (Application.Current as App).PlayArea.Canvas.PlayItems)
            {
                var brush = (Brush)Resources[brushKeys[pair.Key]];
                foreach (var item in pair.Value)
                {
                    var rectangle = new Rectangle { Width = CellSize, Height = CellSize, Fill = brush };
                    Canvas.SetLeft(rectangle, item.Location.Y * CellSize);
                    Canvas.SetTop(rectangle, item.Location.X * CellSize);
                    gameCanvas.Children.Add(rectangle);
                }
            }
        }

        private void Steer(Snake.SnakeDirection direction)
        {
            (Application.Current as App).PlayArea.ChangeSnakeDirection(direction);
        }

        private void Up_Tap(object sender, GestureEventArgs e)
        {
            Steer(Snake.SnakeDirection.Up);
        }

        private void Down_Tap(object sender, GestureEventArgs e)
        {
            Steer(Snake.SnakeDirection.Down);
        }

        private void Left_Tap(object sender, GestureEventArgs e)
        {
            Steer(Snake.SnakeDirection.Left);
        }

        private void Right_Tap(object sender, GestureEventArgs e)
        {
            Steer(Snake.SnakeDirection.Right);
        }
    }
}
