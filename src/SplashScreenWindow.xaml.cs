using System.Windows;
using System.Windows.Controls;

namespace Ever
{
    /// <summary>
    /// Logica di interazione per SplashScreenWindow.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        public Window1()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
