/*
 * Plain property holders with no behaviour of their own. DataSetNo_1 to DataSetNo_3 hold only
 * numbers, strings and bools. MainList and SubList add a Xamarin.Forms ImageSource, and SubList
 * and MicroList add a _Color string. The types share key names (SID in three types, DSID in five,
 * MSID in two), but nothing in this code enforces any link between them.
 */
namespace FashionApp.Views
{
    public class DataSetNo_1
    {
        public long SID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string StockCode { get; set; }
        public string TypeName { get; set; }
    }
    public class DataSetNo_2
    {
        public long SN { get; set; }
        public long SID { get; set; }
        public long DSID { get; set; }
        public string TypeNameValue { get; set; }
        public string SubTypeName { get; set; }
        /// <summary>
        /// The eight picture strings each pair with the bool of the same number by name only;
        /// nothing here ties a flag to its string.
        /// </summary>
        public string Pic1 { get; set; }
        public bool Pic1_Flag { get; set; }
        public string Pic2 { get; set; }
        public bool Pic2_Flag { get; set; }
        public string Pic3 { get; set; }
        public bool Pic3_Flag { get; set; }
        public string Pic4 { get; set; }
        public bool Pic4_Flag { get; set; }
        public string Pic5 { get; set; }
        public bool Pic5_Flag { get; set; }
        public string Pic6 { get; set; }
        public bool Pic6_Flag { get; set; }
        public string Pic7 { get; set; }
        public bool Pic7_Flag { get; set; }
        public string Pic8 { get; set; }
        public bool Pic8_Flag { get; set; }
    }
    public class DataSetNo_3
    {
        public long MSID { get; set; }
        public long DSID { get; set; }
        public long SID { get; set; }
        public string SubTypeNameValue { get; set; }
        /// <summary>
        /// Price is text, so it must be parsed before arithmetic, and string order differs from
        /// numeric order ("100" sorts before "20").
        /// </summary>
        public string Price { get; set; }
    }
    public class MainList
    {
        public long DSID { get; set; }
        public string SubTypeName { get; set; }
        /// <summary>
        /// ImageSource ties this type to Xamarin.Forms, unlike the three DataSetNo types.
        /// </summary>
        public Xamarin.Forms.ImageSource Src_Image { get; set; }
    }
    public class SubList
    {
        public long SN { get; set; }
        public long DSID { get; set; }
        public string TypeNameValue { get; set; }
        public string SubTypeName { get; set; }
        public string Image { get; set; }
        public Xamarin.Forms.ImageSource Src_Image { get; set; }
        /// <summary>
        /// _Color is a free string whose format is not checked here.
        /// </summary>
        public string _Color { get; set; }
    }
    public class MicroList
    {
        public long DSID { get; set; }
        public long MSID { get; set; }
        public string SubTypeNameValue { get; set; }
        public string Price { get; set; }
        public string _Color { get; set; }
    }
}
