using System.Windows;
using System.Windows.Controls;

namespace Views
{
    /// <summary>
    /// Interaction logic for EntityListView.xaml
    /// </summary>
    public partial class EntityListView : UserControl
    {
        /// <summary>
        /// Shows the entity list through the inherited DataContext.
        /// </summary>
        public EntityListView()
        {
            InitializeComponent();
        }
    }
}
