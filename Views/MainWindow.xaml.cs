/*
 * Code-behind for the main window: it loads its XAML and makes SaM_DB_Core, given this window, the
 * binding source for the whole window.
 */
using System.Windows;
using System.Windows.Controls;

using Dae.ToolDev.Framework;

namespace Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            this.DataContext = new SaM_DB_Core(this);
        }

        private void MenuItem_Checked_1(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
