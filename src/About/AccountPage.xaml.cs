/*
 * Shows the stored account code and a QR image decoded from a Base64 string held in
 * Global_Variable, and sends taps to the contact, account, about, password and privacy pages.
 * Signing out asks for confirmation, calls the platform SQLite service's SignOut, and moves Shell
 * to the login route only when that returns true.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Newtonsoft.Json;
using System.Net.Http.Headers;

namespace FashionApp.About
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountPage : ContentPage
    {
        public AccountPage()
        {
            InitializeComponent();
            // The page is its own binding source, so XAML bindings resolve against this class's
            // members.
            this.BindingContext = this;
        }

        //--button click method
        async void tab_contactus_Clicked(object sender, EventArgs e) => await Navigation.PushAsync(new ContactUsPage(), false);
        /// <summary>
        /// This pushes a fresh AccountPage over the current one, so repeated taps stack copies.
        /// </summary>
        async void tab_account_Clicked(object sender, EventArgs e) => await Navigation.PushAsync(new AccountPage(), false);
        async void tab_aboutapp_Clicked(object sender, EventArgs e) => await Navigation.PushAsync(new AboutAppPage(), false);

        protected override void OnAppearing()
        {
            txtAccountCode.Text = Global_Variable.AccCode;
            ImageSource img = null;
            // The stream factory runs only when the image loads, decoding the Base64 text into
            // PNG/JPEG bytes each time.
            img = ImageSource.FromStream(() => { return new System.IO.MemoryStream(Convert.FromBase64String(Global_Variable.User_QRCode)); });
            imQRCode.Source = img;
        }

        async void btSignOut_Clicked(object sender, EventArgs e)
        {
            if (await DisplayAlert("Sign-Out Warning?", "Would you like sign-out from your account?", "Yes", "No"))
            {
                var db = DependencyService.Get<ISQLite>().SignOut();
                if (db)
                {
                    // The leading "//" makes this an absolute Shell route, replacing the current
                    // navigation stack.
                    await Shell.Current.GoToAsync("//LoginPage");
                }
            }
        }

        async void btChangePassword_Clicked(object sender, EventArgs e) => await Navigation.PushAsync(new PasswordChangePage(), false);

        async void GoTo_URL_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception raised while pushing the page is reported as a network problem.
                await Navigation.PushAsync(new Views.PrivacyPolicy(), false);
            }
            catch
            {
                await DisplayAlert("Internet Connectivity Problem", "Network issue! please try again.", "OK");
            }
        }

    }
}
