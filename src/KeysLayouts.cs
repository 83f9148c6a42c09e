/*
 * Control layouts a player can choose; GameSettings stores one and defaults to ArrowKeys.
 */
namespace MetroSnake
{
    public enum KeysLayouts
    {
        ArrowKeys,
        Cycling,
        Stairs
    }
}
