/*
 * Lets the signed-in account change its password. The change handler checks the three entry boxes
 * locally, then rates the new password with PasswordAdvisor. If the password passes, it encodes
 * the account code and both passwords and sends them to the LoginInfo service. It deserializes the
 * reply into AccountLoginDataset and reports the outcome in lbWarning. A second handler sends the
 * account code and new password to a verify call instead, and a third returns to the previous
 * page.
 */
using FashionApp.Classes;
using Newtonsoft.Json;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FashionApp.About
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordChangePage : ContentPage
    {
        /// <summary>
        /// Created once in the constructor and shared by both handlers that call the service.
        /// </summary>
        readonly API_Call apiCall;
        readonly DataWork dataWork;
        public object _obj;

        public PasswordChangePage()
        {
            apiCall = new API_Call();
            dataWork = new DataWork();
            // The page is its own binding source, so bindings declared in the XAML resolve against
            // this class's members.
            BindingContext = this;
            InitializeComponent();
        }

        private async void btLogin_Click(object sender, EventArgs e)
        {
            string result = "";
            // The account code and password are joined with an underscore before encoding, so
            // account "A1" with password "pw" encodes "A1_pw".
            result = dataWork.Encode_Password(Global_Variable.AccCode + "_" + txtNewPassword.Text);
            string data = await apiCall.GetSingleRecord("LoginInfo", "VerifyLoginInfo", "EncodedArguments=" + result);
            // Deserializing yields null on an empty or "null" response body, which counts as invalid.
            AccountLoginDataset obj = JsonConvert.DeserializeObject<AccountLoginDataset>(data);
            LoginInfo Login_Info = new LoginInfo();

            // Only a reply that names this account with result "1" passes; any other reply shows
            // the invalid-password warning.
            if (obj?.AccCode == Global_Variable.AccCode && obj.VerificationResult == "1")
            {
                
            }
            else
            {
                lbWarning.Text = "Your Password is Invalid!";
                return;
            }
        }

        private async void btChange_Clicked(object sender, EventArgs e)
        {
            // Local checks run in order (blank fields, new equal to old, retype mismatch). Each
            // one sets red text and returns before any network call.
            if (txtOldPassword.Text == "" || txtNewPassword.Text == "" || txtRetypeNewPassword.Text == "")
            {
                lbWarning.Text = "Kindly enter password in text boxes!";
                lbWarning.TextColor = Color.Red;
                return;
            }

            if (txtOldPassword.Text == txtNewPassword.Text)
            {
                lbWarning.Text = "New Password must be different from old one!";
                lbWarning.TextColor = Color.Red;
                return;
            }

            if (txtNewPassword.Text != txtRetypeNewPassword.Text)
            {
                lbWarning.Text = "New Password and retype password must be same!";
                lbWarning.TextColor = Color.Red;
                return;
            }

            PasswordScore score = PasswordAdvisor.CheckStrength(txtNewPassword.Text);
            bool CheckPassScore = false;

            // Medium, Strong and VeryStrong pass, while VeryWeak and Weak fail; any other score
            // leaves the flag false.
            switch(score)
            {
                case PasswordScore.VeryWeak:
                    CheckPassScore = false;
                    break;
                case PasswordScore.Weak:
                    CheckPassScore = false;
                    break;
                case PasswordScore.Medium:
                    CheckPassScore = true;
                    break;
                case PasswordScore.Strong:
                    CheckPassScore = true;
                    break;
                case PasswordScore.VeryStrong:
                    CheckPassScore = true;
                    break;
            }


            if(CheckPassScore)
            {
                // Shown in black while the service call is awaited, and replaced by the outcome
                // message afterwards.
                lbWarning.Text = "Please wait....";
                lbWarning.TextColor = Color.Black;
                string result = "";
                // Three parts are joined by underscores, so account "A1" with old "a" and new "b"
                // encodes "A1_a_b".
                result = dataWork.Encode_Password(Global_Variable.AccCode + "_" + txtOldPassword.Text + "_" + txtNewPassword.Text);
                string data = await apiCall.GetSingleRecord("LoginInfo", "ChangePasswordByClient", "EncodedArguments=" + result);
                AccountLoginDataset obj = JsonConvert.DeserializeObject<AccountLoginDataset>(data);
                LoginInfo Login_Info = new LoginInfo();

                // A reply counts only if it names this account; "1" means changed and "2" means
                // the old password was refused. No reply (null) fails.
                if (obj?.AccCode == Global_Variable.AccCode && obj.VerificationResult == "1")
                {
                    lbWarning.Text = "Your Password has been changed successfully!";
                    lbWarning.TextColor = Color.Green;
                    // Clearing all three boxes means a repeated tap stops at the blank-field check
                    // instead of resending.
                    txtOldPassword.Text = "";
                    txtNewPassword.Text = "";
                    txtRetypeNewPassword.Text = "";
                    return;
                }
                else if(obj?.AccCode == Global_Variable.AccCode && obj.VerificationResult == "2")
                {
                    lbWarning.Text = "Your Old Password is invalid!";
                    lbWarning.TextColor = Color.Red;
                    return;
                }
                else
                {
                    lbWarning.Text = "Faild to change your password!";
                    lbWarning.TextColor = Color.Red;
                    return;
                }
            }
            else
            {
                lbWarning.Text = "Weak Password!";
                lbWarning.TextColor = Color.Red;
                return;
            }
            
        }

        private async void btGoBack_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Pops this page off the navigation stack, returning to the page that pushed it.
                await Navigation.PopAsync();
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
    }
}
