/*
 * Code-behind for an empty ad control whose only behavior is showing a fixed message box when
 * tapped.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace AdRotatorExample
{
    public partial class MyDefaultAd : UserControl
    {
        public MyDefaultAd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wired to the control's Tap event in the XAML, so a tap anywhere on its grid lands here.
        /// </summary>
        private void UserControl_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            MessageBox.Show("You clicked My AD, Great Stuff :D");
        }
    }
}
