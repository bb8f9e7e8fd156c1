/*
 * Builds, in code, the card view shown for each listed item and looks up the page or application
 * resources it uses. LoadItemTemplate binds each control by property name to the card's binding
 * context, so nothing shows until an item is set as that context. Tapping the card runs
 * Goto_ItemDescription, and the button runs btSearchList_Clicked. FindResource supplies the bold
 * font and the visibility converter, checking page resources before application resources.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FashionApp.Classes;
using System.Collections;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;

namespace FashionApp.Views
{
	public partial class ItemDescription : ContentPage
	{
        //Item card shown for each listed item.
        View LoadItemTemplate()
        {
            // A single recognizer is added to the whole card layout, so a tap on the image or the
            // detail column raises Goto_ItemDescription.
            var tapItem = new TapGestureRecognizer();
            tapItem.Tapped += Goto_ItemDescription;

            var itemImage = new Image
            {
                Aspect = Aspect.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Binding by path name means a missing Src_Image property just leaves the image empty
            // rather than failing.
            itemImage.SetBinding(Image.SourceProperty, "Src_Image");

            var imageFrame = new Frame
            {
                Padding = new Thickness(0),
                HasShadow = false,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                CornerRadius = 10,
                HeightRequest = 110,
                WidthRequest = 160,
                Content = itemImage
            };

            // Hidden label that carries the item's MSID inside the card. StyleId gives it a fixed
            // id that can be matched when searching the card's children.
            var txtMSID = new Label
            {
                StyleId = "txtMSID",
                IsVisible = false
            };
            txtMSID.SetBinding(Label.TextProperty, "MSID");

            // If "BoldFont" is found in neither resource set, FindResource returns null and the
            // label keeps the default font.
            var lblStockCode = new Label
            {
                FontSize = 10,
                TextColor = Color.Navy,
                FontFamily = (string)FindResource("BoldFont"),
                IsVisible = true
            };
            lblStockCode.SetBinding(Label.TextProperty, "StockCode");

            var lblName = new Label
            {
                TextColor = Color.Black,
                FontSize = 15
            };
            lblName.SetBinding(Label.TextProperty, "Name");

            // Only the last span is bound. With a Price of 250 the label reads "Price : 250".
            var priceValue = new Span();
            priceValue.SetBinding(Span.TextProperty, "Price");
            var priceText = new FormattedString();
            priceText.Spans.Add(new Span { Text = "Price" });
            priceText.Spans.Add(new Span { Text = " : " });
            priceText.Spans.Add(priceValue);

            // The negative top margin of 7 pulls the price label up against the name above it.
            var lblPrice = new Label
            {
                Margin = new Thickness(0, -7, 0, 0),
                TextColor = Color.FromRgb(98, 21, 59),
                FontSize = 12,
                FontFamily = (string)FindResource("BoldFont"),
                FormattedText = priceText
            };

            var lblTypeName = new Label
            {
                FontSize = 10,
                TextColor = Color.Black,
                FontFamily = (string)FindResource("BoldFont"),
                IsVisible = true
            };
            lblTypeName.SetBinding(Label.TextProperty, "TypeNameTitle");

            var lblSubTypeName = new Label
            {
                FontSize = 10,
                TextColor = Color.Black,
                FontFamily = (string)FindResource("BoldFont"),
                IsVisible = true
            };
            lblSubTypeName.SetBinding(Label.TextProperty, "SubTypeNameTitle");

            var btAddToCart = new Button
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
            // Visibility comes from the AddToCart value passed through the "Visibleconverter"
            // resource. The cast throws if that key holds something other than a converter.
            btAddToCart.SetBinding(VisualElement.IsVisibleProperty, new Binding("AddToCart", converter: (IValueConverter)FindResource("Visibleconverter")));
            btAddToCart.Clicked += btSearchList_Clicked;

            var buttonLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 15, 0, 0)
            };
            buttonLayout.Children.Add(btAddToCart);

            // Detail column stacked to the right of the image, with the fields in the order they
            // are added below.
            var detailLayout = new StackLayout
            {
                Margin = new Thickness(10, 0, 0, 0),
                WidthRequest = 120
            };
            detailLayout.Children.Add(txtMSID);
            detailLayout.Children.Add(lblStockCode);
            detailLayout.Children.Add(lblName);
            detailLayout.Children.Add(lblPrice);
            detailLayout.Children.Add(lblTypeName);
            detailLayout.Children.Add(lblSubTypeName);
            detailLayout.Children.Add(buttonLayout);

            var cardLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 280
            };
            cardLayout.GestureRecognizers.Add(tapItem);
            cardLayout.Children.Add(imageFrame);
            cardLayout.Children.Add(detailLayout);

            return new Frame
            {
                BorderColor = Color.LightGray,
                HasShadow = true,
                Content = cardLayout
            };
        }

        /// <summary>
        /// Resolves a resource key, preferring entries in the page's own Resources so they override
        /// application-wide ones with the same key.
        /// </summary>
        object FindResource(string key)
        {
            object value;
            if (this.Resources != null && this.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // The Boolean result is ignored. If the key is missing, the out parameter leaves value
            // null and null is returned.
            Application.Current.Resources.TryGetValue(key, out value);
            // A per-platform font entry is converted to the string for the current platform, so
            // callers can cast the result to string. Any other value is returned unchanged.
            return value is OnPlatform<string> font ? (string)font : value;
        }
    }
}
