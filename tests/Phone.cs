using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MetroSnake;
using Microsoft.Phone.Host;
using Xunit;

// The phone, its clock and isolated storage are one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MetroSnake.Tests
{
    /// <summary>Runs the app on the stand-in phone, as the example does.</summary>
    static class Phone
    {
        /// <summary>What an OK/Cancel box is answered: true for ok, as each launch starts.</summary>
        public static bool Answer;

        /// <summary>A fresh install unless relaunch or tombstoned.</summary>
        public static PhoneHost Launch(bool relaunch = false, bool tombstoned = false)
        {
            if (!relaunch && !tombstoned)
            {
                PhoneHost.Install();
            }
            Answer = true;
            return PhoneHost.Launch(typeof(App), box => Answer, tombstoned);
        }

        public static App App => (App)Application.Current;
        public static GameState State => App.CurrentGameState;

        /// <summary>The screen after the gestures, which must not have made the app handle an error.</summary>
        public static string After(this PhoneHost host, params string[] gestures)
        {
            foreach (var gesture in gestures)
            {
                host.Do(gesture);
            }
            var screen = host.Screen();
            Assert.DoesNotContain("handled an error", screen);
            return screen;
        }

        /// <summary>The game page's board: the 20 lines under its header.</summary>
        public static List<string> Board(string screen) => screen.Split('\n').Skip(1).Take(20).ToList();

        public static int Count(string screen, char cell) => Board(screen).Sum(row => row.Count(c => c == cell));

        public static Point Head(Snake snake) => snake.Elements.Last().Location;

        /// <summary>Empties the board of food, so that nothing random lies in the snake's way.</summary>
        public static void ClearFood(GameCanvas canvas)
        {
            foreach (var type in new[] { typeof(Food), typeof(MegaFood) })
            {
                foreach (var food in canvas.GetAllItems(type).ToList())
                {
                    canvas.RemovePlayItem(food);
                }
            }
        }
    }
}
