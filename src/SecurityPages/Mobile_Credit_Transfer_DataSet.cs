/*
 * Two plain data classes with no behaviour: one carries the key, mobile number, network name and
 * amount for a credit transfer, the other carries an account code, processing result and
 * parameters.
 */
using CarouselView.FormsPlugin.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using ZXing.Net.Mobile.Forms;
using System.Net.Http;
using Newtonsoft.Json;

namespace FashionApp.SecurityPages
{
    public class Mobile_Credit_Transfer_DataSet
    {
        public string Security_Key { get; set; }
        public string MobileNo { get; set; }
        public string NetworkName { get; set; }
        /// <summary>
        /// Amount is held as a string, so nothing here parses it or checks that it is numeric.
        /// </summary>
        public string Amount { get; set; }
    }

    public class Return_Credit_Response_DataSet
    {
        public string AccCode { get; set; }
        public string ProcessingResult { get; set; }
        public string Parameters { get; set; }
    }
}
