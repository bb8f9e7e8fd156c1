/*
 * Shows the current account's transaction history: every time the page appears, it requests the
 * records from the API, prefixes each record's fields with labels and binds the result to
 * HistoryList. The tab handlers push other history pages without animation.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;
namespace FashionApp.History
{
    public partial class Dep_WithPage : ContentPage
    {
        private List<History_WithDep_DataSet> ConstructedList = new List<History_WithDep_DataSet>();
        public Dep_WithPage()
        {
            InitializeComponent();
            BindingContext = this;
        }
        //tab view clicked
        private async void tab_order_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new StockHistoryPage(), false);
        }
        private async void tab_transfer_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new TransferPage(), false);
        }
        private async void tab_depwind_Clicked(object sender, EventArgs e)
        {
            // This pushes a fresh instance of this same page onto the stack.
            await Navigation.PushAsync(new Dep_WithPage(), false);
        }
        private async void tab_credits_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CreditPage(), false);
        }
        //tab view clicked
        private async void GetHistoryList()
        {
            var List = new List<History_WithDep_DataSet>();
            // Resetting the list makes each reload replace the earlier rows instead of appending
            // to them.
            ConstructedList = new List<History_WithDep_DataSet>();

            var api = new Classes.API_Call();
            
            var worker = new Classes.DataWork();
            var EncodedArg = worker.Encode_Password(Global_Variable.AccCode+"_HistoryList");
            var S = await api.GetSingleRecord("Transaction", "Get_History_WithDep", "EncodedArguments="+ EncodedArg);
            // If deserialization yields null, an empty list is used instead, so the page shows no
            // rows rather than throwing.
            List = JsonConvert.DeserializeObject<List<History_WithDep_DataSet>>(S) ?? new List<History_WithDep_DataSet>();
            foreach (var item in List)
            {
                ConstructedList.Add(new History_WithDep_DataSet
                {
                    TransType = "Transaction Type : " + item.TransType,
                    T_Date = "Date : " + item.T_Date + "  Time : " + item.T_Time,
                    Amount = "Amount: " + item.Amount,
                });
            }           

            // A plain List does not notify the view of changes, so assigning a new source is what
            // refreshes the display.
            HistoryList.ItemsSource = ConstructedList;
        }
        protected override void OnAppearing()
        {
            // The call is not awaited, so the rows appear later, after the request completes.
            GetHistoryList();
        }

        
    }
}
