/*
 * Groups a level, a point count, Settings and Help in one object.
 */
using System.Windows;

namespace MetroSnake
{
    public class Dashboard
    {
        public int Level { get; set; }
        public int Points { get; set; }

        public Settings Settings { get; set; }
        public Help Help { get; set; }
    }
}
