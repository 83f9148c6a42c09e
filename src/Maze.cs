/*
 * Describes the game's wall layouts as fixed data. An abstract base holds a layout's name, its
 * walls and a start point, and each subclass fills these in within its constructor. A layout is a
 * list of walls, and each wall is an ordered list of points. Every coordinate lies between 0 and 1
 * as a fraction of the field's width or height, so 0.5 is the centre. Only Cross replaces the
 * start point that the base constructor sets.
 */
using System.Collections.Generic;
using System.Windows;

namespace MetroSnake
{
    /// <summary>
    /// The base sets only the start point. Lines stays null until a subclass assigns it, which
    /// every shown subclass does.
    /// </summary>
    public abstract class Maze
    {
        /// <summary>
        /// The protected setter lets only subclasses assign the name. Each shown layout sets it to
        /// its own class name.
        /// </summary>
        public virtual string Name { get; protected set; }
        /// <summary>
        /// The outer list holds the separate walls, and each inner list holds one wall's points in
        /// order. Walls may share end points, as they do in Caves.
        /// </summary>
        public List<List<Point>> Lines { get; set; }
        /// <summary>
        /// Uses the same field fractions as the walls. Cross sets 0.7, 0.7, which puts the start
        /// 70% of the way across and along.
        /// </summary>
        public Point SnakePosition { get; set; }

        /// <summary>
        /// (0, 0) sets no start of its own: the snake starts at the game's default spot mid-board,
        /// so layouts with a wall through that spot must override it.
        /// </summary>
        public Maze()
        {
            this.SnakePosition = new Point(0, 0);
        }
    }

    public class Tunnel : Maze
    {
        public Tunnel()
            : base()
        {
            this.Name = "Tunnel";
            this.Lines = new List<List<Point>>();
            // Each of the four corner walls runs 0.33 along one edge to its corner, then 0.33
            // along the other edge. This leaves every edge open in the middle, from 0.33 to 0.66.
            this.Lines.Add(new List<Point>() {
                new Point(0.33, 0),
                new Point(0, 0),
                new Point(0, 0.33),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0.66, 0),
                new Point(1, 0),
                new Point(1, 0.33),
             });
            this.Lines.Add(new List<Point>() {
                new Point(1, 0.66),
                new Point(1, 1),
                new Point(0.66, 1),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0.33, 1),
                new Point(0, 1),
                new Point(0, 0.66),
             });
            // Two bars from 0.2 to 0.8, at heights 0.4 and 0.6, form the tunnel. The default
            // mid-board start at 0.5 falls between them, so no start override is needed.
            this.Lines.Add(new List<Point>() {
                new Point(0.2, 0.4),
                new Point(0.8, 0.4),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0.2, 0.6),
                new Point(0.8, 0.6),
             });
        }
    }

    /// <summary>
    /// Two uprights at x 0.2 and x 0.8, each running from 0.2 to 0.8, with one crossbar attached to
    /// each.
    /// </summary>
    public class Twots : Maze
    {
        public Twots()
            : base()
        {
            this.Name = "Twots";
            this.Lines = new List<List<Point>>();
            this.Lines.Add(new List<Point>() {
                new Point(0.2, 0.2),
                new Point(0.2, 0.8),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0.8, 0.2),
                new Point(0.8, 0.8),
             });
            // Starts on the left upright and stops at 0.7, leaving a 0.1 gap before the right
            // upright at 0.8.
            this.Lines.Add(new List<Point>() {
                new Point(0.2, 0.3),
                new Point(0.7, 0.3),
             });
            // Mirrors the bar above: it starts at 0.3, 0.1 clear of the left upright, and reaches
            // the right one. The mid-board start at 0.5 lies between the bars at 0.3 and 0.7.
            this.Lines.Add(new List<Point>() {
                new Point(0.3, 0.7),
                new Point(0.8, 0.7),
             });
        }
    }

    /// <summary>
    /// The bars at 0.2 and 0.6 leave the left edge and stop at 0.75, leaving a 0.25 gap on the
    /// right. The bars at 0.4 and 0.8 start at 0.3, leaving 0.3 open on the left, so a path
    /// downward switches sides at every bar. The start at 0.5 falls between the bars at 0.4 and
    /// 0.6.
    /// </summary>
    public class ZigZag : Maze
    {
        public ZigZag()
            : base()
        {
            this.Name = "ZigZag";
            this.Lines = new List<List<Point>>();
            this.Lines.Add(new List<Point>() {
                new Point(0, 0.2),
                new Point(0.75, 0.2),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0, 0.6),
                new Point(0.75, 0.6),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0.3, 0.4),
                new Point(1, 0.4),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0.3, 0.8),
                new Point(1, 0.8),
             });
            // These two walls are full height on the left and right edges. The top and bottom
            // edges have no wall.
            this.Lines.Add(new List<Point>() {
                new Point(1, 0),
                new Point(1, 1),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0, 0),
                new Point(0, 1),
             });
        }
    }

    /// <summary>
    /// Splits the field into four quarters through its centre. The start is moved to 0.7, 0.7,
    /// because the default start mid-board lies on the cross lines.
    /// </summary>
    public class Cross : Maze
    {
        public Cross()
            : base()
        {
            this.Name = "Cross";
            this.Lines = new List<List<Point>>();
            this.Lines.Add(new List<Point>() {
                new Point(0.5, 0),
                new Point(0.5, 1),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0, 0.5),
                new Point(1, 0.5),
             });
            // 0.7, 0.7 lies in the quarter beyond both cross lines, 0.2 from each.
            this.SnakePosition = new Point(0.7, 0.7);
        }
    }

    /// <summary>
    /// Builds four stacks of seven bars, one stack in each corner, with each bar 0.05 below the one
    /// before. The left stacks span x 0 to 0.35 and the right stacks x 0.7 to 1; the top stacks
    /// span y 0 to 0.30 and the bottom stacks 0.70 to 1. The channels at x 0.35 to 0.7 and y 0.30
    /// to 0.70 stay free, so the mid-board start is clear.
    /// </summary>
    public class Blocks : Maze
    {
        public Blocks()
            : base()
        {
            this.Name = "Blocks";
            this.Lines = new List<List<Point>>();
            // The first bar lies on the top edge, at 0.
            this.Lines.Add(new List<Point>() {
                new Point(0, 0),
                new Point(0.35, 0),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0, 0.05),
                new Point(0.35, 0.05),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0, 0.10),
                new Point(0.35, 0.10),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0, 0.15),
                new Point(0.35, 0.15),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0, 0.20),
                new Point(0.35, 0.20),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0, 0.25),
                new Point(0.35, 0.25),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0, 0.30),
                new Point(0.35, 0.30),
             });
            // Top-right stack: same heights as the top-left stack, running from x 0.7 to the right
            // edge.
            this.Lines.Add(new List<Point>() {
                new Point(0.7, 0),
                new Point(1, 0),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0.7, 0.05),
                new Point(1, 0.05),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0.7, 0.10),
                new Point(1, 0.10),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0.7, 0.15),
                new Point(1, 0.15),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0.7, 0.20),
                new Point(1, 0.20),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0.7, 0.25),
                new Point(1, 0.25),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0.7, 0.30),
                new Point(1, 0.30),
             });
            // Bottom-left stack: runs from 0.70 down to the bottom edge at 1, mirroring the top
            // stack's 0 to 0.30.
            this.Lines.Add(new List<Point>() {
                new Point(0, 0.70),
                new Point(0.35, 0.70),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0, 0.75),
                new Point(0.35, 0.75),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0, 0.80),
                new Point(0.35, 0.80),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0, 0.85),
                new Point(0.35, 0.85),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0, 0.90),
                new Point(0.35, 0.90),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0, 0.95),
                new Point(0.35, 0.95),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0, 1),
                new Point(0.35, 1),
             });
            // Bottom-right stack, which fills the fourth corner.
            this.Lines.Add(new List<Point>() {
                new Point(0.7, 0.70),
                new Point(1, 0.70),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0.7, 0.75),
                new Point(1, 0.75),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0.7, 0.80),
                new Point(1, 0.80),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0.7, 0.85),
                new Point(1, 0.85),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0.7, 0.90),
                new Point(1, 0.90),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0.7, 0.95),
                new Point(1, 0.95),
             });
            this.Lines.Add(new List<Point>() {
                new Point(0.7, 1),
                new Point(1, 1),
             });
        }
    }
    public class Box : Maze
    {
        public Box()
            : base()
        {
            this.Name = "Box";
            this.Lines = new List<List<Point>>();
            // A single wall traces the whole border. The last point repeats the first, (0, 0),
            // which adds the left side back up to the start corner, so all four edges are walled.
            this.Lines.Add(new List<Point>() {
                new Point(0,0),
                new Point(1,0),
                new Point(1, 1),
                new Point(0,1),
                new Point(0,0)
            });
        }
    }

    public class Caves : Maze
    {
        public Caves()
            : base()
        {
            this.Name = "Caves";
            this.Lines = new List<List<Point>>();
            // Runs from just below the top-right corner along the whole top edge, then steps down
            // and right through (0.2, 0.2) to x 0.4. It then drops to the bottom edge, runs along
            // it, and stops at 0.95 on the right edge. The mid-board start lies right of the drop
            // at x 0.4.
            this.Lines.Add(new List<Point>() {
                new Point(1, 0.05),
                new Point(1, 0),
                new Point(0, 0),
                new Point(0, 0.05),
                new Point(0.2, 0.05),
                new Point(0.2, 0.2),
                new Point(0.4, 0.2),
                new Point(0.4, 1),
                new Point(1, 1),
                new Point(1, 0.95)
            });
            // Joins the first wall at (0.2, 0.2) to close the top of the left cave, then walls the
            // left edge down to 0.75.
            this.Lines.Add(new List<Point>() {
                new Point(0.2, 0.2),
                new Point(0, 0.2),
                new Point(0, 0.75)
            });
            // Walls the left edge from 0.95 to the bottom corner and meets the first wall at (0.4,
            // 1). The left edge is then open only between 0.75 and 0.95, which is the single break
            // around the cave spanning x 0 to 0.4 and y 0.2 to 1.
            this.Lines.Add(new List<Point>() {
                new Point(0, 0.95),
                new Point(0, 1),
                new Point(0.4, 1)
            });
            // Walls the right edge from 0.2 to 0.75. With the first wall ending at 0.05 and 0.95,
            // the right edge stays open from 0.05 to 0.2 and from 0.75 to 0.95.
            this.Lines.Add(new List<Point>() {
                new Point(1, 0.2),
                new Point(1, 0.75)
            });

        }
    }
}
