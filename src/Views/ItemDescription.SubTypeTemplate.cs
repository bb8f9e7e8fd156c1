/*
 * Builds the item template for a list of sub-types, where each item is a small tappable frame that
 * shows the bound sub-type name, with its text and border colored from the same bound color. Every
 * tap goes to MicroList_Selected.
 */
using FashionApp.Services;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FashionApp.Classes;
using System.Net.Http;
using Newtonsoft.Json;
using ZXing.Net.Mobile.Forms;
using ZXing;
using ZXing.QrCode;
using Xamarin.Forms.Xaml;

namespace FashionApp.Views
{
    public partial class ItemDescription : ContentPage
    {
        private DataTemplate CreateSubTypeTemplate()
        {
            // The factory runs once per realized item, so each item gets its own recognizer, label
            // and frame.
            return new DataTemplate(() =>
            {
                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += MicroList_Selected;

                var nameLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 9,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // Binding paths resolve against each item's binding context, inherited from the
                // returned layout.
                nameLabel.SetBinding(Label.TextProperty, "SubTypeNameValue");
                nameLabel.SetBinding(Label.TextColorProperty, "_Color");

                var colorFrame = new Frame
                {
                    Padding = new Thickness(10),
                    HasShadow = Device.RuntimePlatform == Device.Android,
                    HorizontalOptions = LayoutOptions.Start,
                    CornerRadius = Device.RuntimePlatform == Device.Android ? 50f : 10f,
                    VerticalOptions = LayoutOptions.Start,
                    HeightRequest = 30,
                    WidthRequest = 30,
                    Content = nameLabel
                };
                colorFrame.SetBinding(Frame.BorderColorProperty, "_Color");

                var layout = new StackLayout();
                // The recognizer sits on the outer layout, so the tap sender is that layout rather
                // than the frame.
                layout.GestureRecognizers.Add(tapGesture);
                layout.Children.Add(colorFrame);
                return layout;
            });
        }
    }
}
