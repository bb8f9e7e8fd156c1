/*
 * Shows the account's stock order history. Each time the page appears, it requests the records
 * from a remote API and turns each record's fields into labelled display strings. It then puts
 * them in the HistoryList collection view. Four tab handlers push other pages onto the navigation
 * stack without animation. ConstructedList is replaced on every load rather than added to.
 */
using FashionApp.Classes;

using System;
using System.Collections.Generic;
using System.Net.Http;

using Newtonsoft.Json;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FashionApp.History
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockHistoryPage : ContentPage
    {

        //Constructed list
        List<History_Stock_DataSet> ConstructedList = new List<History_Stock_DataSet>();

        public StockHistoryPage()
        {
            // This builds the XAML controls, including HistoryList, before anything can assign to
            // them.
            InitializeComponent();

            //control base binding context
            BindingContext = this;
        }
        /// <summary>
        /// The order tab pushes a new copy of this same page, so each tap adds another page to the
        /// stack, and that page fetches again when it appears.
        /// </summary>
        async void tab_order_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new StockHistoryPage(), false);
        }

        async void tab_transfer_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new TransferPage(), false);
        }

        async void tab_depwind_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Dep_WithPage(), false);
        }

        async void tab_credits_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CreditPage(), false);
        }

        /// <summary>
        /// The request argument is the account code with "_HistoryList" appended, passed through
        /// Encode_Password. A null result from deserialization becomes an empty list, which leaves
        /// the view empty. For example, a record with O_Date "x" and O_Time "y" is shown as "Date :
        /// x  Time : y".
        /// </summary>
        async void GetHistoryList()
        {
            //initialise the constructed list
            ConstructedList = new List<History_Stock_DataSet>();

            //API caller 
            API_Call api = new API_Call();

            //for encoding
            DataWork work = new DataWork();

            //encoded text
            string EncodedText = work.Encode_Password(Global_Variable.AccCode + "_HistoryList");

            //temporary table
            List<History_Stock_DataSet> Temp_History_Stock_Table;

            //get the response
            var response = await api.GetSingleRecord("Transaction", "Get_History_Stock","EncodedArguments=" + EncodedText);

            //set the temporary list
            Temp_History_Stock_Table = JsonConvert.DeserializeObject<List<History_Stock_DataSet>>(response) ?? new List<History_Stock_DataSet>();

            //construct the temporary list in a way that would be acceptable
            foreach (var item in Temp_History_Stock_Table)
            {
                //add to the constructed list 
                ConstructedList.Add(new History_Stock_DataSet
                {
                    Client_Order_ID = "Order Number : " + item.Client_Order_ID,
                    O_Date = "Date : " + item.O_Date + "  Time : " + item.O_Time,
                    TotalNoOFItems = "Total No. of Items: "+ item.TotalNoOFItems + " Total Amount " + item.TotalAmount
                });
            }

            //update the collection view
            HistoryList.ItemsSource = ConstructedList;
           
        }

        /// <summary>
        /// This runs each time the page becomes visible, including on return from a pushed page, so
        /// the list reloads then. The load is started without being awaited.
        /// </summary>
        protected override void OnAppearing()
        {
            //get the history list
            GetHistoryList();
        }
    }
}
