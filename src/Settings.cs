/*
 * Declares a class with no members; the saved options are held in GameSettings.
 */
namespace MetroSnake
{
    public class Settings
    {
    }
}
