using System;
using System.Linq;
using CarouselView.FormsPlugin.Abstractions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FashionApp.ViewModels;
using SQLite;
using System.Numerics;

namespace FashionApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShopPage : ContentPage
    {
        /// <summary>
        /// Read once when the page is built; if no login row exists, FirstOrDefault returns null
        /// and constructing the page throws before any login prompt can appear.
        /// </summary>
        private string userID = StaticClass.db_app.Table<Models.Loginuserinfo>().FirstOrDefault().Userid;

        public ShopPage()
        {
            InitializeComponent();

            // Top padding is zero on iOS and 5 elsewhere; the other three sides are always 5.
            this.Padding = new Thickness(5, Device.RuntimePlatform == Device.iOS ? 0 : 5, 5, 5);

            ShopPageLoaded();

        }

        /// <summary>
        /// Sets the cart icon: "cart_yes.png" only when at least one row has Status "incart",
        /// otherwise "cart_no.png". Assumes the first toolbar item is the cart button.
        /// </summary>
        private void ShopPageLoaded()
        {

            try
            {
                // Shopping order (incart) exist in local database
                if ((StaticClass.db_app.Table<Models.ShoppingCart>().Count() > 0) && (StaticClass.db_app.Table<Models.ShoppingCart>().Where(c => c.Status == "incart").Count() > 0))
                {

                    (this.ToolbarItems[0] as ToolbarItem).IconImageSource = "cart_yes.png";
                }
                else (this.ToolbarItems[0] as ToolbarItem).IconImageSource = "cart_no.png";

            }
            catch
            {
                // Any failure while reading the cart or setting the icon is reported as a login
                // prompt.
                DisplayAlert("Please login", "Please go to 'My Account' page for sign in or sign up", "OK");

            }

        }

        /// <summary>
        /// Looks in the page resources first and falls back to the application resources, where a
        /// missing key throws.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;

            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds each card in code; the child order of itemLayout matters because
        /// Goto_ItemDescription reads children by index.
        /// </summary>
        private DataTemplate CreateItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += Goto_ItemDescription;

                var image = new Image
                {
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Bound by column alias: the item query renames Image to Src_Image, Code to
                // StockCode and SubCode to MSID.
                image.SetBinding(Image.SourceProperty, "Src_Image");

                var imageFrame = new Frame
                {
                    Padding = new Thickness(0),
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    CornerRadius = 10,
                    HeightRequest = 110,
                    WidthRequest = 160,
                    Content = image
                };

                // Hidden label that only carries the MSID value for the tap handler.
                var txtMSID = new Label { IsVisible = false };
                txtMSID.SetBinding(Label.TextProperty, "MSID");

                var stockCodeLabel = new Label
                {
                    FontSize = 10,
                    TextColor = Color.Navy,
                    FontFamily = (string)FindResource("BoldFont"),
                    IsVisible = true
                };
                stockCodeLabel.SetBinding(Label.TextProperty, "StockCode");

                var nameLabel = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 15
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");

                var priceSpan = new Span();
                priceSpan.SetBinding(Span.TextProperty, "Price");

                var priceText = new FormattedString();
                priceText.Spans.Add(new Span { Text = "Price" });
                priceText.Spans.Add(new Span { Text = " : " });
                priceText.Spans.Add(priceSpan);

                var priceLabel = new Label
                {
                    Margin = new Thickness(0, -7, 0, 0),
                    TextColor = Color.FromHex("#62153B"),
                    FontSize = 12,
                    FontFamily = (string)FindResource("BoldFont"),
                    FormattedText = priceText
                };

                var typeNameLabel = new Label
                {
                    FontSize = 10,
                    TextColor = Color.Black,
                    FontFamily = (string)FindResource("BoldFont"),
                    IsVisible = true
                };
                typeNameLabel.SetBinding(Label.TextProperty, "TypeNameTitle");

                var subTypeNameLabel = new Label
                {
                    FontSize = 10,
                    TextColor = Color.Black,
                    FontFamily = (string)FindResource("BoldFont"),
                    IsVisible = true
                };
                subTypeNameLabel.SetBinding(Label.TextProperty, "SubTypeNameTitle");

                var addToCartButton = new Button
                {
                    Margin = new Thickness(0, 0),
                    CornerRadius = 6,
                    HeightRequest = 25,
                    WidthRequest = 100,
                    TextColor = Color.White,
                    BackgroundColor = Color.Gold,
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button)),
                    Text = "Add to Cart",
                    FontAttributes = FontAttributes.Bold,
                    Padding = new Thickness(0, 0, 0, 0)
                };
                // The query always returns AddToCart as '1', so visibility depends on how
                // Visibleconverter maps that value.
                addToCartButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("AddToCart", converter: (IValueConverter)FindResource("Visibleconverter")));
                addToCartButton.Clicked += btSearchList_Clicked;

                var buttonLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(0, 15, 0, 0)
                };
                buttonLayout.Children.Add(addToCartButton);

                var detailLayout = new StackLayout
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    WidthRequest = 120
                };
                detailLayout.Children.Add(txtMSID);
                detailLayout.Children.Add(stockCodeLabel);
                detailLayout.Children.Add(nameLabel);
                detailLayout.Children.Add(priceLabel);
                detailLayout.Children.Add(typeNameLabel);
                detailLayout.Children.Add(subTypeNameLabel);
                detailLayout.Children.Add(buttonLayout);

                var itemLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = 280
                };
                // The tap gesture sits on itemLayout, so the handler's sender is this StackLayout
                // and its children are imageFrame and detailLayout.
                itemLayout.GestureRecognizers.Add(tapGesture);
                itemLayout.Children.Add(imageFrame);
                itemLayout.Children.Add(detailLayout);

                return new Frame
                {
                    BorderColor = Color.LightGray,
                    HasShadow = true,
                    Content = itemLayout
                };
            });
        }

        private void GetItemList()
        {

            // Empty KeepStock becomes 1000 and empty Price or Discount become 0 before casting.
            // Only items of type "Toys" are read, at most 10 rows.
            var _itemByType = StaticClass.db_app
                             .Query<Models.ItemList>("select Code as StockCode, Image as Src_Image, Name, CodeTitle as TypeNameTitle,  Type as STypeName, Description, Status, case  When length(KeepStock) = '0' Then '1000' else cast(KeepStock as INT) END as KeepStock, SubcodeTitle as SubTypeNameTitle, SubCode as MSID, Collection, case  When length(Price) = '0' Then '0' else cast(Price as DECIMAL(9, 2)) END as Price, Material, Size, Color, Geography, case  When length(Discount) = '0' Then '0' else cast(Discount as DECIMAL(7, 2)) END as Discount, Brand, '1' as AddToCart from Itemlist where Type = ?  LIMIT 10", "Toys");

            _itemListView.ItemsSource = _itemByType;

        }

        public void Goto_shoppingCart(object s, EventArgs e)
        {

            try
            {
                // Navigates to the cart only when some row has Status "incart"; otherwise shows
                // the empty-cart alert.
                if ((StaticClass.db_app.Table<Models.ShoppingCart>().Count() > 0) && (StaticClass.db_app.Table<Models.ShoppingCart>().Where(c => c.Status == "incart").Count() > 0))
                {

                    Navigation.PushAsync(new ShoppingCartPage(), true);

                }
                else _ResGotoShoppingCart();
            }
            catch
            {
                DisplayAlert("Please login", "Please go to 'My Account' page for sign in or sign up", "OK");

            }

        }
        async void _ResGotoShoppingCart()
        {
            await DisplayAlert("Cart is Empty", "Please select some Items", "OK");

        }

        public void Goto_ItemDescription(object s, EventArgs e)
        {
            var senderbox = (StackLayout)s;
            // Child 1 is detailLayout, a StackLayout rather than a Label, so this cast depends on
            // the tree built in CreateItemTemplate.
            string _MSID = senderbox.Children[1].IsVisible ? ((Label)senderbox.Children[1]).Text : "";

            Navigation.PushAsync(new ItemDescription(_MSID), true);
        }

        public void btSearchList_Clicked(object s, EventArgs e)
        {

            var senderBox = (Button)s;

            // Casts the button's binding context to StockList, while the list source is built from
            // Models.ItemList rows; the item is always added with quantity "1".
            SetAutoProcess(((StockList)senderBox.BindingContext).StockCode, "1");

        }
        /// <summary>
        /// Order of steps: send the item to the server, mark every "incart" row "completed", post
        /// checkout rows, then put this item back in the cart as the only "incart" row.
        /// </summary>
        public void SetAutoProcess(string _code, string _qty)
        {


            // Pairs every cart row for this code with every ItemList row (no join condition), so
            // it returns each item once for each matching cart row.
            var getNotAddToOrder = (from shoppingCart in StaticClass.db_app.Table<Models.ShoppingCart>()
                                    from itm in StaticClass.db_app.Table<Models.ItemList>()
                                    where shoppingCart.StockCode == _code
                                    select itm).OrderBy(c => c.Name).ToList();
            // The result is discarded, so the request is not awaited and its failures are not seen
            // here.
            _ = PostRequest._AddtoCart(_code, int.Parse(_qty), userID);

            // Marks all "incart" rows as completed, so the row removed in the delete below has
            // already left that status.
            StaticClass.db_app.ExecuteScalar<Models.ShoppingCart>("Update Shoppingcart Set Status = 'completed' Where Status = 'incart'");

            if (getNotAddToOrder.Count() > 0)
            {

                foreach (Models.ItemList list in getNotAddToOrder)
                {
                    string _CodeList = list.StockCode;
                    string _QtyList = list.KeepStock;
                    // KeepStock is used as the quantity; an empty value was turned into 1000 by
                    // the query, for example.
                    _ = PostRequest.InsertCheckOut(_CodeList, NameCal.TodayDateTimeGMT(), NameCal.TodayDateTime(), int.Parse(_QtyList), "Active", "Main", userID);

                }
            }



            // Stops the same code from being stored twice with Status "incart" before the insert.
            StaticClass.db_app.ExecuteScalar<Models.ShoppingCart>("Delete from ShoppingCart Where (StockCode = ? AND Status='incart')", _code);

            StaticClass.db_app.Insert(new Models.ShoppingCart()
            {

                StockCode = _code,
                Qty = _qty,
                Status = "incart",

            });



            // Reloads the list and refreshes the cart icon so the view matches the new cart state.
            GetItemList();
            ShopPageLoaded();
            DisplayAlert("Added to Cart", "", "OK");

        }
    }

}
