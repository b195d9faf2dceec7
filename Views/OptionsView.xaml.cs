using System.Windows;
using System.Windows.Controls;

namespace Views
{
    /// <summary>
    /// Interaction logic for OptionsView.xaml
    /// </summary>
    public partial class OptionsView : Window
    {
        /// <summary>
        /// The opener sets the OptionsViewModel as DataContext and saves the options on closing.
        /// </summary>
        public OptionsView()
        {
            InitializeComponent();
        }
    }
}
