/*
 * Handles sign-in for the app. The account code and password are encoded together and sent to the
 * LoginInfo verification API. When the JSON reply confirms the same account code with a result of
 * "1", the login is saved locally through the ISQLite dependency service, the global account code
 * and QR code are set, an account balance fetch starts, and the shell moves to the ShopPage route.
 * Every failure is reported through lbWarning. The demo handler fills both fields with fixed
 * values and reuses the login handler.
 */
using FashionApp.Classes;
using System;
using Xamarin.Forms;
using Newtonsoft.Json;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;

namespace FashionApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        private API_Call apiCall = new API_Call();
        private DataWork dataWork = new DataWork();
        Global_Functions G_Functions = new Global_Functions();
        public object _obj;

        public LoginPage()
        {
            // Setting the binding context before InitializeComponent lets XAML bindings resolve
            // against this page's own members.
            this.BindingContext = this;
            InitializeComponent();
        }

        private async void btLogin_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtAccountCode.Text) || string.IsNullOrEmpty(txtPassword.Text))
                {
                    lbWarning.Text = "Kindly enter account code and password!";
                    return;
                }

                string encodedData = "";
                // The two values are joined with an underscore before encoding, e.g. "A1" and "pw"
                // become "A1_pw".
                encodedData = dataWork.Encode_Password(txtAccountCode.Text + "_" + txtPassword.Text);

                string LoginInfoDataString = await apiCall.GetSingleRecord("LoginInfo", "VerifyLoginInfo", "EncodedArguments" + "=" + encodedData);

                // A failed call, an unparsable reply or a null result throws, so the catch block
                // reports it as wrong credentials.
                AccountLoginDataset LoginInfoData = JsonConvert.DeserializeObject<AccountLoginDataset>(LoginInfoDataString);

                LoginInfo login = new LoginInfo();

                // The match against the typed code is case-sensitive, while the stored code is
                // uppercased.
                if (LoginInfoData.AccCode == txtAccountCode.Text && LoginInfoData.VerificationResult == "1")
                {
                    login.LoginID = 1;
                    login.AccountCode = txtAccountCode.Text.ToString().ToUpper();
                    Global_Variable.AccCode = txtAccountCode.Text.ToString().ToUpper();
                    login.KeepPassword = cbKeepPassword.IsChecked.ToString();
                    login.QRCode = LoginInfoData.QRCode;
                    Global_Variable.User_QRCode = LoginInfoData.QRCode;
                    DependencyService.Get<ISQLite>().InsertLoginInfo(login); 
                    G_Functions.GetAccountBalance();
                    await Shell.Current.GoToAsync("//ShopPage"); 
                }
                else
                {
                    lbWarning.Text = "Your Password is Invalid!";
                }
            }
            catch
            {
                lbWarning.Text = "Wrong Account Code or Password! Please try again.";
            }
        }

        private async void GoTo_URL_Click(object sender, EventArgs e)
        {
            try
            { 
                // The privacy page is pushed without animation.
                await Navigation.PushAsync(new PrivacyPolicy(), false); 
            }
            catch
            {
                lbWarning.Text = "Network issue! please try again.";
            }
        }

        private async void GoTo_With_DemoAccount(object sender, EventArgs e)
        {
            try
            {
                txtAccountCode.Text =  "CUSAC-0001";
                txtPassword.Text =  "123@ABC.com";
                // The login handler is async void and is not awaited, so its errors go to its own
                // catch block and not this one.
                btLogin_Click(sender, e);
            }
            catch
            {
                lbWarning.Text = "Network issue! please try again.";
            }
        }
    }
}
