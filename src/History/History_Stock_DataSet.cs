/*
 * Plain holder of five settable text values for one client order record, with no logic or checks.
 */
namespace FashionApp.History
{

    public class History_Stock_DataSet
    {
        public string Client_Order_ID { get; set; }
        /// <summary>
        /// Counts and amounts are kept as text, so callers must parse them before doing arithmetic.
        /// </summary>
        public string TotalNoOFItems { get; set; }
        public string TotalAmount { get; set; }
        public string O_Date { get; set; }
        public string O_Time { get; set; }

    }
}
