using System;
using Xamarin.Forms;

namespace FashionApp
{
    /// <summary>One size (MSID) of one variant (DSID) of one stock item (SID), as the server lists it.</summary>
    public class ItemList
    {
        public long SID { get; set; }
        public long DSID { get; set; }
        public long MSID { get; set; }
        public long BCateID { get; set; }
        public long SCateID { get; set; }
        public string StockCode { get; set; }
        public string Name { get; set; }
        public string Price { get; set; }
        public string Image { get; set; }
        public string TypeName { get; set; }
        public string TypeNameValue { get; set; }
        public string SubTypeName { get; set; }
        public string SubTypeNameValue { get; set; }
        public string TypeNameTitle { get; set; }
        public string SubTypeNameTitle { get; set; }
        public bool AddToCart { get; set; }
        public ImageSource Src_Image { get; set; }
    }

    /// <summary>A card of a home-page row: one small category (SCateID) of a big one (BCateID).</summary>
    public class Category
    {
        public long BCateID { get; set; }
        public long SCateID { get; set; }
        public string Heading { get; set; }
        public string Name { get; set; }
        public string Image { get; set; }
        public ImageSource Src_Image { get; set; }
    }

    public class Banner
    {
        public string Heading { get; set; }
        public string Message { get; set; }
        public string Caption { get; set; }
        public string Image { get; set; }
        public ImageSource Src_Image { get; set; }
    }

    public class Category2
    {
        public string Image { get; set; }
        public string Title { get; set; }
    }

    public class ReceivedDataModel
    {
        public string Title { get; set; }
        public string Caption { get; set; }
    }

    public class NotificationEventArgs : EventArgs
    {
        public string Title { get; set; }
        public string Message { get; set; }
    }

    public class History_Credit_DataSet
    {
        public string T_Date_Time { get; set; }
        public string MobileNumber_NetworkType { get; set; }
        public string Amount { get; set; }
    }

    /// <summary>A transaction answer: both values in the app's encoding, joined to the account code.</summary>
    public class Security_PWD_ReturnDataSet
    {
        public string VerificationResult { get; set; }
        public string SecurityKey { get; set; }
    }
}
