/*
 * Shows a popup that confirms a pending cash transfer using shared Global_Variable values, and
 * sends that transfer to a remote service. OnAppearing fills the labels with the amount, the
 * destination account and the current time and date. Process_Amount_Transfer passes each transfer
 * field through dataWork.Encode_Password, serializes the record to JSON, posts it through apiCall
 * and then checks the reply. On success it refreshes the balance, closes the popups and reloads
 * the shared transfer page. On failure it shows a red warning.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FashionApp.SecurityPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Cash_Confirmation_Popup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Both helpers are created in the constructor, and Process_Amount_Transfer depends on
        /// them.
        /// </summary>
        Classes.DataWork dataWork;
        Classes.API_Call apiCall;

        public Cash_Confirmation_Popup()
        {
            InitializeComponent();

            dataWork = new Classes.DataWork();
            apiCall = new Classes.API_Call();
        }

        private void btCancel_Clicked(object sender, EventArgs e)
        {
            // PopAllAsync closes every open popup, not only this one.
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
        }

        private async void btOK_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Views.ItemDescription());
        }

        protected override void OnAppearing()
        {
            lbCashAmount.Text = "Amount to transfer: " + Global_Variable.TransferAmount;
            // "hh" gives a 12-hour clock and "tt" adds AM or PM, so 14:05:09 is shown as "02:05:09
            // PM".
            lbTime.Text = "Current Time : " + DateTime.Now.ToString("hh:mm:ss tt");
            lbDate.Text = "Current Date : " + DateTime.Now.Date.ToShortDateString();
            lbAccountCode.Text = "Account Code: " + Global_Variable.DestinationAccountCode;
            lbAccountTitle.Text = "Account Title: " + Global_Variable.DestinationAccountTitle;
        }

        private async void Process_Amount_Transfer(object sender, EventArgs e)
        {
            try
            {
                var collection = new System.Collections.Generic.List<Cash_Transfer_DataSet>()
                {
                     new Cash_Transfer_DataSet
                    {
                        // The security key field joins the account code and the key with an
                        // underscore before encoding, so "A1" and "K" become "A1_K".
                        Sender_AccCode = dataWork.Encode_Password(Global_Variable.AccCode),
                        Receiver_AccCode = dataWork.Encode_Password(Global_Variable.DestinationAccountCode),
                        SecurityKey = dataWork.Encode_Password(Global_Variable.AccCode+"_"+Global_Variable.SecurityKey),
                        Amount = dataWork.Encode_Password(Global_Variable.TransferAmount.ToString())
                    }
                };

                string Bank_Response = "";
                var data = Newtonsoft.Json.JsonConvert.SerializeObject(collection);

                Bank_Response = await apiCall.PostData("Transaction", "Verify_And_Transfer_Cash_Amount", data);

                var ResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<Return_Cash_Response_DataSet>(Bank_Response);
                // Success needs a parsed reply, an AccCode that matches the sender, and a
                // ProcessingResult that equals the expected text exactly, with the same case.
                if (ResponseData != null && ResponseData.AccCode == Global_Variable.AccCode && ResponseData.ProcessingResult == "Successfull")
                {
                    lbWarning.Text = "Your Amount has been transfer to the specified account!";
                    lbWarning.TextColor = Color.Green;
                    Global_Functions GF = new Global_Functions();
                    GF.GetAccountBalance();
                    // The pause keeps the green message on screen for four seconds before the
                    // popups close.
                    await System.Threading.Tasks.Task.Delay(4000);
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
                    // The transfer page is reloaded only after the popups have closed.
                    Global_Variable._trans_TransferGlobal.OnAppearing_Work();
                }
                else
                {
                    lbWarning.Text = "Failed to process your transaction please try again!";
                    lbWarning.TextColor = Color.Red;
                    await System.Threading.Tasks.Task.Delay(2000);
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
                }

            }
            catch (Exception)
            {
                // Unlike the failure branch above, an exception leaves the popup open.
                lbWarning.Text = "Failed to process your transaction please try again!";
                lbWarning.TextColor = Color.Red;
            }
        }
    }
}
