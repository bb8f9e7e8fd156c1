/*
 * Plain property holders for a cash transfer between two account codes and for a reply about one
 * account, with no logic.
 */
namespace FashionApp.SecurityPages
{
    public class Cash_Transfer_DataSet
    {
        public string Sender_AccCode { get; set; }
        public string Receiver_AccCode { get; set; }
        public string SecurityKey { get; set; }
        /// <summary>
        /// Held as text; nothing here parses or checks it.
        /// </summary>
        public string Amount { get; set; }
    }

    public class Return_Cash_Response_DataSet
    {
        public string AccCode { get; set; }
        public string ProcessingResult { get; set; }
        public string Parameters { get; set; }
    }
}
