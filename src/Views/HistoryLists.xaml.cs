/*
 * Tabbed page that loads its compiled XAML layout and binds that markup to the page itself.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace FashionApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryLists : TabbedPage
    {
        public HistoryLists()
        {
            InitializeComponent();

            // Markup bindings resolve against this page's own properties.
            BindingContext = this;
        }
    }
}
