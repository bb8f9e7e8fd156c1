using SQLite;

namespace FashionApp
{
    /// <summary>The saved login: one row, ID 1, with the last balance fetched for it.</summary>
    public class LoginInfo
    {
        [PrimaryKey]
        public int LoginID { get; set; }
        public string AccountCode { get; set; }
        public string KeepPassword { get; set; }
        public string QRCode { get; set; }
        public decimal Balance { get; set; }
    }

    /// <summary>One cart row for one size (MSID); every row of one cart carries the same OrderID.</summary>
    public class CartTable
    {
        [PrimaryKey]
        public long MSID { get; set; }
        public long OrderID { get; set; }
        public long SID { get; set; }
        public long DSID { get; set; }
        public long BCateID { get; set; }
        public long SCateID { get; set; }
        public string StockCode { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
        public string TypeName { get; set; }
        public string TypeNameValue { get; set; }
        public string SubTypeName { get; set; }
        public string SubTypeNameValue { get; set; }
        public string Image { get; set; }
        public int Quantity { get; set; }
    }

    public class NotificationTable
    {
        [PrimaryKey, AutoIncrement]
        public int NotificationID { get; set; }
        public string Message_Title { get; set; }
        public string Message_Content { get; set; }
    }

    public class Employee
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }
}
