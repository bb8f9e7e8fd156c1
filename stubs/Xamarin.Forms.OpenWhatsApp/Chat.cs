// Stand-in for the Xamarin.Forms.OpenWhatsApp library (not served by any registry here): opens a
// chat by handing its link to the platform, as opening a URL does.
using System;

namespace Xamarin.Forms.OpenWhatsApp
{
    public static class Chat
    {
        public static void Open(string number, string message)
        {
            var digits = (number ?? "").Replace("+", "").Replace(" ", "");
            Device.OpenUri(new Uri("https://wa.me/" + digits + "?text=" + Uri.EscapeDataString(message ?? "")));
        }
    }
}
