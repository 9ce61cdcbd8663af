using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

namespace SmoothNoozClient
{
    public partial class About : Page
    {
        public About()
        {
            // The page only shows its markup content. There is no code-behind behaviour.
            InitializeComponent();
        }

        // Executes when the user navigates to this page.
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }
}
