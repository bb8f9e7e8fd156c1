// The phone stand-in: starts the app as its Android head did, shows what the phone's screen shows
// as numbered text lines, and takes the user's input (tap, type, check, tab, back, scan, answers
// to alerts, waits). It draws nothing: a page is created when it is shown, as a renderer does.
using System.Reflection;
using System.Runtime.CompilerServices;
using FashionApp;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing.Net.Mobile.Forms;

namespace PhoneHost
{
    public class Phone
    {
        static MainLoop loop;
        static PlatformServices platform;
        static readonly object subscriber = new object();
        static readonly PropertyInfo platformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        static readonly ConditionalWeakTable<ItemsView, Rows> rowCache = new ConditionalWeakTable<ItemsView, Rows>();

        public static Phone Current { get; private set; }

        public App App { get; private set; }

        readonly List<string> events = new List<string>();
        readonly List<AlertArguments> alerts = new List<AlertArguments>();
        readonly List<Element> elements = new List<Element>();
        readonly List<string> lines = new List<string>();
        Page shownPage;

        /// <summary>Starts the app on the phone: the platform first, then App, its start, and its first screen.</summary>
        public static Phone Start()
        {
            if (loop == null)
            {
                loop = new MainLoop { Crashed = text => Current?.Show(text) };
                platform = new PlatformServices(loop, text => Current?.Show(text));
                Device.PlatformServices = platform;
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, SystemResources>();
                // The handler awaiting an alert waits for the user, not for work: it counts as idle until answered.
                MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, alert) =>
                {
                    Current?.alerts.Add(alert);
                    loop.OperationCompleted();
                });
            }
            platform.Generation++;
            var phone = Current = new Phone();
            DependencyService.RegisterSingleton<INotificationManager>(new PhoneNotifications(loop, phone.Show));
            loop.Run(() =>
            {
                PopupNavigation.Instance.PopAllAsync(false);
                phone.App = new App();
                phone.App.SendStart();
            });
            phone.Screen();
            return phone;
        }

        void Show(string text)
        {
            lock (events)
                events.Add(text);
        }

        /// <summary>What the phone shows now, one numbered line for each visible view.</summary>
        public string Screen()
        {
            loop.Run(Displayed);
            loop.Settle();
            return loop.Run(Render);
        }

        /// <summary>Carries out one line of input, waits until the app is idle, and returns the screen.</summary>
        public string Do(string command)
        {
            var words = command.Trim().Split(' ', 3);
            int number = words.Length > 1 && int.TryParse(words[1], out var n) ? n : 0;
            switch (words[0])
            {
                case "tap": Act(number, Tap); break;
                case "type": Act(number, e => { if (e is Entry entry) entry.Text = words.ElementAtOrDefault(2) ?? ""; else Show("line " + number + " is no entry"); }); break;
                case "check": Act(number, e => { if (e is CheckBox box) box.IsChecked = !box.IsChecked; else Show("line " + number + " is no check box"); }); break;
                case "tab": loop.Run(() => SwitchTab(command.Trim().Substring(3).Trim())); break;
                case "back": loop.Run(Back); break;
                case "scan": loop.Run(() => Scan(command.Trim().Substring(4).Trim())); break;
                case "wait": Thread.Sleep(TimeSpan.FromSeconds(double.Parse(words.ElementAtOrDefault(1) ?? "1", System.Globalization.CultureInfo.InvariantCulture))); break;
                default: loop.Run(() => Answer(command.Trim())); break;
            }
            loop.Settle();
            return Screen();
        }

        void Act(int number, Action<Element> action)
        {
            if (number < 1 || number > elements.Count)
                Show("no line " + number + " on the screen");
            else
                loop.Run(() => action(elements[number - 1]));
        }

        void Tap(Element element)
        {
            if (element is IButtonController button && element is VisualElement visual)
            {
                if (visual.IsEnabled)
                    button.SendClicked();
                return;
            }
            if (element is CheckBox box)
            {
                box.IsChecked = !box.IsChecked;
                return;
            }
            for (var e = element; e != null; e = e.Parent)
            {
                var tap = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null)
                {
                    tap.SendTapped((View)e);
                    return;
                }
            }
            Show("nothing happens");
        }

        void SwitchTab(string title)
        {
            var shell = (Shell)App.MainPage;
            var tab = (shell.CurrentItem as TabBar)?.Items.FirstOrDefault(t => t.Title == title);
            if (tab == null)
                Show("no tab " + title);
            else
                shell.CurrentItem.CurrentItem = tab;
        }

        void Back()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
            else if ((App.MainPage as Shell)?.CurrentItem?.CurrentItem?.Navigation is INavigation navigation && navigation.NavigationStack.Count > 1)
                navigation.PopAsync();
        }

        void Scan(string text)
        {
            var camera = Descendants(Displayed()).OfType<ZXingScannerView>().FirstOrDefault();
            if (camera == null)
                Show("no camera on the screen");
            else
                camera.RaiseScanResult(new ZXing.Result(text, null, null, ZXing.BarcodeFormat.QR_CODE));
        }

        void Answer(string text)
        {
            var alert = alerts.FirstOrDefault();
            if (alert != null && (text == alert.Accept || text == alert.Cancel))
            {
                alerts.Remove(alert);
                loop.OperationStarted();
                alert.SetResult(text == alert.Accept);
            }
            else
                Show("unknown input: " + text);
        }

        /// <summary>The Shell page in front (created and sent appearing when it first shows), under any popup.</summary>
        Page ShellPage()
        {
            Page page = App.MainPage;
            if (page is Shell shell && shell.CurrentItem?.CurrentItem is ShellSection section)
                page = section.Navigation.NavigationStack.LastOrDefault(p => p != null)
                    ?? ((IShellContentController)section.CurrentItem).GetOrCreateContent();
            if (page != shownPage)
            {
                shownPage?.SendDisappearing();
                shownPage = page;
                platformEnabled.SetValue(page, true);
                page.SendAppearing();
            }
            return page;
        }

        Page Displayed()
        {
            var page = ShellPage();
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null)
                platformEnabled.SetValue(popup, true);
            return (Page)popup ?? page;
        }

        string Render()
        {
            var page = Displayed();
            elements.Clear();
            lines.Clear();
            lock (events)
            {
                lines.AddRange(events.Select(e => "* " + e));
                events.Clear();
            }
            lines.Add("== " + page.GetType().Name + (page is PopupPage ? " (popup)" : ""));
            Walk(page);
            if (page is not PopupPage && App.MainPage is Shell shell && shell.CurrentItem is TabBar bar)
                lines.Add("tabs: " + string.Join(" | ", bar.Items.Select(t => t.Title + (t == bar.CurrentItem ? "*" : ""))));
            foreach (var alert in alerts)
                lines.Add("alert: " + alert.Title + " / " + alert.Message + string.Concat(new[] { alert.Accept, alert.Cancel }.Where(b => b != null).Select(b => " [" + b + "]")));
            return string.Join(Environment.NewLine, lines);
        }

        void Add(Element element, string text)
        {
            elements.Add(element);
            lines.Add(elements.Count + ". " + text);
        }

        void Walk(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case Label label:
                    var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    if (!string.IsNullOrEmpty(text))
                        Add(label, text);
                    break;
                case Button button:
                    Add(button, "[" + button.Text + "]" + (button.IsEnabled ? "" : " (disabled)"));
                    break;
                case ImageButton imageButton:
                    Add(imageButton, "[image button " + Describe(imageButton.Source) + "]");
                    break;
                case Entry entry:
                    Add(entry, "[entry " + (entry.StyleId ?? entry.Placeholder ?? "") + "] " + (entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text));
                    break;
                case CheckBox box:
                    Add(box, box.IsChecked ? "[x]" : "[ ]");
                    break;
                case Image image:
                    Add(image, "[image " + Describe(image.Source) + "]");
                    break;
                case WebView web:
                    Add(web, "[web " + (web.Source as UrlWebViewSource)?.Url + "]");
                    break;
                case ZXingScannerView camera:
                    Add(camera, "[camera" + (camera.IsScanning ? ", scanning" : "") + "]");
                    break;
                case ItemsView items:
                    foreach (var row in RowsOf(items))
                        Walk(row);
                    break;
                default:
                    foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                        Walk(child);
                    break;
            }
        }

        static string Describe(ImageSource source) => source is FileImageSource file ? file.File : source == null ? "none" : "picture";

        /// <summary>The rows an items view shows, built from its template once for each item.</summary>
        static IEnumerable<View> RowsOf(ItemsView items)
        {
            // A CarouselView here yields only its item at Position, with no neighbouring pages.
            var source = items.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            if (items is Xamarin.Forms.CarouselView carousel)
                source = source.Skip(carousel.Position).Take(1).ToList();
            // Views are kept per item and rebuilt only when ItemsSource is replaced by another
            // object, unlike a platform CollectionView, which creates and recycles cells as they
            // scroll into view; every item here gets a view at once.
            var rows = rowCache.GetOrCreateValue(items);
            if (!ReferenceEquals(rows.Source, items.ItemsSource))
            {
                rows.Source = items.ItemsSource;
                rows.Views.Clear();
            }
            foreach (var item in source)
            {
                if (!rows.Views.TryGetValue(item, out var view))
                {
                    var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
                    var content = template?.CreateContent();
                    view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
                    view.Parent = items;
                    view.BindingContext = item;
                    rows.Views[item] = view;
                }
                yield return view;
            }
        }

        static IEnumerable<Element> Descendants(Element element)
        {
            yield return element;
            var children = element is ItemsView items ? RowsOf(items).Cast<Element>() : ((IElementController)element).LogicalChildren;
            foreach (var child in children.ToList())
                foreach (var descendant in Descendants(child))
                    yield return descendant;
        }

        class Rows
        {
            public object Source;
            public readonly Dictionary<object, View> Views = new Dictionary<object, View>();
        }
    }

    /// <summary>The phone's notifications: each is shown on the screen and handed to the app, as tapping it would.</summary>
    public class PhoneNotifications : INotificationManager
    {
        readonly MainLoop loop;
        readonly Action<string> show;

        public PhoneNotifications(MainLoop loop, Action<string> show)
        {
            this.loop = loop;
            this.show = show;
        }

        public event EventHandler NotificationReceived;

        public void Initialize() { }

        /// <summary>
        /// notifyTime is not used: the notification is shown and delivered at once.
        /// </summary>
        public void SendNotification(string title, string message, DateTime? notifyTime = null)
        {
            show("notification: " + title + ": " + message);
            loop.Post(() => ReceiveNotification(title, message));
        }

        public void ReceiveNotification(string title, string message)
            => NotificationReceived?.Invoke(null, new NotificationEventArgs { Title = title, Message = message });

        public void DeleteAllNotification() { }
    }
}
