/*
 * Builds in code the data template for each row of the shop page's search list. Each row is a
 * framed horizontal layout with a rounded image on the left and a column of bound labels and an
 * "Add to Cart" button on the right. FindResource reads fonts and the visibility converter from
 * the page's resources first and then from the application's. A tap on a row raises
 * Goto_ItemDescription, and a click on the button raises btSearchList_Clicked.
 */
using System;
using System.Linq;
using CarouselView.FormsPlugin.Abstractions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SQLite;
using System.Numerics;

namespace FashionApp.Views
{
    public partial class ShopPage : ContentPage
    {
        /// <summary>
        /// The page dictionary wins, so a page can override an application-level key of the same
        /// name.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;

            var appValue = Application.Current.Resources[key];
            // An OnPlatform<string> resource is turned into its value for the running platform.
            // Any other value is returned as stored, so callers must cast it to the type they
            // expect.
            return appValue is OnPlatform<string> font ? (string)font : appValue;
        }

        private DataTemplate CreateItemTemplate()
        {
            // The factory runs once for each cell created, so every row gets its own controls and
            // its own handler subscriptions.
            return new DataTemplate(() =>
            {
                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += Goto_ItemDescription;

                var image = new Image
                {
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Binding paths are property names on the item in the row's binding context. A
                // misspelled path fails silently and leaves the element empty.
                image.SetBinding(Image.SourceProperty, "Src_Image");

                var imageFrame = new Frame
                {
                    Padding = new Thickness(0),
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    CornerRadius = 10,
                    HeightRequest = 110,
                    WidthRequest = 160,
                    Content = image
                };

                // Keeps the item's MSID bound into the row's visual tree without showing it.
                var txtMSID = new Label { IsVisible = false };
                txtMSID.SetBinding(Label.TextProperty, "MSID");

                var stockCodeLabel = new Label
                {
                    FontSize = 10,
                    TextColor = Color.Navy,
                    FontFamily = (string)FindResource("BoldFont"),
                    IsVisible = true
                };
                stockCodeLabel.SetBinding(Label.TextProperty, "StockCode");

                var nameLabel = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");

                var priceSpan = new Span();
                // Only this span is bound; the two spans before it are fixed text. A Price of 250
                // shows as "Price : 250".
                priceSpan.SetBinding(Span.TextProperty, "Price");

                var priceText = new FormattedString();
                priceText.Spans.Add(new Span { Text = "Price" });
                priceText.Spans.Add(new Span { Text = " : " });
                priceText.Spans.Add(priceSpan);

                // The negative top margin pulls the price line closer to the name above it.
                var priceLabel = new Label
                {
                    Margin = new Thickness(0, -7, 0, 0),
                    TextColor = Color.FromHex("#62153B"),
                    FontSize = 12,
                    FontFamily = (string)FindResource("BoldFont"),
                    FormattedText = priceText
                };

                var typeNameLabel = new Label
                {
                    FontSize = 10,
                    TextColor = Color.Black,
                    FontFamily = (string)FindResource("BoldFont"),
                    IsVisible = true
                };
                typeNameLabel.SetBinding(Label.TextProperty, "TypeNameTitle");

                var subTypeNameLabel = new Label
                {
                    FontSize = 10,
                    TextColor = Color.Black,
                    FontFamily = (string)FindResource("BoldFont"),
                    IsVisible = true
                };
                subTypeNameLabel.SetBinding(Label.TextProperty, "SubTypeNameTitle");

                var addToCartButton = new Button
                {
                    Margin = new Thickness(0, 0),
                    CornerRadius = 6,
                    HeightRequest = 25,
                    WidthRequest = 100,
                    TextColor = Color.White,
                    BackgroundColor = Color.Gold,
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button)),
                    Text = "Add to Cart",
                    FontAttributes = FontAttributes.Bold,
                    Padding = new Thickness(0, 0, 0, 0)
                };
                // Visibility follows the item's AddToCart value through the "Visibleconverter"
                // resource, which must resolve to an IValueConverter or the cast throws.
                addToCartButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("AddToCart", converter: (IValueConverter)FindResource("Visibleconverter")));
                addToCartButton.Clicked += btSearchList_Clicked;

                var buttonLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(0, 15, 0, 0)
                };
                buttonLayout.Children.Add(addToCartButton);

                var detailLayout = new StackLayout
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    WidthRequest = 120
                };
                detailLayout.Children.Add(txtMSID);
                detailLayout.Children.Add(stockCodeLabel);
                detailLayout.Children.Add(nameLabel);
                detailLayout.Children.Add(priceLabel);
                detailLayout.Children.Add(typeNameLabel);
                detailLayout.Children.Add(subTypeNameLabel);
                detailLayout.Children.Add(buttonLayout);

                // Zero spacing makes the children's widths add up exactly: the 160 image frame
                // plus the 120 detail column gives the row's 280.
                var itemLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = 280
                };
                // The gesture sits on the whole row, so a tap on the image or on any label opens
                // the item description.
                itemLayout.GestureRecognizers.Add(tapGesture);
                itemLayout.Children.Add(imageFrame);
                itemLayout.Children.Add(detailLayout);

                // The shadowed outer frame is the root view that the template returns for each
                // item.
                return new Frame
                {
                    BorderColor = Color.LightGray,
                    HasShadow = true,
                    Content = itemLayout
                };
            });
        }

    }

}
