/*
 * An empty class whose only member is a parameterless constructor; it holds no state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace MetroSnake
{
    public class Help
    {
        public Help()
        {
        }
    }
}
