/*
 * Holds a game's settings and progress in a serializable form: mode, maze, speeds, score, snakes
 * and the saved board items. Score and SpeedLevel raise change notifications when set, so anything
 * bound to them updates as GameInstance changes them each tick. Reset starts a new game while
 * keeping the configuration, and GetCanvas rebuilds a board from the saved items only while a game
 * is in progress.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace MetroSnake
{
    [DataContract]
    [KnownType(typeof(SnakeElement))]
    [KnownType(typeof(Food))]
    [KnownType(typeof(MegaFood))]
    public class GameState : INotifyPropertyChanged
    {
        private int speedLevel;
        [DataMember]
        public int SpeedLevel
        {
            get { return speedLevel; }
            // The notification fires on every set, even when the value is unchanged.
            set { speedLevel = value; NotifyPropertyChanged("SpeedLevel"); }
        }
        private int score;
        [DataMember]
        public int Score
        {
            get { return score; }
            set { score = value; NotifyPropertyChanged("Score"); }
        }

        [DataMember]
        public GameModes GameMode { get; set; }
        [DataMember]
        public bool InProgress { get; set; }

        [DataMember]
        public bool NoWalls { get; set; }
        [DataMember]
        public int StartingSpeedLevel { get; set; }

        [DataMember]
        public List<PlayItem> PlayItems { get; set; }

        [DataMember]
        public int NumRows { get; set; }
        [DataMember]
        public int NumCols { get; set; }


        [DataMember]
        public Snake SnakeInstance { get; set; }

        [DataMember]
        public OpponentSnake OpponentSnakeInstance { get; set; }

        [DataMember]
        public KeysLayouts KeysLayout { get; set; }

        [DataMember]
        public int MazeNumber { get; set; }

        [DataMember]
        public bool AddOpponentSnake { get; set; }
        [DataMember]
        public int StartingSnakeLength { get; set; }
        [DataMember]
        public int StartingOpponentSnakeLength { get; set; }

        /// <summary>
        /// Maze games append the chosen maze's name, which is looked up by MazeNumber in the app's
        /// maze list.
        /// </summary>
        public string GameModeDescription
        {
            get
            {
                if (GameMode == GameModes.Maze)
                {
                    return GameMode.GetDescription() + " " + ((App)App.Current).Mazes[MazeNumber].Name;
                }
                return GameMode.GetDescription();
            }
        }

        public string GameModeHighScoreText
        {
            get
            {
                return "High Score";
            }
        }

        public GameState()
        {
            AddOpponentSnake = false;
        }
        /// <summary>
        /// Every mode turns NoWalls on. Only ClassicOpen and Maze set a starting length of 3; other
        /// modes leave it at 0. The speed level is left at 0.
        /// </summary>
        public GameState(GameModes mode)
        {
            GameMode = mode;
            switch (mode)
            {
                case GameModes.ClassicOpen:
                    NoWalls = true;
                    StartingSnakeLength = 3;
                    break;
                case GameModes.Maze:
                    NoWalls = true;
                    StartingSnakeLength = 3;
                    break;
                default:
                    NoWalls = true;
                    break;
            }

           
            

        }

        /// <summary>
        /// Going through the property setters raises change notifications for both values. Clearing
        /// InProgress makes GetCanvas return null.
        /// </summary>
        public void Reset()
        {
            Score = 0;
            SpeedLevel = StartingSpeedLevel;
            InProgress = false;
        }

        /// <summary>
        /// Unlike GameInstance, this uses the saved NumRows and NumCols, and PlayItems must be set
        /// whenever InProgress is true.
        /// </summary>
        public GameCanvas GetCanvas()
        {
            if (!InProgress)
            {
                return null;
            }

            GameCanvas canvas = new GameCanvas(NumRows, NumCols);
            foreach (var element in PlayItems)
            {
                canvas.AddPlayItem(element);
            }
            return canvas;

        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            // The event is null when nothing is subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
