/*
 * Holds one transfer history entry, with its time, sender, receiver and amount all kept as
 * strings, exactly as supplied and without parsing.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Newtonsoft.Json;
using ZXing;
using ZXing.Net.Mobile.Forms;
using Rg.Plugins.Popup.Services;
using FashionApp.Classes;
using Xamarin.Essentials;

namespace FashionApp.History
{
    public class History_Transfer_DataSet
    {
        public string T_DateTime { get; set; }
        public string Sender_Info { get; set; }
        public string Receiver_Info { get; set; }
        public string Amount { get; set; }
    }


}
