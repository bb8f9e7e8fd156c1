/*
 * Carries one cart entry's data with no logic: identifiers, stock code, name, price, quantity, two
 * titled option name/value pairs, and an image held both as a string and as a Xamarin.Forms
 * ImageSource for binding.
 */
using Xamarin.Forms;

namespace FashionApp.Views
{
    public class CartTable_DS
    {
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
        public string TypeNameTitle { get; set; }
        public string SubTypeNameTitle { get; set; }
        public string Image { get; set; }
        public int Quantity { get; set; }
        /// <summary>
        /// Not derived from Image here; both are independent auto-properties that callers must set.
        /// </summary>
        public ImageSource Src_Image { get; set; }
    }
}
