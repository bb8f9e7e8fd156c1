/*
 * Builds a page whose content is a web view loading a fixed privacy-policy address, set in code
 * after the compiled XAML is loaded.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FashionApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyPolicy : ContentPage
    {
        public PrivacyPolicy()
        {
            InitializeComponent();

            // FillAndExpand lets the web view take the stack's remaining vertical space.
            WebView webView = new WebView
            {
                Source = new UrlWebViewSource
                {
                    Url = "https://shop.example/privacy-policy/home"
                },

                VerticalOptions = LayoutOptions.FillAndExpand
            };

            StackLayout stackLayout = new StackLayout();

            stackLayout.Children.Add(webView);

            // Assigning Content here replaces any layout that InitializeComponent set from XAML.
            Content = stackLayout;

        }
    }
}
