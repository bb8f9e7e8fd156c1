/*
 * Shows a summary of the current order and, on confirmation, sends the cart's lines to the server.
 * OnAppearing fills the labels from Global_Variable each time the popup appears.
 * Get_OrderData_From_Cart reads the cart rows from SQLite and fills the shared _OrderList field.
 * It then posts that list as JSON and checks the reply. On success it empties the cart, refreshes
 * the cart page and closes all popups after two seconds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using FashionApp.Classes;
using CarouselView;
using Newtonsoft.Json;

namespace FashionApp.SecurityPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Order_Confirmation_Popup : PopupPage
    {
        DataWork dataWork;
        API_Call apiCall;
        /// <summary>
        /// Kept between confirmations, so it is cleared before each rebuild.
        /// </summary>
        List<Order_DataSet> _OrderList = new List<Order_DataSet>();

        public Order_Confirmation_Popup()
        {
            InitializeComponent();
            dataWork = new DataWork();
            apiCall = new API_Call();
        }

        void btCancel_Clicked(System.Object sender, System.EventArgs e)
        {
            // Not awaited; closes every popup on the stack, not only this one.
            PopupNavigation.Instance.PopAllAsync(true);
        }

        async void btOK_Clicked(System.Object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new Views.ItemDescription());
        }

        protected override void OnAppearing()
        {
            lbOrderNo.Text = "Order No : " + Global_Variable.OrderID.ToString();
            // Shows the time the popup appeared, not the time of confirmation.
            lbTime.Text = "Current Time : " + DateTime.Now.ToString("hh:mm:ss tt");
            lbDate.Text = "Current Date : " + DateTime.Now.Date.ToShortDateString();
            lbTotalItems.Text = "Total Item in Cart : " + Global_Variable.TotalItems.ToString();
            lbTotalAmount.Text = "Total amount of the Cart : " + Global_Variable.TotalAmount.ToString(); ;
        }

        async void Get_OrderData_From_Cart(System.Object sender, System.EventArgs e)
        {
            try
            {
                List<CartTable> model;
                model = DependencyService.Get<ISQLite>().GetCartInfoList();
                // A confirmation after a failed one posts the cart's lines once again, not twice.
                _OrderList.Clear();
                // The order ID of the first cart row is given to every line. For rows (ID 7, qty
                // 0) and (ID 9, qty 2), one line is sent with Client_Order_ID 7.
                long CurrentOrder_ID = 0;
                int i = 0;
                foreach (CartTable data in model)
                {
                    i++;
                    if (i == 1)
                    {
                        CurrentOrder_ID = data.OrderID;
                    }

                    // Rows with zero or negative quantity are left out, but they can still supply
                    // the order ID.
                    if (data.Quantity > 0)
                    {
                        // Each line carries its own encoded AccCode_SecurityKey value.
                        _OrderList.Add(new Order_DataSet()
                        {
                            SecurityKey = dataWork.Encode_Password(Global_Variable.AccCode + '_' + Global_Variable.SecurityKey),
                            MSID = data.MSID,
                            Quantity = data.Quantity,
                            Client_Order_ID = CurrentOrder_ID,
                        });

                    }
                }

                var jsonData = JsonConvert.SerializeObject(_OrderList);

                var myContent = "";
                myContent = await apiCall.PostData("Transaction", "ReceiveAndSave_OrderList", jsonData);

                Return_Order_Response_DataSet _return_datasets = JsonConvert.DeserializeObject<Return_Order_Response_DataSet>(myContent);
                // Success needs a non-null reply whose AccCode matches the user's and whose
                // ProcessingResult is exactly "Successfull".
                if (_return_datasets != null && _return_datasets.AccCode == Global_Variable.AccCode && _return_datasets.ProcessingResult == "Successfull")
                {
                    // The cart is deleted before the cart page refreshes, so that page reloads
                    // empty.
                    DependencyService.Get<ISQLite>().DeleteALLCart();
                    lbWarning.Text = "Your order has been placed placed in waiting! you will be called by Obredor sales department.";
                    lbWarning.TextColor = Color.Green;

                    Global_Variable._cartPageGlobal.RefereshCartListAndData();
                    // The pause keeps the message visible before the popups close.
                    await Task.Delay(2000);
                    await PopupNavigation.Instance.PopAllAsync(true);
                }
                else
                {
                    lbWarning.Text = "Failed to process your order please try again!";
                    lbWarning.TextColor = Color.Red;
                    await Task.Delay(2000);
                    await PopupNavigation.Instance.PopAllAsync(true);
                }
                
                
            }
            catch (Exception ex)
            {
                // Unlike the failed-reply branch, an exception leaves the popup open, so the user
                // can confirm again.
                lbWarning.Text = "Failed to process your order please try again!";
                lbWarning.TextColor = Color.Red;
            }
        }
    }
}
