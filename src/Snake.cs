/*
 * A snake's body is an ordered list, tail at index 0 and head at the end. Move advances it by
 * relocating the tail element to the new head cell, wrapping at the board edges, and returns
 * whatever it displaced there. AddTail grows the snake by re-adding an element at the tail
 * position the last Move recorded. RemoveTail cuts the body from a hit element back to the tail.
 * CreateSnakeElement is overridable so a subclass grows with its own element type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MetroSnake
{
    [DataContract]
    [KnownType(typeof(OpponentSnake))]
    public class Snake : ICompositePlayItem
    {
        private List<PlayItem> elements = new List<PlayItem>();
        [DataMember]
        public List<PlayItem> Elements
        {
            get { return elements; }
            set { elements = value; }
        }
        public enum SnakeDirection
        {
            Right,
            Down,
            Left,
            Up
        }
        [DataMember]
        public SnakeDirection Direction { get; set; }

        public PlayItem Move(GameCanvas canvas, int maxRows, int maxCols)
        {
            int row, col;
            // X is the row and Y the column of the head.
            row = (int)Elements[Elements.Count - 1].Location.X;
            col = (int)Elements[Elements.Count - 1].Location.Y;
            switch (Direction)
            {
                case SnakeDirection.Right:
                    col++;
                    break;
                case SnakeDirection.Left:
                    col--;
                    break;
                case SnakeDirection.Up:
                    row--;
                    break;
                case SnakeDirection.Down:
                    row++;
                    break;
                default:
                    break;
            }

            // Wraps around the edges. With 20 columns, column -1 becomes 19 and column 20 becomes
            // 0.
            col = (col + maxCols) % maxCols;
            row = (row + maxRows) % maxRows;


            var tail = Elements[0] as SnakeElement;
            // Saved so AddTail can restore this cell if the move turns out to eat food.
            LastTailLocationRow = (int)tail.Location.X;
            LastTailLocationCol = (int)tail.Location.Y;

            //move the tail to the head
            canvas.RemovePlayItem(tail);
            // The tail leaves the board before the head lands, so moving into the cell just freed
            // returns null. This needs at least two elements, because the new head's predecessor
            // is read from the remaining list.
            Elements.RemoveAt(0);
            var head = Elements[Elements.Count - 1] as SnakeElement;
            head.IsHead = false;
            tail.Location = new System.Windows.Point(row, col);
            tail.IsHead = true;
            Elements.Add(tail);
            PlayItem originalItem = null;
            // Overwrites, so any food, wall or body already in the cell is evicted and returned to
            // the caller.
            canvas.AddPlayItem(tail, true, out originalItem);

            return originalItem;
        }
        public int LastTailLocationRow { get; set; }
        public int LastTailLocationCol { get; set; }
        public void AddTail(GameCanvas canvas)
        {

            var element = CreateSnakeElement(LastTailLocationRow, LastTailLocationCol);
            canvas.AddPlayItem(element, true);
            // Inserting at index 0 keeps the list ordered tail first.
            Elements.Insert(0, element);
        }

        public void RemoveTail(SnakeElement element, GameCanvas canvas)
        {
            bool foundElement = false;
            int index = 0;
        
            // Scans from head to tail and finds the hit element by reference. That element and
            // everything behind it come off the board. For example, a hit at index 2 of 6 removes
            // indexes 0 to 2 and leaves 3 elements.
            for (int i = Elements.Count - 1; i >=0; i--)
            {
                if (!foundElement && Elements[i] == element)
                {
                    foundElement = true;
                    index = i;
                }

                if (foundElement)
                {
                    canvas.RemovePlayItem(Elements[i]);
                }
                
            }
            Elements.RemoveRange(0, index + 1);
        }
        protected virtual SnakeElement CreateSnakeElement(int row, int col)
        {
            return new SnakeElement(row, col);
        }
    }
}
