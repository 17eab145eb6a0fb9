/*
 * Code-behind for the about window: the constructor loads the window's XAML content, then centres
 * the window on the screen.
 */
using System.Windows;
using System.Windows.Controls;

namespace SnakeLadders
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
        }
    }
}
