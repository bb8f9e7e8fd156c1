using Xamarin.Forms;

namespace FashionApp.Views
{
    /// <summary>The collections page a search picture opens; nothing in the app taps it.</summary>
    public class CollectionsPage : ContentPage
    {
    }
}
