// Stand-in for the phone's platform build of Xamarin.Essentials: the members the app calls. The
// dialer is the phone's: the number goes to it as a tel: link, as the platform build's intent did.
using System;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
                throw new ArgumentNullException(nameof(number));
            Device.OpenUri(new Uri("tel:" + number.Replace(" ", "")));
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException() { }

        public FeatureNotSupportedException(string message) : base(message) { }
    }
}
