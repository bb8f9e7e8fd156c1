/*
 * Checks a security password typed into a popup against the server and, on success, opens the next
 * confirmation popup. The typed password is joined to the account code, encoded with DataWork and
 * sent through API_Call. The JSON reply carries two encoded fields that DecodeDecode_Password
 * turns back into code_value strings. Global_Variable supplies the account code and the follow-up
 * page choice, and receives the returned security key.
 */
using FashionApp.Classes;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FashionApp.SecurityPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SecurityCode_Popup : Rg.Plugins.Popup.Pages.PopupPage
    {

        /// <summary>
        /// Used both to encode the outgoing password and to decode the two fields of the server
        /// reply.
        /// </summary>
        DataWork dataWork;
        API_Call apiCall;

        /// <summary>
        /// The demo-password label is shown only when the logged-in account code equals this one
        /// fixed code.
        /// </summary>
        public SecurityCode_Popup()
        {
            InitializeComponent();

            dataWork = new DataWork();
            apiCall = new API_Call();

            //Check For Temporary User Account
            if (Global_Variable.AccCode == "CUSAC-0001")
            {
                lbDemoPassword.IsVisible = true;
            }
            else
            {
                lbDemoPassword.IsVisible = false;
            }
         
        }

        private void btCancel_Clicked(object sender, EventArgs e)
        {
            // Closes every popup on the stack, not only this one.
            PopupNavigation.Instance.PopAllAsync();
        }

        private async  void VerifySecurityPassword(object sender, EventArgs e)
        {
            lbWarning.Text = "";

            //Check User Input
            if (txtPassword.Text == "")
            {
                lbWarning.Text = "Enter Security Password First!";
                lbWarning.TextColor = Color.Red;
            }
            else
            {
                lbWarning.Text = "Please Wait ......";
                lbWarning.TextColor = Color.Black;

                //Password Encode
                string PlainTextPassword = "";
                // The server receives the account code and the typed password together in one
                // encoded argument, joined by an underscore.
                PlainTextPassword = dataWork.Encode_Password(Global_Variable.AccCode + "_" + txtPassword.Text);

                //Call API
                var userAccessKey = "";
                // A null or empty reply is treated as a wrong password, and the handler stops
                // before any JSON parsing.
                userAccessKey = await apiCall.GetSingleRecord("Transaction", "VerifyTransactionPassword", "EncodedArguments=" + PlainTextPassword);
               
                //No Data Received
                if (string.IsNullOrEmpty(userAccessKey))
                {
                    lbWarning.Text = "Your Password is Invalid!";
                    lbWarning.TextColor = Color.Red;
                    return;
                }
                
                //UserAccess_ReturnDataSet
                var ReturnData = JsonConvert.DeserializeObject<Security_PWD_ReturnDataSet>(userAccessKey);

                //Decode For Verification Result
                var DecodedVR = dataWork.Decode_Password(ReturnData.VerificationResult);
                // Each decoded field is split at its first underscore, so a decoded "ABC_1" gives
                // "ABC" before it and "1" after it.
                string encodedValueResult = DecodedVR.Substring(0, DecodedVR.IndexOf('_')); // UserCode
                string encodedValueResult_20 = DecodedVR.Substring(DecodedVR.IndexOf('_') + 1, DecodedVR.Length - (DecodedVR.IndexOf('_') + 1));

                //Decode For Access Key
                var DecodedAK = dataWork.Decode_Password(ReturnData.SecurityKey);
                string NEW_encodedValueResult = DecodedAK.Substring(0, DecodedAK.IndexOf('_'));
                string DecodedAKey = DecodedAK.Substring(DecodedAK.IndexOf('_') + 1, DecodedAK.Length - (DecodedAK.IndexOf('_') + 1));

                // Success needs both decoded prefixes to equal the current account code and the
                // verification part to be exactly "1".
                if (encodedValueResult == Global_Variable.AccCode && encodedValueResult_20 == "1" && NEW_encodedValueResult == Global_Variable.AccCode)
                {
                    // Stored globally so the confirmation popup opened next can use the key.
                    Global_Variable.SecurityKey = DecodedAKey;
                    lbWarning.Text = "Your Successfully Verified!";
                    lbWarning.TextColor = Color.Green;

                    // Disabled so a second tap during the two-second pause cannot run the
                    // verification again.
                    btOK.IsEnabled = false;

                    await Task.Delay(2000);
                    // All popups are cleared first, then one follow-up is pushed according to
                    // SecurityCodePageFlag; any value other than 1, 2 or 3 pushes nothing.
                    await PopupNavigation.Instance.PopAllAsync();

                    //Check For Security 
                    if(Global_Variable.SecurityCodePageFlag == 1)
                    {
                         await PopupNavigation.Instance.PushAsync(new Order_Confirmation_Popup());
                    }else if (Global_Variable.SecurityCodePageFlag == 2)
                    {
                         await PopupNavigation.Instance.PushAsync(new Cash_Confirmation_Popup());
                    }
                    else if (Global_Variable.SecurityCodePageFlag == 3)
                    {
                         await PopupNavigation.Instance.PushAsync(new Credit_Confirmation_Popup());
                    }

                }
                else
                {
                    lbWarning.Text = "Your Password is Invalid!";
                    lbWarning.TextColor = Color.Red;
                }
            }
        }
    }
}
