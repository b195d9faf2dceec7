using System.Windows;
using System.Windows.Controls;

namespace Views
{
    /// <summary>
    /// Interaction logic for SearchView.xaml
    /// </summary>
    public partial class SearchView : Window
    {
        /// <summary>
        /// DataContext is set to a SearchViewModel by the opener.
        /// </summary>
        public SearchView()
        {
            InitializeComponent();
        }
    }
}
