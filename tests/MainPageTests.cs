/*
 * Checks the main panorama's text screen on a fresh install: its classic and maze pages, level
 * picker, high scores, key layout choice and house ad, plus a second page's titles. Each test
 * launches anew through Phone.Launch and reads the screen through After, which also fails the test
 * if the app handled an error.
 */
using MetroSnake;
using Xunit;

namespace MetroSnake.Tests
{
    public class MainPageTests
    {
        [Fact]
        public void LaunchShowsThePanoramaHighScoresSettingsAdAndDashboard()
        {
            var host = Phone.Launch();
            var screen = host.After();
            Assert.Contains("== classic ==", screen);
            Assert.Contains("Play  Classic", screen);
            // Level 1 is bracketed as the preselected level out of nine.
            Assert.Contains("[1]  2  3  4  5  6  7  8  9", screen);
            Assert.Contains("no game in progress", screen);
            // A fresh install lists every mode and maze at a score of 0.
            Assert.Contains("Classic  0\nMaze  Box  0\nMaze  Tunnel  0\nMaze  Caves  0\nMaze  Twots  0\nMaze  Cross  0\nMaze  Blocks  0\nMaze  ZigZag  0", screen);
            Assert.Contains("arrow keys  ✓\nstairs\n", screen);
            Assert.Contains("[MyDefaultAd]", screen);
            Assert.DoesNotContain("Select Maze", screen);

            // One swipe moves to the maze page, where Box comes preselected.
            screen = host.After("swipe");
            Assert.Contains("== maze ==", screen);
            Assert.Contains("Play  Maze", screen);
            Assert.Contains("Select Maze\n[Box]\nTunnel\nCaves\nTwots\nCross\nBlocks\nZigZag\n", screen);
        }

        [Fact]
        public void TappingALayoutMovesTheCheckMarkAndKeepsItInTheSettings()
        {
            var host = Phone.Launch();
            Assert.Contains("arrow keys\nstairs  ✓\n", host.After("tap stairs"));
            // The tap changes the stored settings, not only the check mark.
            Assert.Equal(KeysLayouts.Stairs, Phone.App.Settings.KeysLayout);
            Assert.Contains("arrow keys  ✓\nstairs\n", host.After("tap arrow keys"));
            Assert.Equal(KeysLayouts.ArrowKeys, Phone.App.Settings.KeysLayout);
        }

        [Fact]
        public void TappingTheHouseAdShowsItsMessage()
        {
            var host = Phone.Launch();
            Assert.Contains("[message] You clicked My AD, Great Stuff :D", host.After("tap MyDefaultAd"));
        }

        [Fact]
        public void Page1ShowsItsTitles()
        {
            var host = Phone.Launch();
            Assert.Equal("MY APPLICATION\npage name\n", host.After("open /Page1.xaml"));
        }
    }
}
