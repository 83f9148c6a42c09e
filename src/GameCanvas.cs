/*
 * Keeps the board as a grid of play items plus an index of the same items grouped by exact type.
 * Every add and remove goes through AddPlayItem and RemovePlayItem, so the grid and the index stay
 * in step. A Location's X is the row and its Y is the column. When an item is added with overwrite
 * onto an occupied cell, the old item is evicted and handed back to the caller, which is how a
 * snake learns what its head hit.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;

namespace MetroSnake
{
    [DataContract]
    [KnownType(typeof(SnakeElement))]
    [KnownType(typeof(Food))]
    [KnownType(typeof(MegaFood))]
    [KnownType(typeof(WallElement))]
    public class PlayItem : IPlayItem
    {
        [DataMember]
        public Point Location { get; set; }
        [DataMember]
        public bool DeadOnCollision { get; set; }
    }
    [DataContract]
    [KnownType(typeof(OpponentSnakeElement))]
    public class SnakeElement : PlayItem
    {
        public SnakeElement(int row, int col)
        {
            Location = new Point(row, col);
            DeadOnCollision = false;
        }
        public override int GetHashCode()
        {
            // Packs the row into the high 16 bits and the column into the low bits, so row 3,
            // column 5 hashes to 3 * 65536 + 5 = 196613.
            return (int)Location.X << 16 | (int)this.Location.Y;
        }
        public override bool Equals(object obj)
        {
            // Elements on the same cell compare equal, so list removals that rely on Equals match
            // by cell rather than by instance.
            return this.Location == ((SnakeElement)obj).Location;
        }
        /// <summary>
        /// This is not a data member, so it is not part of the saved state.
        /// </summary>
        public bool IsHead { get; set; }
    }
    [DataContract]
    public class OpponentSnakeElement : SnakeElement
    {
        public OpponentSnakeElement(int row, int col) : base(row, col) { }
    }
    [DataContract]
    public class GameCanvas
    {
        /// <summary>
        /// Each runtime type gets its own list here, so subtypes are kept apart from their base
        /// type.
        /// </summary>
        Dictionary<Type, List<PlayItem>> _playItems = new Dictionary<Type, List<PlayItem>>();
        PlayItem[][] _playBoard;
        public int NumRows { get; set; }
        public int NumCols { get; set; }
        public void AddFood(int count)
        {
            // Draws until count placements succeed without overwriting anything. A count of zero
            // or less still places one item, because the loop test runs after the first try.
            do
            {
                var random = new Random();
                // Rounding a draw from [0, NumRows - 1) gives 0 to NumRows - 1, but the two end
                // indexes each get half a slot. With 20 rows, row 0 needs a draw below 0.5.
                var row = (int)Math.Round(random.NextDouble() * (this.NumRows - 1));
                var col = (int)Math.Round(random.NextDouble() * (this.NumCols - 1));

                PlayItem food = new Food(row, col);
                if (AddPlayItem(food, false))
                {
                    count--;
                }

            } while (count > 0);
        }
        public void AddMegaFood(int count)
        {
            do
            {
                var random = new Random();
                var row = (int)Math.Round(random.NextDouble() * (this.NumRows - 1));
                var col = (int)Math.Round(random.NextDouble() * (this.NumCols - 1));

                var mfood = new MegaFood(row, col);
                mfood.ExpiryCountdown = 38;
                if (AddPlayItem(mfood, false))
                {
                    count--;
                }
            }
            while(count > 0);
        }
        public Dictionary<Type, List<PlayItem>> PlayItems { get { return _playItems; } }
        [DataMember]
        public PlayItem[][] PlayBoard { get { return _playBoard; } }
        public GameCanvas(int numRows, int numCols)
        {
            this.NumCols = numCols;
            this.NumRows = numRows;
            this._playBoard = new PlayItem[NumRows][];

            for (int i = 0; i < NumRows; i++)
            {
                _playBoard[i] = new PlayItem[NumCols];
            }
        }

        public bool AddPlayItem(PlayItem item)
        {
            return AddPlayItem(item, true, out _);
        }
        public bool AddPlayItem(PlayItem item, bool overwrite)
        {
            return AddPlayItem(item, overwrite, out _);
        }
        /// <summary>
        /// With overwrite off, an occupied cell is left untouched and false is returned. Otherwise
        /// the old occupant is removed from both the grid and its type list and returned through
        /// originalItem, and the new item is indexed under its exact type.
        /// </summary>
        public bool AddPlayItem(PlayItem item, bool overwrite, out PlayItem originalItem)
        {
            int row, col;
            row = (int)item.Location.X;
            col = (int)item.Location.Y;
            originalItem = null;
            if (overwrite || GetPlayItem(row, col) == null)
            {
                originalItem = _playBoard[row][col];
                if (overwrite && originalItem != null)
                {
                    RemovePlayItem(originalItem);
                }
                _playBoard[row][col] = item;
                if (!_playItems.ContainsKey(item.GetType()))
                {
                    _playItems.Add(item.GetType(), new List<PlayItem>());
                }
                _playItems[item.GetType()].Add(item);
                return true;
            }
            return false;
        }
        public PlayItem GetPlayItem(int row, int col)
        {
            return _playBoard[row][col];
        }
        /// <summary>
        /// Clears whatever occupies the item's cell, so the item must still be at the location it
        /// was added with, and its type must already have a list in the index.
        /// </summary>
        public void RemovePlayItem(PlayItem item)
        {
            int row, col;
            row = (int)item.Location.X;
            col = (int)item.Location.Y;
            _playBoard[row][col] = null;
            _playItems[item.GetType()].Remove(item);
        }

        public PlayItem GetPlayItemAt(int row, int col)
        {
            return _playBoard[row][col];
        }

        /// <summary>
        /// Returns the live index list, so a caller that removes items while walking it must go
        /// from the end.
        /// </summary>
        public List<PlayItem> GetAllItems(Type itemType)
        {
            if (_playItems.ContainsKey(itemType))
            {
                return _playItems[itemType];
            }
            return new List<PlayItem>();
        }

    }
}
