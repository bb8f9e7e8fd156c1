/*
 * Shows a popup holding one image, taken from the static Global_Variable.ZoomingImageSource when
 * the page is constructed. It shows one of two image views by platform. Closing pops every popup
 * on the stack.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FashionApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemDescription_Popup : PopupPage
    {
        public ItemDescription_Popup()
        {
            InitializeComponent();
            // The match is exact, so any platform other than "Android" takes the iOS view. The
            // source is read once, so later changes to the static do not reach an open popup.
            if (Device.RuntimePlatform == "Android")
            {
                _ViewForIOS.IsVisible = false;
                _ViewForAndroid.IsVisible = true;
                _imageAndroid.Source = Global_Variable.ZoomingImageSource;
            }
            else
            {
                _ViewForIOS.IsVisible = true;
                _ViewForAndroid.IsVisible = false;
                _imageIOS.Source = Global_Variable.ZoomingImageSource;
            }
        }
        private async void CloseForm(object sender, EventArgs e)
        {
            // PopAllAsync closes other stacked popups as well as this one, with animation.
            await PopupNavigation.Instance.PopAllAsync(true);
        }
    }
}
