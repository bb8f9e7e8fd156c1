/*
 * Builds the Xamarin.Forms card template for a category item: an image in a rounded frame, a
 * hidden label holding SCateID and a name label, wrapped in a bordered frame. Tapping the card
 * calls Goto_ItemDetail, and every binding resolves by property name against each item.
 */
using System;

using FashionApp.Services;
using FashionApp.Classes;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Net.Http;

namespace FashionApp.Views
{
    public partial class ShopPage : ContentPage
    {
        DataTemplate CreateCategoryItemTemplate()
        {
            // The factory lambda runs once for each item view the list creates, so each card gets
            // its own controls and its own tap recognizer.
            return new DataTemplate(() =>
            {
                var image = new Image
                {
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // The binding is by string path, so a data item without a Src_Image property
                // leaves the image empty.
                image.SetBinding(Image.SourceProperty, "Src_Image");

                var imageFrame = new Frame
                {
                    Padding = new Thickness(0),
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    CornerRadius = 10,
                    HeightRequest = 160,
                    WidthRequest = 200,
                    Content = image
                };

                // The label is invisible but stays in the view tree with a StyleId, so the
                // category ID travels with the card without being shown.
                var txtSCateID = new Label { IsVisible = false, StyleId = "txtSCateID" };
                txtSCateID.SetBinding(Label.TextProperty, "SCateID");

                var lblName = new Label { TextColor = Color.Black, FontSize = 15 };
                lblName.SetBinding(Label.TextProperty, "Name");

                var info = new StackLayout
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    Children = { txtSCateID, lblName }
                };

                var tap = new TapGestureRecognizer();
                // Every card shares the same handler, which receives the tapped StackLayout as its
                // sender.
                tap.Tapped += Goto_ItemDetail;

                var content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = 200,
                    Children = { imageFrame, info }
                };
                // Attaching the tap to the outer stack makes both the image and the text area
                // respond.
                content.GestureRecognizers.Add(tap);

                return new Frame
                {
                    BorderColor = Color.LightGray,
                    HasShadow = true,
                    Content = content
                };
            });
        }

    }
}
