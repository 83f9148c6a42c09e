/*
 * Keeps best scores in two parallel lists matched by index, so keys[i] owns scores[i], under a key
 * made from the mode name and a parameter string.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace MetroSnake
{
    [DataContract]
    public class HighScores
    {
        [DataMember]
        public List<string> keys = new List<string>();

        [DataMember]
        public List<int> scores = new List<int>();

        public void SetHighScore(int score, GameModes gameMode, string parameters = "")
        {
            // For example, Maze with "Caves" gives the key "MazeCaves", and ClassicOpen with ""
            // gives "ClassicOpen".
            string key = gameMode.ToString() + parameters;
            bool found = false;
            for (int i = 0; i < keys.Count; i++)
            {
                if (keys[i] == key)
                {
                    // Overwrites without comparing, so the caller decides whether the score beats
                    // the old one.
                    scores[i] = score;
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                keys.Add(key);
                scores.Add(score);
            }
        }

        public int GetHighScore(GameModes gameMode, string parameters = "")
        {
            string key = gameMode.ToString() + parameters;
            for (int i = 0; i < keys.Count; i++)
            {
                if (keys[i] == key)
                    return scores[i];
            }
            // An unseen key is recorded with score 0, so a read also grows both lists.
            keys.Add(key);
            scores.Add(0);
            return 0;
        }

    }
}
