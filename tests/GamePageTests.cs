/*
 * Runs the launched app through scripted input and checks what the game page does. Each test
 * starts with Phone.Launch and passes taps, swipes, waits or a page to open to host.After, which
 * returns the screen text. The test then checks that text along with Phone.State and the play
 * area's canvas. A wait's length in milliseconds decides how many steps the snake takes. Some
 * tests clear the food, place walls or change the state between calls, so the next wait meets a
 * known board.
 */
using System.Linq;
using System.Windows;
using MetroSnake;
using Xunit;

namespace MetroSnake.Tests
{
    public class GamePageTests
    {
        [Fact]
        public void PlayStartsAClassicGameAtTheChosenSpeed()
        {
            var host = Phone.Launch();
            // Tapping 9 before Play sets speed level 9, which the state check below confirms. The
            // new classic game shows a three-cell snake, counted as S marks in the screen text.
            var screen = host.After("tap 9", "tap Play");
            Assert.Contains("Classic  0  High Score  0", screen);
            Assert.Equal(3, Phone.Count(screen, 'S'));
            Assert.True(Phone.State.InProgress);
            Assert.Equal(GameModes.ClassicOpen, Phone.State.GameMode);
            Assert.Equal(9, Phone.State.SpeedLevel);

            // At speed 9 the snake steps every 100 ms.
            Phone.ClearFood(Phone.App.PlayArea.Canvas);
            // With the food cleared nothing is eaten. 99 ms leaves the head at (10,10), and the
            // one extra millisecond completes the first 100 ms step, moving the head one column
            // right to (10,11).
            host.After("wait 99");
            Assert.Equal(new Point(10, 10), Phone.Head(Phone.State.SnakeInstance));
            host.After("wait 1");
            Assert.Equal(new Point(10, 11), Phone.Head(Phone.State.SnakeInstance));
        }

        [Fact]
        public void PlayOnAMazeShowsItsWalls()
        {
            var host = Phone.Launch();
            // After the swipe, tapping Cross picks maze number 4, and the header shows the maze's
            // name with its score and high score.
            var screen = host.After("swipe", "tap Cross", "tap Play");
            Assert.Contains("Maze Cross  0  High Score  0", screen);
            Assert.Equal(4, Phone.State.MazeNumber);
            // The board text is twenty rows of twenty cells. The Cross walls fill row 9 and column
            // 9 with G marks, which the screen's legend gives as GridLineBrush.
            var rows = Phone.Board(screen);
            Assert.Equal(new string('G', 20), rows[9]);
            Assert.All(rows, row => Assert.Equal('G', row[9]));
            // The head position checked next comes from 19 × 0.7 = 13.3, truncated to 13: the
            // three-cell snake starts with its tail at (13,13), so its head is at (13,15).
            Assert.Contains("G GridLineBrush", screen);
            // The maze's start position, 0.7 of the board across and down.
            Assert.Equal(new Point(13, 15), Phone.Head(Phone.State.SnakeInstance));
        }

        [Fact]
        public void TheSnakeMovesTurnsEatsAndGrows()
        {
            var host = Phone.Launch();
            host.After("tap Play");
            var canvas = Phone.App.PlayArea.Canvas;
            // Clearing the food and placing one piece just right of the head at (10,10) makes the
            // first step eat it.
            Phone.ClearFood(canvas);
            canvas.AddPlayItem(new Food(10, 11));

            // At the default speed, each 500 ms wait is one step. This step moves the head onto
            // (10,11), scores 7, grows the snake to four cells and puts down one new piece of
            // food.
            var screen = host.After("wait 500");
            Assert.Equal(7, Phone.State.Score);
            Assert.Equal(4, Phone.State.SnakeInstance.Elements.Count);
            Assert.Single(canvas.GetAllItems(typeof(Food)));
            Assert.Contains("Classic  7", screen);
            Assert.Contains("(a sound plays for 100 ms)", screen);

            // After the up tap, the next step moves the head from (10,11) to (9,11).
            host.After("tap up", "wait 500");
            Assert.Equal(new Point(9, 11), Phone.Head(Phone.State.SnakeInstance));
        }

        [Fact]
        public void GameOverKeepsTheHigherScoreForItsMazeAndVibrates()
        {
            var host = Phone.Launch();
            // Box is chosen on the maze screen and speed 9 is set, so the 900 ms wait gives nine
            // 100 ms steps.
            host.After("swipe", "tap Box", "tap 9", "tap Play");
            Phone.ClearFood(Phone.App.PlayArea.Canvas);
            // The score is set directly, so game over has a non-zero score to save against Box's
            // high score of 0.
            Phone.State.Score = 42;

            // The head at column 10 reaches the wall at column 19 on the ninth step.
            var screen = host.After("wait 900");
            Assert.False(Phone.State.InProgress);
            Assert.Contains("(the phone vibrates for 500 ms)", screen);
            Assert.Contains("[message] [Game over] Your score: 42", screen);
            // The high score list shows 42 for Box while Classic stays at 0, because scores are
            // kept by mode and maze.
            Assert.Contains("Classic  0\nMaze  Box  42\n", screen);
            Assert.Contains("no game in progress", screen);
        }

        [Fact]
        public void GameOverLeavesAHigherHighScoreAndVibratesOnlyWhenAsked()
        {
            var host = Phone.Launch();
            // A stored classic high score of 100 and vibrations switched off set up a game over
            // that neither raises the high score nor vibrates.
            Phone.App.SetHighScore(100, GameModes.ClassicOpen, "");
            Phone.App.Settings.Vibrations = false;
            host.After("tap Play");
            Phone.State.Score = 50;
            // A wall just right of the head at (10,10) ends the game on the first step. 50 is
            // below 100, so Classic keeps 100.
            Phone.App.PlayArea.Canvas.AddPlayItem(new WallElement { Location = new Point(10, 11) });

            var screen = host.After("wait 500");
            Assert.Contains("[Game over] Your score: 50", screen);
            Assert.DoesNotContain("vibrates", screen);
            Assert.Contains("Classic  100\nMaze  Box  0\n", screen);
        }

        [Fact]
        public void TheStairsLayoutShowsItsKeysOnTheGamePage()
        {
            var host = Phone.Launch();
            // The stairs layout shows left, up, right and down each on its own line rather than
            // left and right side by side. The later down tap is a quarter turn from the starting
            // direction, right, so it is taken.
            var screen = host.After("tap stairs", "tap Play");
            Assert.Contains("\nleft\nup\nright\ndown\n", screen);
            Assert.DoesNotContain("left  right", screen);
            Assert.Equal(KeysLayouts.Stairs, Phone.State.KeysLayout);

            host.After("tap down", "wait 500");
            Assert.Equal(Snake.SnakeDirection.Down, Phone.State.SnakeInstance.Direction);
        }

        [Fact]
        public void AComputerSnakeJoinsWhenTheStateAsksAndMovesByItsRules()
        {
            var host = Phone.Launch();
            // A state set before the page opens is used as it stands: speed level 1 and a
            // three-cell computer snake, drawn as O marks with OpponentSnakeBrush.
            Phone.App.CurrentGameState = new GameState(GameModes.ClassicOpen) { SpeedLevel = 1, AddOpponentSnake = true, StartingOpponentSnakeLength = 3 };
            var screen = host.After("open /GamePage.xaml");
            Assert.Equal(3, Phone.Count(screen, 'O'));
            Assert.Contains("O OpponentSnakeBrush", screen);

            Phone.ClearFood(Phone.App.PlayArea.Canvas);
            Phone.App.PlayArea.Canvas.AddPlayItem(new Food(5, 12));
            // The player turns away from the computer snake's tail; the computer snake turns up
            // towards the food, as a reverse to the left is not allowed.
            host.After("tap up", "wait 500");
            // The computer snake's head starts at (10,13), so its one step up lands on (9,13).
            Assert.Equal(new Point(9, 13), Phone.Head(Phone.State.OpponentSnakeInstance));
        }
    }
}
