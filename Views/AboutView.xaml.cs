using System.Windows;
using System.Windows.Controls;

namespace Views
{
    /// <summary>
    /// Interaction logic for AboutView.xaml
    /// </summary>
    public partial class AboutView : Window
    {
        /// <summary>
        /// Window has no code-behind logic; the owner is set by whoever opens it.
        /// </summary>
        public AboutView()
        {
            InitializeComponent();
        }
    }
}
