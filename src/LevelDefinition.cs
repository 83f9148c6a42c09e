/*
 * Bundles one game level's settings as plain, freely settable values.
 */
namespace MetroSnake
{
    public class LevelDefinition
    {
        public int LevelNumber { get; set; }
        public int Speed { get; set; }
        public double ScoreMultiplier { get; set; }

    }
}
