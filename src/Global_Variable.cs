/*
 * Static fields shared process-wide by App, Global_Functions and the pages. They carry the
 * logged-in account, balance, cart, order, transfer, credit and notification-popup state, and any
 * writer replaces the value for every reader.
 */
using FashionApp.Views;
using FashionApp.Transaction;

namespace FashionApp
{
    public static class Global_Variable
    {
        public static long MSID_ItemDescription = 0;
        public static long SCateID_ItemListPage = 0;

        /// <summary>
        /// Empty until App.OnStart loads a saved login; balance replies are accepted only when
        /// their code equals this value.
        /// </summary>
        public static string AccCode = "";
        public static string User_QRCode = "";
        /// <summary>
        /// Zero is also what any failed or mismatched balance fetch leaves here.
        /// </summary>
        public static decimal AccountBalance = 0;

        public static CartPage _cartPageGlobal;

        public static decimal TotalAmount = 0;
        public static int TotalItems = 0;
        public static long OrderID = 0;
        public static string SecurityKey = "";

        public static Trans_Transfer _trans_TransferGlobal;
        public static string DestinationAccountCode = "";
        public static string DestinationAccountTitle = "";
        public static decimal TransferAmount = 0;

        public static Trans_Credit _trans_CreditGlobal;
        public static string CreditAmount = "";

        public static string MobileNumber = "";
        public static string NetworkType = "";

        public static int SecurityCodePageFlag = 0;

        public static string QR_Code_AccCode = "";

        public static Xamarin.Forms.ImageSource ZoomingImageSource = null;

        /// <summary>
        /// Written by App.ShowNotification just before the notification popup is pushed.
        /// </summary>
        public static string Popup_Notification_Title = "";
        public static string Popup_Notification_Message = "";
    }
}
