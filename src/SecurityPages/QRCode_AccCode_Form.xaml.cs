/*
 * Defines two plain data shapes, one for an order request and one for its response, and a popup
 * page whose Cancel button closes every open popup and whose OK button opens an ItemDescription
 * page.
 */
using FashionApp.Classes;
using FashionApp.Views;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;

namespace FashionApp.SecurityPages
{
    public class Order_DataSet
    {
        public long Client_Order_ID { get; set; }
        public string SecurityKey { get; set; }
        public long MSID { get; set; }
        public int Quantity { get; set; }
    }

    public class Return_Order_Response_DataSet
    {
        public string AccCode { get; set; }
        public string ProcessingResult { get; set; }
    }
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRCode_AccCode_Form : PopupPage
    {
        DataWork dataWork;
        API_Call apiCall;
        public QRCode_AccCode_Form()
        {
            InitializeComponent();
            dataWork = new DataWork();
            apiCall = new API_Call();
        }
        private void btCancel_Clicked(object sender, EventArgs e)
        {
            // Passing true animates the removal of every page on the popup stack, not just this
            // one.
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(true);
        }

        async private void btOK_Clicked(object sender, EventArgs e)
        {
            // Uses the page's Navigation, not PopupNavigation, so the new page goes onto the
            // regular navigation stack.
            await Navigation.PushAsync(new ItemDescription());
        }

        protected override void OnAppearing()
        {

        }
    }
}
