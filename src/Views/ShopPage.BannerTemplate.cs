/*
 * Builds, in code, the view for one shop banner item: a Grid whose image fills the cell, with a
 * stack of data-bound labels layered over it. LoadDataTemplate creates each control, binds it by
 * property name to the item's data context, and gets font families through FindResource.
 * FindResource searches parentValues in order, then the application resources, and throws when a
 * key is in neither.
 */
using FashionApp.Classes;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System.Collections.Generic;
using Xamarin.Forms;

namespace FashionApp.Views
{
    public partial class ShopPage : ContentPage
    {
        private sealed partial class BannerItemTemplateLoader
        {
            internal object LoadDataTemplate()
            {
                // Children given no row or column all share cell 0,0, so the image added first is
                // drawn behind the text stack added later.
                var output = new Grid()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                var headerImage = new Image()
                {
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Paths are plain strings, so a misspelt or absent property on the bound item
                // leaves the value empty instead of raising an error.
                headerImage.SetBinding(Image.SourceProperty, "Src_Image");
                output.Children.Add(headerImage);
                var container = new StackLayout
                {
                    Margin = new Thickness(30.0, 20.0, 0.0, 0.0),
                    Spacing = 15.0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                var headerLabel = new Label() { TextColor = Color.Black, FontSize = 16.0 };
                headerLabel.SetBinding(Label.TextProperty, "Heading");
                // If ThinFont is found nowhere, FindResource throws and building the template
                // fails. A found value that is not a string makes this cast throw.
                headerLabel.FontFamily = (string)FindResource("ThinFont");
                container.Children.Add(headerLabel);
                var box = new BoxView
                {
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    HeightRequest = 1.0,
                    WidthRequest = 50.0
                };
                container.Children.Add(box);
                // Message and Caption get their own default-spaced stack, so the outer Spacing of
                // 15 does not separate them.
                var textStack = new StackLayout();
                var subLabel = new Label() { TextColor = Color.Black, FontSize = 25.0 };
                subLabel.SetBinding(Label.TextProperty, "Message");
                subLabel.FontFamily = (string)FindResource("PlayfairBold");
                textStack.Children.Add(subLabel);
                var bottomLabel = new Label() { TextColor = Color.RoyalBlue, FontSize = 12.0 };
                bottomLabel.SetBinding(Label.TextProperty, "Caption");
                bottomLabel.FontFamily = (string)FindResource("LightFont");
                textStack.Children.Add(bottomLabel);
                container.Children.Add(textStack);
                output.Children.Add(container);
                return output;
            }

            private object FindResource(string key)
            {
                // The first element holding the key wins, so the order of parentValues sets
                // precedence. Entries that are not VisualElements are skipped.
                foreach (object parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                        return value;
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                    return appValue is OnPlatform<string> font ? (string)font : appValue;
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
        private sealed partial class CategoryCardTemplateLoader
        {
            internal object[] parentValues;
            internal ShopPage root;
        }
    }
}
