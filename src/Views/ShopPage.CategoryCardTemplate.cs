/*
 * Builds the card layout for each shop category, binding its image, its name and a hidden SCateID
 * label to the item, with a tap that raises Goto_ItemDetail. The card nests the image in a fixed
 * 200 by 160 rounded frame above the text, all inside a bordered, shadowed outer frame.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FashionApp.Classes;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FashionApp.Views
{
    public partial class ShopPage : ContentPage
    {
        #region -- Item Template --

        private DataTemplate CreateCategoryCardTemplate()
        {
            // The factory lambda runs for every card the bound list creates, so each card gets its
            // own views and tap recognizer.
            return new DataTemplate(() =>
            {
                Image image = new Image()
                {
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Binding paths resolve against each card's BindingContext, the item it displays.
                image.SetBinding(Image.SourceProperty, "Src_Image");

                // WidthRequest 200 matches itemLayout's width, so the name text lines up under the
                // image.
                Frame imageFrame = new Frame()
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

                // Carries the bound SCateID inside the card without showing it, and its StyleId
                // lets the label be found by name.
                Label txtSCateID = new Label()
                {
                    StyleId = "txtSCateID",
                    IsVisible = false
                };
                txtSCateID.SetBinding(Label.TextProperty, "SCateID");

                Label nameLabel = new Label()
                {
                    TextColor = Color.Black,
                    FontSize = 15
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");

                StackLayout textLayout = new StackLayout()
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    Children =
                    {
                        txtSCateID,
                        nameLabel
                    }
                };

                StackLayout itemLayout = new StackLayout()
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = 200,
                    Children =
                    {
                        imageFrame,
                        textLayout
                    }
                };

                TapGestureRecognizer tapGesture = new TapGestureRecognizer();
                // The recognizer sits on itemLayout, so taps anywhere on the image or the text
                // raise Goto_ItemDetail with that layout as sender.
                tapGesture.Tapped += Goto_ItemDetail;
                itemLayout.GestureRecognizers.Add(tapGesture);

                // The outer frame only adds the border and shadow.
                return new Frame()
                {
                    BorderColor = Color.LightGray,
                    HasShadow = true,
                    Content = itemLayout
                };
            });
        }

        #endregion
    }    
}
