using System.Windows;
using System.Windows.Controls;

using ViewModels;

namespace Views
{
    /// <summary>
    /// Interaction logic for ResultItemView.xaml
    /// </summary>
    public partial class ResultItemView : UserControl
    {
        /// <summary>
        /// Its view model is supplied through the inherited DataContext, not created here.
        /// </summary>
        public ResultItemView()
        {
            InitializeComponent();
        }
    }
}
