using FashionApp.Class;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FashionApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartPage : ContentPage
    {
        /// <summary>
        /// Cart screen; its layout and named elements come from the compiled XAML markup.
        /// </summary>
        public CartPage()
        {
            // Must run first; named XAML elements stay null until it builds them.
            InitializeComponent();
        }
    }
}
