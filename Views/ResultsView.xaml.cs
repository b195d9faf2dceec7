using System.Windows;
using System.Windows.Controls;

namespace Views
{
    /// <summary>
    /// Interaction logic for ResultsView.xaml
    /// </summary>
    public partial class ResultsView : Window
    {
        /// <summary>
        /// The caller assigns a ResultsViewModel as DataContext before showing this window.
        /// </summary>
        public ResultsView()
        {
            InitializeComponent();
        }
    }
}
