/*
 * Steers the computer snake once per tick, before it moves. It targets the first mega food on the
 * board, or else the first food, and picks the shorter wrapped route on each axis. It tries not to
 * reverse onto its own body. It then turns clockwise, up to four times, until the next cell holds
 * neither its own body nor a wall. If no food exists, it simply copies the player's direction. It
 * grows with its own element type, so the game can tell the two bodies apart.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MetroSnake
{
    [DataContract]
    public class OpponentSnake : Snake
    {
        // Static, as a field initializer does not run when a saved snake is read back.
        private static readonly Random random = new Random();
        protected override SnakeElement CreateSnakeElement(int row, int col)
        {
            return new OpponentSnakeElement(row, col);
        }
        public void DecideMove(Snake ourSnake, GameCanvas canvas, int maxRows, int maxCols)
        {
            RunFrom(ourSnake, canvas, maxRows, maxCols);
        }

        public void RunFrom(Snake ourSnake, GameCanvas canvas, int maxRows, int maxCols)
        {
            int row, col;
            row = (int)Elements[Elements.Count - 1].Location.X;
            col = (int)Elements[Elements.Count - 1].Location.Y;

            // Kept for the case where there is nothing to target.
            SnakeDirection dir = ourSnake.Direction;

            PlayItem target = null;
            List<PlayItem> destinations = canvas.GetAllItems(typeof(MegaFood));
            if (destinations.Count > 0)
            {
                // The first item in the type list, which is the oldest one still on the board.
                target = destinations[0];
            }
            else
            {
                destinations = canvas.GetAllItems(typeof(Food));
                if (destinations.Count > 0)
                {
                    target= destinations[0];
                }

            }

            if (target != null)
            {

                int targetRow = (int)target.Location.X;
                int targetCol = (int)target.Location.Y;

                SnakeDirection bestHDir = this.Direction;
                SnakeDirection bestVDir = this.Direction;

                bool horizontalPerfect = false;
                bool verticalPerfect = false;

                // Same row means the target lies straight along the row, so only a horizontal move
                // is needed.
                if (targetRow == row)
                {
                    horizontalPerfect = true;
                }
                else if (targetRow - row > 0)
                {
                    // Takes the direct route when it is under half the board, and otherwise wraps
                    // the other way. Row 2 to row 17 on 20 rows is 15 steps down, which is not
                    // under 10, so it goes Up and wraps in 5 steps.
                    if (targetRow - row < maxRows / 2)
                    {
                        bestVDir = SnakeDirection.Down;
                    }
                    else
                    {
                        bestVDir = SnakeDirection.Up;
                    }
                }
                else
                {
                    if (row - targetRow < maxRows / 2)
                    {
                        bestVDir = SnakeDirection.Up;
                    }
                    else
                    {
                        bestVDir = SnakeDirection.Down;
                    }
                }
                if (targetCol == col)
                {
                    verticalPerfect = true;
                }
                else if (targetCol - col > 0)
                {
                    // The column distance is compared against half of maxCols.
                    if (targetCol - col < maxCols / 2)
                    {
                        bestHDir = SnakeDirection.Right;
                    }
                    else
                    {
                        bestHDir = SnakeDirection.Left;
                    }
                }
                else
                {
                    if (col - targetCol < maxCols / 2)
                    {
                        bestHDir = SnakeDirection.Left;
                    }
                    else
                    {
                        bestHDir = SnakeDirection.Right;
                    }
                }
                //horizontalPerfect
                if (horizontalPerfect && Opposite(bestHDir, this.Direction))
                {
                    // Rounding a draw from [0, 1) gives 0 for draws below one half, so Up and Down
                    // are about equally likely.
                    if (Math.Round(random.NextDouble()) == 0)
                    {
                        this.Direction = SnakeDirection.Up;
                    }
                    else
                    {
                        this.Direction = SnakeDirection.Down;
                    }
                }
                //verticalPerfect
                if (verticalPerfect && Opposite(bestVDir, this.Direction))
                {
                    if (Math.Round(random.NextDouble()) == 0)
                    {
                        this.Direction = SnakeDirection.Up;
                    }
                    else
                    {
                        this.Direction = SnakeDirection.Down;
                    }
                }

                // When not aligned on either axis and the better route on the current axis would
                // be a reversal, turns onto the other axis instead.
                if (!verticalPerfect && !horizontalPerfect)
                {
                    if ((this.GetOrientation(this.Direction) == Orientation.Vertical) && (Opposite(bestVDir, this.Direction)))
                    {
                        this.Direction = bestHDir;
                    }
                    else if (this.GetOrientation(this.Direction) == Orientation.Horizontal && Opposite(bestHDir, this.Direction))
                    {
                        this.Direction = bestVDir;
                    }

                }
                //horizontalPerfect
                if (horizontalPerfect && !verticalPerfect)
                {
                    this.Direction = bestHDir;
                }
                //verticalPerfect
                if (!horizontalPerfect)
                {
                    if (verticalPerfect)
                    {
                        this.Direction = bestVDir;
                    }
                }

                // Rotates clockwise through Right, Down, Left and Up until the next cell does not
                // collide. If all four are blocked, the fourth turn brings it back to the
                // direction it started with.
                for (int i = 0; i < 4; i++)
                {
                    var nextItem = GetNextElement(canvas, maxRows, maxCols, row, col, this.Direction);
                    if (IsCollision(nextItem) == false)
                    {
                        break;
                    }
                    this.Direction = (SnakeDirection)(((int)this.Direction + 1) % 4);

                }
                return;
            }
            Direction = dir;

        }

        private PlayItem GetNextElement(GameCanvas canvas, int maxRows, int maxCols, int snakeRow, int snakeCol, SnakeDirection direction)
        {

            int row = snakeRow;
            int col = snakeCol;

            switch (direction)
            {
                case SnakeDirection.Down:
                    row++;
                    break;
                case SnakeDirection.Up:
                    row--;
                    break;
                case SnakeDirection.Right:
                    col++;
                    break;
                case SnakeDirection.Left:
                    col--;
                    break;
                default:
                    break;
            }

            // Uses the same wraparound as Snake.Move, so it looks at the cell the head would
            // actually enter.
            row = (row + maxRows) % maxRows;
            col = (col + maxCols) % maxCols;

            return canvas.GetPlayItemAt(row, col);
        }

        private static bool IsCollision(PlayItem nextItem)
        {
            // Only the opponent's own body and walls count. The player's body and food do not.
            return nextItem != null && (nextItem.GetType() == typeof(OpponentSnakeElement) || nextItem.GetType() == typeof(WallElement));
        }

        private bool Opposite(SnakeDirection dir1, SnakeDirection dir2)
        {
            // True only for exact reversals. Equal or perpendicular directions give false.
            if (dir1 == SnakeDirection.Down && dir2 == SnakeDirection.Up)
            {
                return true;
            }
            if (dir1 == SnakeDirection.Left && dir2 == SnakeDirection.Right)
            {
                return true;
            }
            if (dir1 == SnakeDirection.Up && dir2 == SnakeDirection.Down)
            {
                return true;
            }
            if (dir1 == SnakeDirection.Right && dir2 == SnakeDirection.Left)
            {
                return true;
            }
            return false;
        }

        private enum Orientation { Horizontal, Vertical };
        private Orientation GetOrientation(SnakeDirection dir)
        {
            if (dir == SnakeDirection.Up || dir == SnakeDirection.Down) { return Orientation.Vertical; }
            return Orientation.Horizontal;

        }
        /// <summary>
        /// Sets this snake's direction to the player's current direction.
        /// </summary>
        public void Chase(Snake ourSnake, GameCanvas canvas)
        {
            Direction = ourSnake.Direction;
        }
    }
}
