/*
 * Checks the rules of play on a GameInstance alone, with no taps or timers. Each test places
 * snakes and items with AddSnake, AddOpponentSnake and the canvas's AddPlayItem, then advances one
 * step per GameLoop call. Results are read from the GameState the game writes to. GameLoop returns
 * true while play goes on and false once a collision ends the game. xUnit builds a new instance of
 * this class for each test, so every test gets its own state and game.
 */
using System.Linq;
using System.Windows;
using MetroSnake;
using Xunit;

namespace MetroSnake.Tests
{
    /// <summary>The rules of play, on a GameInstance of the launched app, with no food but what a test puts down.</summary>
    public class GameRulesTests
    {
        /// <summary>
        /// The game writes score, snakes and direction into this state, which the tests read. Speed
        /// level 3 sets the food score checked in the first test.
        /// </summary>
        readonly GameState state = new GameState(GameModes.ClassicOpen) { SpeedLevel = 3 };
        readonly GameInstance game;

        public GameRulesTests()
        {
            // The app is launched before the game is built, so Phone.App exists with the settings
            // and mazes these tests use.
            Phone.Launch();
            game = new GameInstance(state);
        }

        [Fact]
        public void FoodScoresBySpeedAndLengthGrowsTheSnakeAndComesBack()
        {
            Phone.App.Settings.Sounds = false;
            // The nine-cell snake's head at (10,13) eats the food just ahead at (10,14) on the
            // first step. That leaves ten cells, from column 5 to the head at column 14.
            game.AddSnake(9);
            game.Canvas.AddPlayItem(new Food(10, 14));
            Assert.True(game.GameLoop());
            // 7 at speed 3 is 9.1, and a length of 9 adds 2.
            Assert.Equal(11, state.Score);
            Assert.Equal(10, state.SnakeInstance.Elements.Count);
            Assert.Equal(new Point(10, 5), state.SnakeInstance.Elements[0].Location);
            Assert.Single(game.Canvas.GetAllItems(typeof(Food)));
            // With Sounds off, eating adds no sound line to the host's screen text.
            Assert.DoesNotContain("sound", PhoneHostScreen());
        }

        [Fact]
        public void TheSnakeTakesOnlyQuarterTurns()
        {
            game.AddSnake(3);
            // All three turns come before any step. Left would reverse the current direction,
            // right, so it is ignored. Up is a quarter turn and is taken. Down would then reverse
            // up, so it is ignored.
            game.ChangeSnakeDirection(Snake.SnakeDirection.Left);
            Assert.Equal(Snake.SnakeDirection.Right, state.SnakeInstance.Direction);
            game.ChangeSnakeDirection(Snake.SnakeDirection.Up);
            Assert.Equal(Snake.SnakeDirection.Up, state.SnakeInstance.Direction);
            game.ChangeSnakeDirection(Snake.SnakeDirection.Down);
            Assert.Equal(Snake.SnakeDirection.Up, state.SnakeInstance.Direction);
        }

        [Fact]
        public void TheBoardWrapsAtItsEdges()
        {
            // The snake lies on row 0 from column 17 to its head at 19. The step right wraps to
            // column 0, and the step up from row 0 wraps to row 19.
            game.AddSnake(3, 0, 17);
            Assert.True(game.GameLoop());
            Assert.Equal(new Point(0, 0), Phone.Head(state.SnakeInstance));
            game.ChangeSnakeDirection(Snake.SnakeDirection.Up);
            Assert.True(game.GameLoop());
            Assert.Equal(new Point(19, 0), Phone.Head(state.SnakeInstance));
        }

        [Fact]
        public void RunningIntoItsOwnBodyOrAWallEndsTheGame()
        {
            game.AddSnake(5);
            // With the head at column h on row 10, down, left and up take it to (11,h), (11,h−1)
            // and then (10,h−1). After only two steps the five-cell body still covers (10,h−1), so
            // the third step ends the game.
            game.ChangeSnakeDirection(Snake.SnakeDirection.Down);
            Assert.True(game.GameLoop());
            game.ChangeSnakeDirection(Snake.SnakeDirection.Left);
            Assert.True(game.GameLoop());
            game.ChangeSnakeDirection(Snake.SnakeDirection.Up);
            Assert.False(game.GameLoop());

            var walled = new GameInstance(new GameState(GameModes.ClassicOpen));
            walled.AddSnake(3);
            // The wall sits one cell ahead of the default three-cell snake's head at (10,10), so
            // the first step runs into it.
            walled.Canvas.AddPlayItem(new WallElement { Location = new Point(10, 11) });
            Assert.False(walled.GameLoop());
        }

        [Fact]
        public void MegaFoodExpiresAfterItsCountdown()
        {
            game.AddSnake(3);
            // At (0,0) the mega food is off row 10, where the snake moves, so it is never eaten.
            // It lasts through 38 steps and is gone after the 39th.
            game.Canvas.AddPlayItem(new MegaFood(0, 0) { ExpiryCountdown = 38 });
            for (int i = 0; i < 38; i++)
            {
                Assert.True(game.GameLoop());
            }
            Assert.Single(game.Canvas.GetAllItems(typeof(MegaFood)));
            Assert.True(game.GameLoop());
            Assert.Empty(game.Canvas.GetAllItems(typeof(MegaFood)));
        }

        [Fact]
        public void CuttingTheComputerSnakeScoresAndDropsItUnlessItIsLonger()
        {
            // The player's head at column 10 moves onto the computer snake's tail at column 11.
            game.AddSnake(3);
            // The default computer snake lies on row 10, from its tail at column 11 to its head at
            // column 13.
            game.AddOpponentSnake(3);
            Assert.True(game.GameLoop());
            // Cutting the computer snake adds 500 to the score and removes it from both the state
            // and the canvas.
            Assert.Equal(500, state.Score);
            Assert.Null(state.OpponentSnakeInstance);
            Assert.Empty(game.Canvas.GetAllItems(typeof(OpponentSnakeElement)));

            // A longer computer snake that cuts the player ends the game.
            var longer = new GameState(GameModes.ClassicOpen);
            var other = new GameInstance(longer);
            // The player's three cells lie on row 11 from column 13 to 15 and turn down, and the
            // five-cell computer snake is the longer one. The game ends, the score falls to −500
            // and the player's snake is left with two cells.
            other.AddSnake(3, 11, 13);
            other.AddOpponentSnake(5);
            other.ChangeSnakeDirection(Snake.SnakeDirection.Down);
            Assert.False(other.GameLoop());
            Assert.Equal(-500, longer.Score);
            Assert.Equal(2, longer.SnakeInstance.Elements.Count);
        }

        [Fact]
        public void TheComputerSnakeSeeksMegaFoodThenFoodByTheShorterWayAndTurnsFromWalls()
        {
            // The player's snake is kept out of the way on row 2, columns 0 to 2.
            game.AddSnake(3, 2, 0);
            game.AddOpponentSnake(3);
            var opponent = state.OpponentSnakeInstance;

            // From column 13 to column 2 the way round the edge, to the right, is shorter.
            game.Canvas.AddPlayItem(new Food(10, 2));
            // On row 10, going left from column 13 to column 2 takes 11 cells. Going right round
            // the edge takes 6 cells to column 19 and 3 more to column 2, 9 in all.
            opponent.DecideMove(state.SnakeInstance, game.Canvas, game.NumRows, game.NumCols);
            Assert.Equal(Snake.SnakeDirection.Right, opponent.Direction);

            // Mega food straight up at (5,13) is chosen over the food still on the board, so the
            // computer snake turns up.
            game.Canvas.AddPlayItem(new MegaFood(5, 13));
            opponent.DecideMove(state.SnakeInstance, game.Canvas, game.NumRows, game.NumCols);
            Assert.Equal(Snake.SnakeDirection.Up, opponent.Direction);

            // A wall ahead turns it clockwise, from up to right.
            game.Canvas.AddPlayItem(new WallElement { Location = new Point(9, 13) });
            // (9,13) is the cell directly above the head at (10,13).
            opponent.DecideMove(state.SnakeInstance, game.Canvas, game.NumRows, game.NumCols);
            Assert.Equal(Snake.SnakeDirection.Right, opponent.Direction);
        }

        [Fact]
        public void EachMazePutsItsLinesOnTheBoardAndLeavesTheStartClear()
        {
            for (int i = 0; i < Phone.App.Mazes.Count; i++)
            {
                // Each maze point is a fraction of the board. It maps to a cell by multiplying by
                // 19 and truncating, with Y giving the row and X the column.
                var maze = Phone.App.Mazes[i];
                var board = new GameInstance(new GameState(GameModes.Maze) { MazeNumber = i }).Canvas;
                foreach (var point in maze.Lines.SelectMany(line => line))
                {
                    Assert.IsType<WallElement>(board.GetPlayItem((int)(19 * point.Y), (int)(19 * point.X)));
                }
                // A SnakePosition of (0,0) means the default start at row 10, column 8. Any other
                // position is mapped like the wall points. The three cells from the start column
                // rightward must be free.
                var start = maze.SnakePosition == new Point(0, 0) ? new Point(10, 8) : new Point((int)(19 * maze.SnakePosition.Y), (int)(19 * maze.SnakePosition.X));
                for (int col = 0; col < 3; col++)
                {
                    Assert.Null(board.GetPlayItem((int)start.X, (int)start.Y + col));
                }
            }
            // Maze 0 is expected to have exactly 76 wall cells, so a change to its lines or to the
            // mapping changes this count.
            Assert.Equal(76, new GameInstance(new GameState(GameModes.Maze) { MazeNumber = 0 }).Canvas.GetAllItems(typeof(WallElement)).Count);
        }

        [Fact]
        public void HighScoresAreKeptByModeAndMaze()
        {
            var scores = new HighScores();
            // The later 10 replaces the earlier 30 for maze 4, so HighScores keeps the last value
            // set and does no comparing of its own. A score is keyed by mode and maze together,
            // and an unset pair, such as Maze with "0" or Maze with an empty maze, gives 0.
            scores.SetHighScore(30, GameModes.Maze, "4");
            scores.SetHighScore(20, GameModes.ClassicOpen, "");
            scores.SetHighScore(10, GameModes.Maze, "4");
            Assert.Equal(10, scores.GetHighScore(GameModes.Maze, "4"));
            Assert.Equal(20, scores.GetHighScore(GameModes.ClassicOpen, ""));
            Assert.Equal(0, scores.GetHighScore(GameModes.Maze, "0"));
            Assert.Equal(0, scores.GetHighScore(GameModes.Maze, ""));
        }

        /// <summary>
        /// Reads the host's screen text, the same text in which GamePageTests finds sound and
        /// vibration lines.
        /// </summary>
        static string PhoneHostScreen() => Microsoft.Phone.Host.PhoneHost.Current.Screen();
    }
}
