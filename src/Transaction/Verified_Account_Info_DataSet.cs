/*
 * Holds a verification result, account name and phone number as plain settable strings.
 */
namespace FashionApp.Transaction
{
    public class Verified_Account_Info_DataSet
    {
        public string VerificationResult { get; set; }
        public string AccountName { get; set; }
        public string Phone1 { get; set; }
    }
}
