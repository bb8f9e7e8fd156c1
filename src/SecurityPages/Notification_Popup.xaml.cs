/*
 * Popup page that shows a title and message read from shared Global_Variable fields and closes
 * when OK is pressed.
 */
using System;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace FashionApp.SecurityPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Notification_Popup : PopupPage
    {
        public Notification_Popup()
        {
            InitializeComponent();
        }

        private void btOK_Clicked(object sender, EventArgs e)
        {
            // Clears the whole popup stack, not only this page.
            PopupNavigation.Instance.PopAllAsync();
        }

        /// <summary>
        /// The text is read each time the popup appears, so callers set both shared fields before
        /// pushing it.
        /// </summary>
        protected override void OnAppearing()
        {
            lbTitle.Text = Global_Variable.Popup_Notification_Title;
            lbMessage.Text = Global_Variable.Popup_Notification_Message;
        }
    }
}
