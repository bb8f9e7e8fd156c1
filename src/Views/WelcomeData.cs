/*
 * Plain data holder pairing a heading string with a caption string; no logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FashionApp.Views
{
    public class WelcomeData
    {
        public string Heading { get; set; }
        public string Caption { get; set; }

    }
}
