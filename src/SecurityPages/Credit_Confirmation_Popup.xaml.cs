/*
 * Shows the amount, mobile number and network type of a pending mobile credit transfer, all read
 * from Global_Variable, and submits the transfer to the server. Process_Credit_Amount_Transfer
 * encodes each field with DataWork, posts it as JSON through API_Call and reports the outcome in
 * lbWarning. On a success or failure reply the message stays up briefly and then every open popup
 * is closed. Cancel closes all popups, while OK pushes an ItemDescription page.
 */
using FashionApp.Classes;
using FashionApp.Views;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FashionApp.SecurityPages
{
    public partial class Credit_Confirmation_Popup : Rg.Plugins.Popup.Pages.PopupPage
    {
        DataWork dataWork;
        API_Call apiCall;

        public Credit_Confirmation_Popup()
        {
            InitializeComponent();
            dataWork = new DataWork();

            apiCall = new FashionApp.Classes.API_Call();

        }

        /// <summary>
        /// Pops the whole popup stack, not only this page.
        /// </summary>
        private void btCancel_Clicked(object sender, EventArgs e)
        {
            PopupNavigation.Instance.PopAllAsync(true);
        }

        private async void btOK_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ItemDescription());
        }

        protected override void OnAppearing()
        {
            

            // Labels are refreshed each time the popup appears, so they reflect the
            // Global_Variable values current at that moment.
            lbCreditAmount.Text = "Amount to transfer: " + Global_Variable.CreditAmount;

            // The 12-hour format with AM/PM suffix gives, for example, "03:07:09 PM".
            lbTime.Text = "Current Time : " + DateTime.Now.ToString("hh:mm:ss tt");
            lbDate.Text = "Current Date : " + DateTime.Now.Date.ToShortDateString();

            lbMobileNumber.Text = "Mobile Number: " + Global_Variable.MobileNumber;

            lbNetworkType.Text = "Network Type: " + Global_Variable.NetworkType;

        }

        private async void Process_Credit_Amount_Transfer(object sender, EventArgs e)
        {
            try
            {

                List<Mobile_Credit_Transfer_DataSet> l_dataSet = new List<Mobile_Credit_Transfer_DataSet>();

                // The server receives a one-element JSON array; the security key is AccCode and
                // SecurityKey joined by an underscore before encoding, and the amount is encoded
                // as its string form.
                l_dataSet.Add(new Mobile_Credit_Transfer_DataSet()
                {
                    Security_Key = dataWork.Encode_Password(Global_Variable.AccCode + "_" + Global_Variable.SecurityKey),
                    MobileNo = dataWork.Encode_Password(Global_Variable.MobileNumber),
                    NetworkName = dataWork.Encode_Password(Global_Variable.NetworkType),
                    Amount = dataWork.Encode_Password(Global_Variable.CreditAmount.ToString()),
                });

                string json = JsonConvert.SerializeObject(l_dataSet);

                string responsereturn = "";

                responsereturn = await apiCall.PostData("Transaction", "Verify_And_Transfer_Mobile_Credit_Amount", json);

                //deserialize response

                Return_Credit_Response_DataSet l_response = JsonConvert.DeserializeObject<Return_Credit_Response_DataSet>(responsereturn);

                // Success needs a non-null reply for the same account whose ProcessingResult
                // equals "Successfull" exactly; any other text counts as failure.
                if (l_response != null && l_response.AccCode == Global_Variable.AccCode && l_response.ProcessingResult == "Successfull")

                {
                    //show message for the successful update

                    lbWarning.Text = "You have been recharge your mobile number with requested amount";
                    lbWarning.TextColor = Color.Green;

                    //Retrieve the current balance amount
                    var global = new Global_Functions();
                    global.GetAccountBalance();

                    // Keeps the green message visible for four seconds before the popups close.
                    await Task.Delay(4000);

                    await PopupNavigation.Instance.PopAllAsync(true);

                    //process checks and balance

                    Global_Variable._trans_CreditGlobal.OnAppearing_Work();

                }
                else
                {

                    //show message for the failed transaction

                    lbWarning.Text = "Failed to process your transaction please try again!";
                    lbWarning.TextColor = Color.Red;

                    // Failure messages show for two seconds before closing.
                    await Task.Delay(2000);

                    await PopupNavigation.Instance.PopAllAsync(true);

                }

            }
            catch (Exception)
            {
                // Errors from the call or from deserializing keep the popup open with the red
                // message.
                lbWarning.Text = "Failed to process your transaction please try again!";
                lbWarning.TextColor = Color.Red;
            }
        }

        
    }
}
