/*
 * Code-behind for a phone page that only loads the content defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace MetroSnake
{
    public partial class Page1 : PhoneApplicationPage
    {
        public Page1()
        {
            InitializeComponent();
        }
    }
}
