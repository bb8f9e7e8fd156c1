/*
 * Contact page whose buttons open a WhatsApp chat or the phone dialer with numbers read from the
 * page's own labels, while its tab buttons push other pages without animation. Exceptions from
 * opening the chat or dialer are shown in an alert and do not escape the async void handlers.
 */
using System;
using FashionApp.About;
using Xamarin.Forms;
using Xamarin.Forms.OpenWhatsApp;
using Dialer = Xamarin.Essentials;


namespace FashionApp.About
{
    public partial class ContactUsPage : ContentPage
    {
        public ContactUsPage()
        {
            InitializeComponent();
            // XAML bindings resolve against the page's own members.
            this.BindingContext = this;
        }
        private async void tab_contactus_Clicked(object sender, EventArgs e)
        {
            await this.Navigation.PushAsync(new ContactUsPage(), false);
        }
        private async void tab_account_Clicked(object sender, EventArgs e)
        {
            await this.Navigation.PushAsync(new AccountPage(), false);
        }

        private async void tab_aboutapp_Clicked(object sender, EventArgs e)
        {
            await this.Navigation.PushAsync(new AboutAppPage(), false);
        }

        protected override void OnAppearing()
        {
        }

        async void WhatsApp_Btn_Click(object sender, EventArgs e)
        {
            try
            {
                // The label's displayed text is used as the number, so the label must hold a
                // number WhatsApp accepts.
                string phoneNumber = lbWhatsApp.Text;
                string Message = "Assalamualakum Obredor!";
                Chat.Open(phoneNumber, Message);

            }
            catch (Exception ex)
            {
                await DisplayAlert("", ex.Message, "OK");
            }
        }

        async void Phone_Btn_Click(object sender, EventArgs e)
        {
            try
            {
                string phoneStr = lbPhone.Text;
                // Xamarin.Essentials rejects null or empty numbers with ArgumentNullException, and
                // devices without a dialer raise FeatureNotSupportedException.
                Dialer.PhoneDialer.Open(phoneStr);
            }
            catch (ArgumentNullException anEx)
            {
                // Each catch shows the same alert, and the specific catches come before the
                // general one as C# requires.
                await DisplayAlert("", anEx.Message, "OK");
            }
            catch (Xamarin.Essentials.FeatureNotSupportedException ex)
            {
                await DisplayAlert("", ex.Message, "OK");
            }
            catch (Exception ex)
            {
                await DisplayAlert("", ex.Message, "OK");
            }
        }
    }
}
