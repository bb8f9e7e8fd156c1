/*
 * Builds two item templates in code for the item description page: one shows a bound image that
 * handles taps through ImageZooming_Tab, the other a framed thumbnail with a caption that handles
 * taps through SubList_Selected. Both bind by property name to each item's binding context, so
 * items must expose Src_Image, and sub-list items also _Color and TypeNameValue.
 */
namespace FashionApp.Views
{
    using FashionApp.Classes;
    using System.Net.Http;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    public partial class ItemDescription : ContentPage
    {
        #region Methods

        private DataTemplate CreateItemImageTemplate()
        {
            // The factory runs once per displayed item, so each item gets its own grid, image and
            // tap recognizer.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var image = new Image();
                image.SetBinding(Image.SourceProperty, "Src_Image");

                var zoomTap = new TapGestureRecognizer();
                zoomTap.Tapped += ImageZooming_Tab;
                image.GestureRecognizers.Add(zoomTap);

                grid.Children.Add(image);
                return grid;
            });
        }

        private DataTemplate CreateSubListTemplate()
        {
            return new DataTemplate(() =>
            {
                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };

                // The recognizer sits on the whole stack, so a tap on either the thumbnail or its
                // caption raises SubList_Selected.
                var selectTap = new TapGestureRecognizer();
                selectTap.Tapped += SubList_Selected;
                stack.GestureRecognizers.Add(selectTap);

                // A shadow is drawn only when running on Android.
                var frame = new Frame
                {
                    Padding = new Thickness(5),
                    HasShadow = Device.RuntimePlatform == Device.Android,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    CornerRadius = 10f,
                    HeightRequest = 50,
                    WidthRequest = 70
                };
                // The same _Color value also sets the caption's text color below, so one value
                // tints both border and caption.
                frame.SetBinding(Frame.BorderColorProperty, "_Color");

                var image = new Image
                {
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                image.SetBinding(Image.SourceProperty, "Src_Image");
                frame.Content = image;
                stack.Children.Add(frame);

                // The caption is 80 wide, 10 more than the 70-wide frame, and centered under it.
                var label = new Label
                {
                    FontSize = 8,
                    WidthRequest = 80,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                label.SetBinding(Label.TextProperty, "TypeNameValue");
                label.SetBinding(Label.TextColorProperty, "_Color");
                stack.Children.Add(label);

                return stack;
            });
        }

        #endregion Methods
    }
}
