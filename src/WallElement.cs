/*
 * A play item whose constructor sets DeadOnCollision to true.
 */
namespace MetroSnake
{
    public class WallElement : PlayItem
    {
        public WallElement()
        {
            DeadOnCollision = true;
        }
    }
}
