/*
 * Builds the cart page entirely in code, with no XAML. A four-row grid stacks a search header, the
 * cart list, a totals panel with a check-out button and a search-results list. The two lists bind
 * to CartList_List and SearchList_List on the page's binding context. The grid is wrapped in a
 * ContentView that takes its look from the application-level GeneralTemplate. User actions go to
 * the page's event handlers.
 */
using FashionApp.Classes;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace FashionApp.Views
{
    public partial class CartPage : ContentPage
    {
        private Grid GridControl;
        private CustomEntry Search1;
        private CollectionView CartView;
        private DataTemplate _itemTemplate;
        /// <summary>
        /// The three total labels start with literal text ("13", "12", "1200") until other code
        /// assigns them.
        /// </summary>
        private Label lbTotalQuantity;
        private Label lbTotalAmount;
        private Label lbBalance;
        private Button btCheckOut;
        private CollectionView ColView1;

        /// <summary>
        /// Styles and the Visibleconverter are registered before any view is built, because the
        /// search template looks the converter up by key when it renders items.
        /// </summary>
        private void InitializeComponent()
        {
            // page resources
            var lightGreenColor = Color.FromHex("#2FA999");
            var borderColor = Color.FromHex("#F8F8F8");

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#666666") });
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) });

            var frameStyle = new Style(typeof(Frame));
            frameStyle.Setters.Add(new Setter { Property = Frame.HasShadowProperty, Value = false });
            frameStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(0) });
            frameStyle.Setters.Add(new Setter { Property = Frame.CornerRadiusProperty, Value = 25f });
            frameStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(10, 0, 10, 2) });
            frameStyle.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = Color.LightGray });
            frameStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = borderColor });

            var entryStyle = new Style(typeof(SearchBar));
            entryStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d });
            entryStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(30, 0, 0, 0) });
            entryStyle.Setters.Add(new Setter { Property = SearchBar.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(SearchBar)) });
            entryStyle.Setters.Add(new Setter { Property = SearchBar.PlaceholderProperty, Value = "Search Obredor.com" });
            entryStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 150d });

            var resources = new ResourceDictionary();
            resources.Add("LightGreenColor", lightGreenColor);
            resources.Add("BorderColor", borderColor);
            resources.Add("LableStyle", labelStyle);
            resources.Add("FrameStyle", frameStyle);
            resources.Add("EntryStyle", entryStyle);

            this.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            Resources.Add("Visibleconverter", new Visibleconverter());
            Resources.Add(resources);

            // main grid
            GridControl = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            GridControl.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridControl.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridControl.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridControl.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // search header
            var logoButton = new ImageButton
            {
                Source = "Evvozo_Logo_PNG_Icon_32_31.png",
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(10, 0, 0, 0),
                HeightRequest = 32,
                WidthRequest = 32,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };

            Search1 = new CustomEntry
            {
                Keyboard = Keyboard.Text,
                Style = entryStyle
            };
            Search1.TextChanged += Search1_TextChanged;

            var searchButton = new ImageButton
            {
                Source = "search_bar.png",
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.End
            };

            var headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start
            };
            headerLayout.Children.Add(logoButton);
            headerLayout.Children.Add(Search1);
            headerLayout.Children.Add(searchButton);

            var headerFrame = new Frame
            {
                Style = frameStyle,
                Content = headerLayout
            };

            var headerContainer = new StackLayout
            {
                WidthRequest = 300,
                HorizontalOptions = LayoutOptions.Center
            };
            headerContainer.Children.Add(headerFrame);
            Grid.SetRow(headerContainer, 0);
            GridControl.Children.Add(headerContainer);

            // cart list
            _itemTemplate = new DataTemplate(LoadCartItemTemplate);
            CartView = new CollectionView
            {
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical),
                ItemTemplate = _itemTemplate
            };
            CartView.SetBinding(ItemsView.ItemsSourceProperty, "CartList_List");
            Grid.SetRow(CartView, 1);
            GridControl.Children.Add(CartView);

            // totals and check-out
            var totalsGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0, 0, 0, 0),
                RowSpacing = 0
            };
            totalsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            totalsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            totalsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            totalsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            totalsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var quantityLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start
            };
            quantityLayout.Children.Add(new Label { Text = "Items:" });
            lbTotalQuantity = new Label
            {
                Text = "13",
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };
            quantityLayout.Children.Add(lbTotalQuantity);
            Grid.SetRow(quantityLayout, 0);
            Grid.SetColumn(quantityLayout, 0);
            totalsGrid.Children.Add(quantityLayout);

            var amountLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start
            };
            amountLayout.Children.Add(new Label { Text = "Amount:" });
            lbTotalAmount = new Label
            {
                Text = "12",
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };
            amountLayout.Children.Add(lbTotalAmount);
            Grid.SetRow(amountLayout, 0);
            Grid.SetColumn(amountLayout, 1);
            totalsGrid.Children.Add(amountLayout);

            var balanceLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start
            };
            balanceLayout.Children.Add(new Label { Text = "Balance:" });
            lbBalance = new Label
            {
                Text = "1200",
                TextColor = Color.Black,
                FontSize = 10,
                Margin = new Thickness(0, 4, 0, 0)
            };
            balanceLayout.Children.Add(lbBalance);
            Grid.SetRow(balanceLayout, 0);
            Grid.SetColumn(balanceLayout, 2);
            totalsGrid.Children.Add(balanceLayout);

            btCheckOut = new Button
            {
                Margin = new Thickness(0, 0),
                CornerRadius = 6,
                HeightRequest = 50,
                WidthRequest = 250,
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("#A4E63F"),
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button)),
                Text = "Check-Out",
                FontAttributes = FontAttributes.Bold,
                Padding = new Thickness(30, 0, 50, 0),
                ImageSource = "cartButton.png"
            };
            btCheckOut.Clicked += btCheckOut_ClickEvent;

            var checkOutLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            checkOutLayout.Children.Add(btCheckOut);
            Grid.SetRow(checkOutLayout, 1);
            Grid.SetColumnSpan(checkOutLayout, 3);
            totalsGrid.Children.Add(checkOutLayout);

            var totalsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 65,
                Padding = new Thickness(0, 0, 0, 0)
            };
            totalsLayout.Children.Add(totalsGrid);

            var totalsFrame = new Frame
            {
                BackgroundColor = borderColor,
                Padding = new Thickness(10, 5, 0, 10),
                Content = totalsLayout
            };
            Grid.SetRow(totalsFrame, 2);
            GridControl.Children.Add(totalsFrame);

            // search results
            ColView1 = new CollectionView
            {
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical),
                ItemTemplate = new DataTemplate(LoadSearchItemTemplate)
            };
            ColView1.SetBinding(ItemsView.ItemsSourceProperty, "SearchList_List");
            Grid.SetRow(ColView1, 3);
            GridControl.Children.Add(ColView1);

            var templatedContent = new ContentView
            {
                ControlTemplate = (ControlTemplate)Application.Current.Resources["GeneralTemplate"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = GridControl
            };

            Content = templatedContent;
        }

        /// <summary>
        /// Runs once per rendered cart item and gives each new loader this page as root.
        /// </summary>
        private object LoadCartItemTemplate() => new CartItemTemplateLoader { root = this }.LoadDataTemplate();

        /// <summary>A search result card: picture, code, name, price, type lines and "Add to Cart".</summary>
        private object LoadSearchItemTemplate()
        {
            // Fetched for every card; assigning it to a string FontFamily uses OnPlatform's
            // implicit conversion to pick the current platform's value.
            var boldFont = (OnPlatform<string>)Application.Current.Resources["BoldFont"];
            // Binds Text to a path on the item this card is bound to.
            Label BoundLabel(string path, double fontSize, Color textColor, string fontFamily = null)
            {
                var label = new Label { FontSize = fontSize, TextColor = textColor, FontFamily = fontFamily };
                label.SetBinding(Label.TextProperty, path);
                return label;
            }

            var image = new Image { Aspect = Aspect.Fill, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            image.SetBinding(Image.SourceProperty, "Src_Image");
            var imageFrame = new Frame
            {
                Padding = 0, HasShadow = false, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start,
                CornerRadius = 10, HeightRequest = 110, WidthRequest = 160, Content = image
            };

            // Bound but never shown, so the card holds the item's MSID without displaying it.
            var txtMSID = new Label { IsVisible = false };
            txtMSID.SetBinding(Label.TextProperty, "MSID");
            // Only the third span is bound, so an item priced 50 reads "Price : 50".
            var priceValue = new Span();
            priceValue.SetBinding(Span.TextProperty, "Price");
            var price = new FormattedString();
            price.Spans.Add(new Span { Text = "Price" });
            price.Spans.Add(new Span { Text = " : " });
            price.Spans.Add(priceValue);

            var addToCart = new Button
            {
                Margin = new Thickness(0, 0), CornerRadius = 6, HeightRequest = 25, WidthRequest = 100, TextColor = Color.White,
                BackgroundColor = Color.Gold, FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button)), Text = "Add to Cart",
                FontAttributes = FontAttributes.Bold, Padding = new Thickness(0, 0, 0, 0)
            };
            // Visibility comes from the item's AddToCart value through the page-level converter.
            addToCart.SetBinding(VisualElement.IsVisibleProperty, new Binding("AddToCart", converter: (IValueConverter)Resources["Visibleconverter"]));
            addToCart.Clicked += btSearchList_Clicked;

            var details = new StackLayout { Margin = new Thickness(10, 0, 0, 0), WidthRequest = 120 };
            details.Children.Add(txtMSID);
            details.Children.Add(BoundLabel("StockCode", 10, Color.Navy, boldFont));
            details.Children.Add(BoundLabel("Name", 15, Color.Black));
            // The negative top margin pulls the price 7 units up toward the name.
            details.Children.Add(new Label { FontSize = 12, Margin = new Thickness(0, -7, 0, 0), FontFamily = boldFont, TextColor = Color.FromHex("#62153B"), FormattedText = price });
            details.Children.Add(BoundLabel("TypeNameTitle", 10, Color.Black, boldFont));
            details.Children.Add(BoundLabel("SubTypeNameTitle", 10, Color.Black, boldFont));
            details.Children.Add(new StackLayout { Orientation = StackOrientation.Vertical, Margin = new Thickness(0, 15, 0, 0), Children = { addToCart } });

            var card = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 0, VerticalOptions = LayoutOptions.Start, WidthRequest = 280 };
            // A tap anywhere on the card opens the item description; the button handles its own
            // Clicked event.
            var tap = new TapGestureRecognizer();
            tap.Tapped += Goto_ItemDescription;
            card.GestureRecognizers.Add(tap);
            card.Children.Add(imageFrame);
            card.Children.Add(details);
            return new Frame { BorderColor = Color.LightGray, HasShadow = true, Content = card };
        }

        private sealed partial class CartItemTemplateLoader
        {
            internal CartPage root;
        }
    }
}
