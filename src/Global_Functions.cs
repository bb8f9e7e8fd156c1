/*
 * Asks the server for the current account's balance and decodes the reply. The reply is only
 * accepted if it names the same account code. A match is stored in Global_Variable and the local
 * database; an empty reply, a mismatch or any exception sets the balance to 0 instead.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;
using FashionApp.SecurityPages;

namespace FashionApp
{
    public class Global_Functions
    {
        FashionApp.Classes.API_Call apiCall;
        FashionApp.Classes.DataWork dataWork;

        public Global_Functions()
        {
            apiCall = new Classes.API_Call();
            dataWork = new Classes.DataWork();
        }

        /// <summary>
        /// Because this is async void, callers cannot await it and see the result only through
        /// Global_Variable.AccountBalance.
        /// </summary>
        public async void GetAccountBalance()
        {
            try
            {
                string encrypted_Arguments = ""; encrypted_Arguments = dataWork.Encode_Password(Global_Variable.AccCode + "_MyBalance");
                string jsonResult = ""; jsonResult = await apiCall.GetSingleRecord("Transaction", "GetAccountBalance", "EncodedArguments=" + encrypted_Arguments);
                if (jsonResult == "") { Global_Variable.AccountBalance = 0; return; }

                Security_PWD_ReturnDataSet obj = JsonConvert.DeserializeObject<Security_PWD_ReturnDataSet>(jsonResult);

                string result = dataWork.Decode_Password(obj.VerificationResult);
                // The decoded text is split at its first underscore into code and balance; for
                // example, "A12_150.456" gives "A12" and "150.456". Text with no underscore makes
                // Substring throw, which the catch turns into a balance of 0.
                string AccCode = result.Substring(0, result.IndexOf('_')); string AccountBalance = result.Substring(result.IndexOf('_') + 1, result.Length - (result.IndexOf('_') + 1));

                if (AccCode == Global_Variable.AccCode)
                {
                    // Rounding uses the default midpoint-to-even rule, so "150.456" becomes 150.46
                    // and 150.445 becomes 150.44.
                    Global_Variable.AccountBalance = Math.Round(Convert.ToDecimal(AccountBalance), 2);
                    DependencyService.Get<ISQLite>().UpdateBalance(Global_Variable.AccountBalance);
                }
                else
                    Global_Variable.AccountBalance = 0;
            }
            catch
            {
                Global_Variable.AccountBalance = 0;
            }
        }
    }
}
