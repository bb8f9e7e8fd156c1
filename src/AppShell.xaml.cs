/*
 * Drives the shell's bottom tab bar from code by selecting tabs and swapping which content page
 * within a tab is shown. Both methods queue their work on the UI thread, so they can be called
 * from background code but finish only after they return.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FashionApp.Views;
using FashionApp.History;
using FashionApp.Transaction;
using FashionApp.About;

namespace FashionApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Indexes 0 to 3 map to the four named tabs, and any other value is silently ignored.
        /// </summary>
        public void SwitchtoTab(int tabIndex)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                switch (tabIndex)
                {
                    case 0:
                        this.shelltabbar.CurrentItem = this.shelltab_0;
                        break;

                    case 1:
                        this.shelltabbar.CurrentItem = this.shelltab_1;
                        break;

                    case 2:
                        this.shelltabbar.CurrentItem = this.shelltab_2;
                        break;

                    case 3:
                        this.shelltabbar.CurrentItem = this.shelltab_3;
                        break;

                    default:
                        break;
                }
            });
        }

        public void SwitchtoContentInTab(int tabIndex, int contentIndexFrom, int contentIndexTo)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Elements are found by names built from the indexes, so tabIndex 1, from 0, to 2
                // looks up "shelltab_1", "ShellContent_1_0" and "ShellContent_1_2", and each name
                // must exist in the XAML.
                var tab_curr = this.shelltabbar.FindByName("shelltab_" + tabIndex.ToString()) as Tab;

                var content_from = tab_curr.FindByName("ShellContent_" + tabIndex.ToString() + "_" + contentIndexFrom.ToString()) as ShellContent;
                var content_to = tab_curr.FindByName("ShellContent_" + tabIndex.ToString() + "_" + contentIndexTo.ToString()) as ShellContent;
                content_to.IsVisible = true;
                // Because hiding runs after showing, passing equal from and to indexes leaves that
                // content hidden.
                content_from.IsVisible = false;

                tab_curr.CurrentItem = content_to;
            });
        }
    }
}
