using Xamarin.Forms;

namespace FashionApp
{
    /// <summary>The page behind the Shell's MainPage route; nothing in the app navigates to it.</summary>
    public class MainPage : ContentPage
    {
    }
}
