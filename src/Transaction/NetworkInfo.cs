/*
 * Holds settable data for one network: a name, an image name, a code and two integer lengths.
 */
using Xamarin.Forms;

namespace FashionApp.Transaction
{
    public class NetworkInfo
    {
        public int TotalLength { get; set; }
        public int CodeLength { get; set; }
        public string Code { get; set; }
        public string NetworkName { get; set; }
        public string NetworkImageName { get; set; }
    }
}
