/*
 * Runs one game on a fixed 20 by 20 canvas, driven by a shared GameState that holds the snakes and
 * the score. The constructor either restores saved play items or, for a new maze game, draws the
 * maze's walls. The caller then adds snakes and food before calling GameLoop once per tick.
 * GameLoop moves the player snake and then the opponent. MoveSnake turns whatever each head lands
 * on into scoring, growth, food respawn, body cuts or death, and it counts down bonus food expiry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace MetroSnake
{
    public class GameInstanceState
    {

    }
    public class GameInstance
    {
        GameCanvas _canvas;
        public GameCanvas Canvas { get { return _canvas; } }
        private GameState State { get; set; }
        /// <summary>
        /// These are fixed at 20 and are not taken from the state's own row and column counts.
        /// </summary>
        public readonly int NumRows = 20;
        public readonly int NumCols = 20;

        private bool highScoreReached = false;

        private static Microsoft.Xna.Framework.Audio.SoundEffect eatSound;

        public GameInstance(GameState state)
        {
            State = state;
            _canvas = new GameCanvas(NumRows, NumCols);

            if (state.InProgress)
            {
                RestoreCanvas();
                string highScoreLevel = "";
                // Only for a resumed maze game, compares the saved score with the stored high
                // score for the mode.
                if (State.GameMode == GameModes.Maze && State.Score > ((App)App.Current).GetHighScore(State.GameMode, highScoreLevel))
                {
                    highScoreReached = true;
                }
            }
            else
            {
                if (state.GameMode == GameModes.Maze)
                {
                    // Maze points are fractions of the board: X scales to a column and Y to a row.
                    // For example, X 0.5 gives (int)(19 * 0.5) = 9. Each pair of consecutive
                    // points forms one wall segment.
                    var maze = ((App)App.Current).Mazes[state.MazeNumber];
                    foreach (var line in maze.Lines)
                    {
                        for (int j = 0; j < line.Count - 1; j++)
                        {
                            var col1 = (int)((NumCols - 1) * line[j].X);
                            var row1 = (int)((NumRows - 1) * line[j].Y);
                            var col2 = (int)((NumCols - 1) * line[j + 1].X);
                            var row2 = (int)((NumRows - 1) * line[j + 1].Y);
                            // Equal columns give a vertical run. Any other pair is drawn as a
                            // horizontal run along the first point's row, so a diagonal segment
                            // loses its second row.
                            if (col1 == col2)
                            {
                                var temprow = 0;

                                // Swaps the ends so the loop always counts upward, and both end
                                // cells are included.
                                if (row1 > row2)
                                {
                                    temprow = row1;
                                    row1 = row2;
                                    row2 = temprow;
                                }
                                for (var row = row1; row <= row2; row++)
                                {
                                    WallElement wallElement = new WallElement();
                                    wallElement.Location = new Point(row, col1);
                                    // Uses overwrite, so a cell shared by two segments ends up
                                    // holding the later wall element.
                                    _canvas.AddPlayItem(wallElement);
                                }

                            }
                            else
                            {

                                var tempcol = 0;

                                if (col1 > col2)
                                {
                                    tempcol = col1;
                                    col1 = col2;
                                    col2 = tempcol;
                                }

                                for (var col = col1; col <= col2; col++)
                                {
                                    WallElement wallElement = new WallElement();
                                    wallElement.Location = new Point(row1, col);
                                    _canvas.AddPlayItem(wallElement);
                                }
                            }
                        }
                    }
                }
            }


        }
        public void RestoreCanvas()
        {
            // Saved items are re-added with overwrite, so a later item on the same cell replaces
            // an earlier one.
            foreach (var item in State.PlayItems)
            {
                _canvas.AddPlayItem(item);
            }
        }
        public void AddFood(int count)
        {
            _canvas.AddFood(count);
        }
        /// <summary>
        /// The list runs tail first and head last. By default, length 3 on 20 columns sits on row
        /// 10 at columns 8, 9 and 10, with the head at 10. A new snake's direction starts as Right,
        /// the first enum value, so it moves away from its own body. A row of -1 also overrides any
        /// column passed in.
        /// </summary>
        public void AddSnake(int snakeLength, int row = -1, int col = -1)
        {
            State.SnakeInstance = new Snake();
            if (row == -1)
            {
                row = NumRows / 2;
                col = (NumCols - snakeLength) / 2;
            }
            for (int i = col; i < col + snakeLength; i++)
            {
                var element = new SnakeElement(row, i);
                State.SnakeInstance.Elements.Add(element);
                _canvas.AddPlayItem(element, true);
            }
            (State.SnakeInstance.Elements[State.SnakeInstance.Elements.Count - 1] as SnakeElement).IsHead = true;
        }
        public void AddOpponentSnake(int snakeLength)
        {
            State.OpponentSnakeInstance = new OpponentSnake();
            var row = NumRows / 2;
            // Shifted three columns right of the player's default spot. For length 3 that is
            // columns 11 to 13, just past the player's head at column 10.
            var col = (NumCols - snakeLength) / 2 + 3;
            for (int i = col; i < col + snakeLength; i++)
            {
                var element = new OpponentSnakeElement(row, i);
                State.OpponentSnakeInstance.Elements.Add(element);
                _canvas.AddPlayItem(element, true);
            }
            (State.OpponentSnakeInstance.Elements[State.OpponentSnakeInstance.Elements.Count - 1] as SnakeElement).IsHead = true;
        }
        /// <summary>
        /// Returns false when the game is over. The player moves first, so a fatal player move ends
        /// the tick before the opponent moves.
        /// </summary>
        public bool GameLoop()
        {
            var snakeResult = MoveSnake(State.SnakeInstance);
            if (snakeResult == Collision.DeadCollision)
            {
                return false;
            }
            if (State.OpponentSnakeInstance != null && State.OpponentSnakeInstance.Elements.Count > 0)
            {
                // The opponent must pick its direction before moving, and it sees the board after
                // the player's move.
                State.OpponentSnakeInstance.DecideMove(State.SnakeInstance, _canvas, NumRows, NumCols);
                var opponentResult = MoveSnake(State.OpponentSnakeInstance);
                if (opponentResult == Collision.DeadCollision)
                {
                    // A fatal opponent move does not end the game and skips the comparison below.
                    return true;
                }

                // After a snake collision, a strictly longer opponent ends the game. Otherwise,
                // ties included, the opponent is dropped from the state and its body from the
                // board. For example, player length 5 against opponent length 4 drops the opponent.
                if (snakeResult == Collision.SnakeCollision || opponentResult == Collision.SnakeCollision)
                {
                    if (State.OpponentSnakeInstance.Elements.Count > State.SnakeInstance.Elements.Count)
                    {
                        return false;
                    }
                    else
                    {
                        State.OpponentSnakeInstance.RemoveTail(State.OpponentSnakeInstance.Elements[State.OpponentSnakeInstance.Elements.Count - 1] as SnakeElement, _canvas);
                        State.OpponentSnakeInstance = null;
                    }
                }
            }
            return true;
        }

        private enum Collision
        {
            None,
            DeadCollision,
            SnakeCollision
        }

        /// <summary>
        /// Moves one snake and inspects the item its head displaced. The mega food countdown at the
        /// end runs only when the move returns normally, and it runs once for every snake moved, so
        /// it drops twice per tick when an opponent is present.
        /// </summary>
        private Collision MoveSnake(Snake snake)
        {
            PlayItem item = snake.Move(_canvas, NumRows, NumCols);
            if (item != null)
            {
                if (item is Food)
                {
                    if (snake.GetType() != typeof(OpponentSnake))
                    {
                        // Scores are computed before growth: food Score times (1 + SpeedLevel *
                        // 0.1), plus length / 4 in integer division. A Score of 10 at speed 3 with
                        // length 9 gives 13.0 + 2 = 15. The opponent never scores.
                        State.Score += (int)(((Food)item).Score * (1 + State.SpeedLevel * 0.1) + State.SnakeInstance.Elements.Count /4);
                    }
                    // Must follow the Move that just ran, because the new tail goes back to the
                    // cell the old tail vacated.
                    snake.AddTail(_canvas);
                    // Exact type check, so only plain Food respawns. Other Food-typed items, such
                    // as mega food, do not.
                    if (item.GetType() == typeof(Food))
                    {
                        _canvas.AddFood(1);
                    }
                    var random = new Random();
                    // True only for draws below 0.125, a 1 in 8 chance per item eaten.
                    if ((int)(random.NextDouble() * 8) == 0)
                    {
                        _canvas.AddMegaFood(1);
                    }
                    if ( ((App)App.Current).Settings.Sounds)
                    {
                        // Read once and kept, so eating opens no new stream or effect each time.
                        if (eatSound == null)
                        {
                            using (var stream = Microsoft.Xna.Framework.TitleContainer.OpenStream("Audio/Eat2.wav"))
                            {
                                eatSound = Microsoft.Xna.Framework.Audio.SoundEffect.FromStream(stream);
                            }
                        }
                        // XNA audio played from a Silverlight app needs the framework dispatcher
                        // pumped before Play.
                        Microsoft.Xna.Framework.FrameworkDispatcher.Update();
                        eatSound.Play();
                    }
                    
                }
                else
                {
                    // A snake's head landing on its own kind of element is fatal. The tail cell is
                    // never one of these, because Move frees the tail before placing the head.
                    if (item.GetType() == typeof(SnakeElement) && typeof(Snake) == snake.GetType())
                    {
                        return Collision.DeadCollision;
                    }
                    if (item.GetType() == typeof(OpponentSnakeElement) && typeof(OpponentSnake) == snake.GetType())
                    {
                        return Collision.DeadCollision;
                    }
                    // Hitting the other snake's body cuts that snake from the hit element back to
                    // its tail. The player gains 500 for a cut and loses 500 when cut.
                    if (item.GetType() == typeof(OpponentSnakeElement) && typeof(Snake) == snake.GetType())
                    {
                        
                        State.OpponentSnakeInstance.RemoveTail(item as SnakeElement, _canvas);
                        State.Score += 500;
                        return Collision.SnakeCollision;
                    }
                    if (item.GetType() == typeof(SnakeElement) && typeof(OpponentSnake) == snake.GetType())
                    {

                        State.SnakeInstance.RemoveTail(item as SnakeElement, _canvas);
                        State.Score -= 500;
                        return Collision.SnakeCollision;
                    }
                    // Covers items such as walls. Snake elements are created with DeadOnCollision
                    // false, so they never end a move here.
                    if (item.DeadOnCollision)
                    {
                        return Collision.DeadCollision;
                    }
                }
            }
            List<PlayItem> megafoodList = _canvas.GetAllItems(typeof(MegaFood));
            // Walks backwards because RemovePlayItem shrinks the same live list. A mega food set
            // to 38 is removed on its 39th decrement, when it reaches -1.
            for (int i = megafoodList.Count -1; i >= 0; i--)
            {
                MegaFood megaFood = megafoodList[i] as MegaFood;
                    megaFood.ExpiryCountdown--;
                    if (megaFood.ExpiryCountdown == -1)
                    {
                        _canvas.RemovePlayItem(megaFood);
                    }
                
            }
            return Collision.None;
        }
        public void ChangeSnakeDirection(Snake.SnakeDirection dir)
        {
            // Enum order is Right 0, Down 1, Left 2, Up 3, so a difference of 1 or 3 means a
            // quarter turn. For example, Right to Up is 3 and accepted, while Right to Left is 2
            // and ignored. Keeping the current direction gives 0 and is ignored too.
            if (Math.Abs((short)State.SnakeInstance.Direction - (short)dir) == 1 || Math.Abs((short)State.SnakeInstance.Direction - (short)dir) == 3)
            {
                State.SnakeInstance.Direction = dir;
            }
        }
    }
}
