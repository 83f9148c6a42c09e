/*
 * A serializable play item placed at a row and column, with a score that subclasses can override.
 */
using System.Windows;
using System.Runtime.Serialization;

namespace MetroSnake
{
    [DataContract]
    public class Food : PlayItem
    {
        public Food(int row, int col)
        {
            // The row becomes the point's X and the column its Y.
            Location = new System.Windows.Point(row, col);
        }

        public virtual int Score
        {
            get
            {
                return 7;
            }
        }
    }
}
