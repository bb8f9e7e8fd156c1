using FashionApp.Classes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;



namespace FashionApp.History
{
    public partial class CreditPage : ContentPage
    {
        /// <summary>
        /// Holds the captioned rows shown in HistoryList; a new list replaces it on each load.
        /// </summary>
        List<History_Credit_DataSet> ConstructedList = new List<History_Credit_DataSet>();

        // Constructor
        public CreditPage()
        {
            InitializeComponent();

            this.BindingContext = this; // Your page(allows handling "ConstructedList" as "xxx="{Binding ConstructedList}")

        }

        //Load a specific Page
        private async void tab_order_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new StockHistoryPage(), false); // TRUE: shows an animation
        }

        //Load a specific Page
        private async void tab_transfer_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new TransferPage(), false); // TRUE: shows an animation
        }

        //Load a specific Page
        private async void tab_depwind_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Dep_WithPage(), false); // TRUE: shows an animation
        }

        //Load a specific Page
        private async void tab_credits_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CreditPage(), false); // TRUE: shows an animation
        }




        // User defined functions

        //Retrieves History List of User
        private async void GetHistoryList()
        {
            // Start from an empty list on every call, because OnAppearing runs each time the page
            // shows and entries would otherwise pile up.
            ConstructedList = new List<History_Credit_DataSet>();

            API_Call apiCall = new API_Call();
            DataWork dataWork = new DataWork();

            // The request key is the account code plus "_HistoryList", encoded before sending.
            string Encoded_Password = dataWork.Encode_Password(Global_Variable.AccCode + "_HistoryList"); // Encode data using DatWork class function
            string whatToGet = await apiCall.GetSingleRecord("Transaction", "Get_History_Credit", "EncodedArguments=" + Encoded_Password);

            // A failed request gives no text, which reads as no rows.
            var historyList = JsonConvert.DeserializeObject<List<History_Credit_DataSet>>(whatToGet) ?? new List<History_Credit_DataSet>();

            // fill ConstructedList with values
            foreach (History_Credit_DataSet objWorks in historyList)
            {
                // Reconstruct the dataset, adding a caption to each field
                ConstructedList.Add(new History_Credit_DataSet
                {
                    T_Date_Time = "Date & Time: " + objWorks.T_Date_Time,
                    MobileNumber_NetworkType = "Mobile No. & Network: " + objWorks.MobileNumber_NetworkType,
                    Amount = "Mobile Credit Amount: " + objWorks.Amount
                });
            }

            // ItemsSource is set only once the list is fully built, since a plain List does not
            // tell the view about items added later.
            HistoryList.ItemsSource = ConstructedList;
        }


        //Loading Content before to app is visible
        protected override void OnAppearing()
        {
            // Get and display History List
            this.GetHistoryList();
        }


    }
}
