using System.Collections.Generic;
using System.Windows;

namespace MetroSnake
{
    /// <summary>
    /// What the main page binds: the speed levels, the mazes as name and index pairs, and the
    /// choice each list starts with.
    /// </summary>
    public class MainViewModel
    {
        public bool IsDataLoaded { get; private set; }
        public List<int> StartLevelNumbers { get; private set; }
        public int DefaultStartLevel { get; private set; }
        public List<KeyValuePair<string, int>> Mazes { get; private set; }
        public int DefaultMaze { get; private set; }

        public void LoadData()
        {
            StartLevelNumbers = new List<int>();
            for (int level = 1; level <= 9; level++)
            {
                StartLevelNumbers.Add(level);
            }
            DefaultStartLevel = 1;

            // The index is the maze's place in App.Mazes, which StartGame and the high scores use.
            Mazes = new List<KeyValuePair<string, int>>();
            var mazes = ((App)Application.Current).Mazes;
            for (int i = 0; i < mazes.Count; i++)
            {
                Mazes.Add(new KeyValuePair<string, int>(mazes[i].Name, i));
            }
            DefaultMaze = 0;
            IsDataLoaded = true;
        }
    }
}
