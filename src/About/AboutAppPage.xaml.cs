/*
 * Code-behind for an about page whose tab buttons each push a new page onto the navigation stack
 * without animation.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FashionApp.About
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutAppPage : ContentPage
    {
        public AboutAppPage()
        {
            InitializeComponent();
            // The page is its own binding context, so XAML bindings resolve against this page's
            // properties.
            BindingContext = this;
        }




        private async void tab_contactus_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ContactUsPage(), false);
          
        }
        private async void tab_account_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AccountPage(), false);
        }
        private async void tab_aboutapp_Clicked(object sender, EventArgs e)
        {
            // Pushes a fresh instance of this same page, so each tap adds another copy to the
            // stack.
            await Navigation.PushAsync(new AboutAppPage(), false);
        }
        protected override void OnAppearing()
        {
        }



       

    }
}
