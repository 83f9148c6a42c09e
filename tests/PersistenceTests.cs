/*
 * Checks that a game, high scores and settings outlive going back, closing, deactivating and
 * tombstoning, and that Serializer round-trips a GameState. Tests clear the food so the snake runs
 * straight from its head at (10, 10), and count steps by head position: a 450 ms wait at level 2,
 * or 500 ms at level 1, moves it one cell. Phone.Answer settles the abandon-game confirmation.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using MetroSnake;
using Xunit;

namespace MetroSnake.Tests
{
    public class PersistenceTests
    {
        [Fact]
        public void BackShowsTheGameInProgressWhichResumesOrIsAbandonedOnlyWhenConfirmed()
        {
            var host = Phone.Launch();
            host.After("tap 2", "tap Play");
            Phone.ClearFood(Phone.App.PlayArea.Canvas);
            host.After("wait 450");
            var state = Phone.State;

            var screen = host.After("back");
            // Back returns to the panorama, which names the paused game's mode, level and score
            // and offers resume.
            Assert.Contains("game in progress:  classic  level  2  score  0\nresume\n", screen);
            // With Answer false the confirmation is cancelled, so Play keeps the same GameState
            // object.
            Phone.Answer = false;
            Assert.Contains("Are you sure you want to abandon the game and start a new one? (cancel)", host.After("tap Play"));
            Assert.Same(state, Phone.State);

            screen = host.After("tap resume");
            Assert.Equal(3, Phone.Count(screen, 'S'));
            // Resuming draws the 3 snake cells but does not move the snake until the next interval
            // passes.
            Assert.Equal(new Point(10, 11), Phone.Head(state.SnakeInstance));
            host.After("wait 450");
            Assert.Equal(new Point(10, 12), Phone.Head(state.SnakeInstance));

            Phone.Answer = true;
            host.After("back", "tap Play");
            // Once confirmed, Play replaces the state with a new game whose head is back at (10,
            // 10).
            Assert.NotSame(state, Phone.State);
            Assert.Equal(new Point(10, 10), Phone.Head(Phone.State.SnakeInstance));
        }

        [Fact]
        public void ClosingKeepsScoresSettingsAndTheGameForTheNextLaunch()
        {
            var host = Phone.Launch();
            // The maze score stored under "4" shows on the Cross row, fifth in the maze list.
            Phone.App.SetHighScore(77, GameModes.Maze, "4");
            host.After("tap stairs", "swipe", "tap Box", "tap Play");
            Phone.ClearFood(Phone.App.PlayArea.Canvas);
            Phone.App.PlayArea.Canvas.AddPlayItem(new Food(2, 2));
            // Closing after one step stores the game as in progress; the resumed board below must
            // show both the placed food and the snake after that step.
            host.After("wait 500", "close");
            Assert.True(new Serializer<GameState>().LoadMyData("GameState").InProgress);

            // A relaunch skips the fresh install, so the stored files stay.
            host = Phone.Launch(relaunch: true);
            var screen = host.After();
            Assert.Contains("Maze  Cross  77", screen);
            Assert.Contains("arrow keys\nstairs  ✓\n", screen);
            Assert.Contains("game in progress:  maze  level  1  score  0", screen);

            screen = host.After("tap resume");
            Assert.Contains("Maze Box  0", screen);
            // The Box walls come back as 76 G cells, the same count the serializer test finds.
            Assert.Equal(76, Phone.Count(screen, 'G'));
            Assert.Equal('F', Phone.Board(screen)[2][2]);
            Assert.Equal("G........SSS.......G", Phone.Board(screen)[10]);
            host.After("wait 500");
            Assert.Equal(new Point(10, 12), Phone.Head(Phone.State.SnakeInstance));
        }

        [Fact]
        public void DeactivatingPausesTheGameAndSavesTheStoresAndActivatingGoesOn()
        {
            var host = Phone.Launch();
            host.After("tap Play");
            Phone.ClearFood(Phone.App.PlayArea.Canvas);
            // While deactivated the clock runs 1000 ms but the head stays at (10, 10), so the game
            // is paused; all three stores are already written.
            host.After("deactivate", "wait 1000");
            Assert.Equal(new Point(10, 10), Phone.Head(Phone.State.SnakeInstance));
            Assert.True(new Serializer<GameState>().LoadMyData("GameState").InProgress);
            Assert.NotNull(new Serializer<HighScores>().LoadMyData("HighScores"));
            Assert.NotNull(new Serializer<GameSettings>().LoadMyData("GameSettings"));

            host.After("activate", "wait 500");
            // Activating restarts the steps: one 500 ms interval moves the head one cell.
            Assert.Equal(new Point(10, 11), Phone.Head(Phone.State.SnakeInstance));

            // Tombstoned, the app comes back without Launching, and still has its mazes and darkened brushes.
            var wallColor = ((SolidColorBrush)Phone.App.Resources["GridLineBrush"]).Color;
            host.After("back", "deactivate");
            host = Phone.Launch(tombstoned: true);
            Assert.Contains("Select Maze\n[Box]\n", host.After("swipe"));
            Assert.Equal(wallColor, ((SolidColorBrush)Phone.App.Resources["GridLineBrush"]).Color);
            // The resumed head moves from (10, 11) to (10, 12), so the game survived the
            // tombstoning.
            host.After("tap resume", "wait 500");
            Assert.Equal(new Point(10, 12), Phone.Head(Phone.State.SnakeInstance));
        }

        [Fact]
        public void TheSerializerRoundTripsAGameStateWithItsBoardAndSnakes()
        {
            Phone.Launch();
            var serializer = new Serializer<GameState>();
            // Launch installed anew, so nothing is stored yet and loading gives null.
            Assert.Null(serializer.LoadMyData("GameState"));

            var state = new GameState(GameModes.Maze) { SpeedLevel = 1 };
            var game = new GameInstance(state);
            game.AddSnake(3);
            game.AddOpponentSnake(3);
            game.Canvas.AddPlayItem(new Food(5, 5));
            game.Canvas.AddPlayItem(new MegaFood(10, 5) { ExpiryCountdown = 9 });
            // The canvas keeps its items as a collection of lists; they are flattened so the state
            // holds every wall, snake cell and food.
            state.PlayItems = game.Canvas.PlayItems.Values.SelectMany(items => items).ToList();
            state.InProgress = true;
            serializer.SaveMyData(state, "GameState");

            var loaded = serializer.LoadMyData("GameState");
            var counts = loaded.PlayItems.GroupBy(item => item.GetType()).ToDictionary(g => g.Key, g => g.Count());
            Assert.Equal(76, counts[typeof(WallElement)]);
            Assert.Equal(3, counts[typeof(SnakeElement)]);
            Assert.Equal(3, counts[typeof(OpponentSnakeElement)]);
            Assert.Equal(1, counts[typeof(Food)]);
            Assert.Equal(9, loaded.PlayItems.OfType<MegaFood>().Single().ExpiryCountdown);
            // Same checks identity: the loaded snake's head is the very object in the loaded item
            // list at (10, 10), not an equal copy.
            Assert.Same(loaded.SnakeInstance.Elements.Last(), loaded.PlayItems.First(item => item.Location == new Point(10, 10)));

            // The computer snake read back still decides: the mega food behind it on its row turns it up or down.
            var restored = new GameInstance(loaded);
            loaded.OpponentSnakeInstance.DecideMove(loaded.SnakeInstance, restored.Canvas, restored.NumRows, restored.NumCols);
            Assert.Contains(loaded.OpponentSnakeInstance.Direction, new[] { Snake.SnakeDirection.Up, Snake.SnakeDirection.Down });
        }
    }
}
