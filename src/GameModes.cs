/*
 * Game modes, each tagged with the display label that GetDescription returns.
 */
using System.ComponentModel;

namespace MetroSnake
{
    public enum GameModes
    {
        [Description("Classic")]
        ClassicOpen,
        [Description("Maze")]
        Maze,
    }
}
