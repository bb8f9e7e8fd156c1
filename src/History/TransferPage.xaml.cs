/*
 * Shows the user's transfer history. Each time the page appears it requests the transfer records
 * from the API, turns each record's fields into labelled display strings and binds the result to
 * the HistoryList view. The four tab handlers push the related history pages without animation.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using FashionApp.Classes;
using Newtonsoft.Json;



namespace FashionApp.History
{
    public partial class TransferPage : ContentPage
    {
        /// <summary>
        /// Holds the labelled copies shown in HistoryList and is replaced on every load.
        /// </summary>
        List<History_Transfer_DataSet> ConstructedList = new List<History_Transfer_DataSet>();

        public TransferPage()
        {
            InitializeComponent();
            BindingContext = this;
        }

        private async void tab_order_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new StockHistoryPage(), false);
        }
        private async void tab_transfer_Clicked(object sender, EventArgs e)
        {
            // Pushes a fresh TransferPage even from this page, so repeated taps stack copies on
            // the navigation stack.
            await Navigation.PushAsync(new TransferPage(), false);
        }
        private async void tab_depwind_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Dep_WithPage(), false);
        }
        private async void tab_credits_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CreditPage(), false);
        }

        private async void GetHistoryList()
        {
            List<History_Transfer_DataSet> Resultant = new List<History_Transfer_DataSet>();
            // Starting a new list keeps repeated OnAppearing calls from adding the same records
            // again.
            ConstructedList = new List<History_Transfer_DataSet>();

            API_Call _apiCls = new API_Call();
            DataWork _DW = new DataWork();

            // The request argument is the account code plus "_HistoryList", passed through
            // Encode_Password.
            string Sent_Str = _DW.Encode_Password(Global_Variable.AccCode + "_HistoryList");

            string RetStr = await _apiCls.GetSingleRecord("Transaction", "Get_History_Transfer", "EncodedArguments=" + Sent_Str);

            // A "null" JSON reply deserializes to null, so an empty list is used instead.
            Resultant = JsonConvert.DeserializeObject<List<History_Transfer_DataSet>>(RetStr) ?? new List<History_Transfer_DataSet>();

            foreach (var item in Resultant)
            {
                // Only these four fields are copied, each prefixed with its label; for example, an
                // Amount of 50 becomes "Transfer Amount: 50".
                ConstructedList.Add(new History_Transfer_DataSet()
                {
                    T_DateTime = "Date & Time: " + item.T_DateTime,
                    Sender_Info = "Transfer From: " + item.Sender_Info,
                    Receiver_Info = "Transfer To " + item.Receiver_Info,
                    Amount = "Transfer Amount: " + item.Amount
                });
            }

            HistoryList.ItemsSource = ConstructedList;

        }

        /// <summary>
        /// GetHistoryList is not awaited, so the list fills in after OnAppearing has returned.
        /// </summary>
        protected override void OnAppearing()
        {
            GetHistoryList();
        }
    }
}
