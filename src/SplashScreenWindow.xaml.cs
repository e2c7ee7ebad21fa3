/*
 * A window whose only behaviour besides loading its XAML is closing when its button is clicked.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ever
{
    /// <summary>
    /// Logica di interazione per SplashScreenWindow.xaml
    /// </summary>
    public partial class SplashScreenWindow : Window
    {
        public SplashScreenWindow()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
