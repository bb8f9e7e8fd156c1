/*
 * Code-behind for a welcome page that shows three fixed welcome entries and steps the view named
 * cvObredorWelcome forward every five seconds while the page is visible, wrapping from the last
 * entry to the first. The list and binding context are set before the XAML loads, and a handler
 * moves on to the login page.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Xml.Serialization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FashionApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelcomePage : ContentPage
    {
        private Timer timer;
        public List<WelcomeData> Welcomes { get; set; }
        public WelcomePage() 
        {
            // Filled and bound before InitializeComponent so XAML bindings find the list on first
            // load.
            Welcomes = GetWelcomes();
            BindingContext = this;
            InitializeComponent();
        }

        private List<WelcomeData> GetWelcomes()
        {
            return new List<WelcomeData>
            {
                new WelcomeData{Heading="About Obredor Express",Caption="Obredor express application is a platform where user can purchase food items, cosmetic, fashion and stationary related goods at low price than local market. All purchase orders are carry-out in Afghani currency (Af). User need to open an account in Obredor supper market before using this application."},
                new WelcomeData{Heading="How This App Works?",Caption="This app provides facilities to buy products online and Obredor employee will execute your ordered list and contact you for the delivery. Before using this app you need an account, for that you need to contact Obredor supermarket."},
                new WelcomeData{Heading="How to open account?",Caption="Call to +93700000001,+93700000002 (WhatsApp) numbers and provide some information such as you full name, address, and active phone number. Responsible person in Obredor supermarket will provide you an Account Code and Password, which will be used as login to this app."},
            };
        }

        protected override void OnAppearing()
        {
            // A new timer is made on every appearance; AutoReset makes it fire every 5000 ms until
            // disposed.
            timer = new Timer(TimeSpan.FromSeconds(5).TotalMilliseconds)
            {
                AutoReset=true,
                Enabled=true
            };
            timer.Elapsed += Timer_Elapsed;
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // Disposing stops the ticks while hidden; the next OnAppearing creates a fresh timer.
            timer?.Dispose();
            base.OnDisappearing();
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
          // Elapsed fires on a thread-pool thread, so the position change is run on the UI thread.
          Device.BeginInvokeOnMainThread(() =>
          {
              // Index 2 is the last of the three entries, so positions cycle 0, 1, 2, 0.
              if (cvObredorWelcome.Position == 2)
                  cvObredorWelcome.Position=0;
              else
                 cvObredorWelcome.Position += 1;
          });
        }

        private async void Goto_Login(object sender,EventArgs e)
        {
           // The leading "//" makes an absolute route, replacing the navigation stack instead of
           // pushing a page onto it.
           await Shell.Current.GoToAsync($"//{nameof(LoginPage)}");
        }
    }
}
