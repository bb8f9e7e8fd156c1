// Stand-in for the Rg.Plugins.Popup library (not served by any registry here): a popup page and
// the popup stack that shows popups over the current page. Only the members the app calls.
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>A page shown over the current page until it is popped.</summary>
    public class PopupPage : ContentPage
    {
        internal void Show() => SendAppearing();
        internal void Hide() => SendDisappearing();
    }
}

namespace Rg.Plugins.Popup.Services
{
    using Rg.Plugins.Popup.Pages;

    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
    }

    /// <summary>The popup stack; the platform draws its top page over the current page.</summary>
    public class PopupNavigation : IPopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => stack;

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            page.Parent = Application.Current;
            stack.Add(page);
            page.Show();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            if (stack.Count > 0)
                Remove(stack[stack.Count - 1]);
            return Task.CompletedTask;
        }

        public Task PopAllAsync(bool animate = true)
        {
            while (stack.Count > 0)
                Remove(stack[stack.Count - 1]);
            return Task.CompletedTask;
        }

        void Remove(PopupPage page)
        {
            stack.Remove(page);
            page.Hide();
            page.Parent = null;
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    using Rg.Plugins.Popup.Pages;
    using Rg.Plugins.Popup.Services;

    public static class NavigationExtensions
    {
        public static Task PushPopupAsync(this INavigation navigation, PopupPage page, bool animate = true)
            => PopupNavigation.Instance.PushAsync(page, animate);
    }
}
