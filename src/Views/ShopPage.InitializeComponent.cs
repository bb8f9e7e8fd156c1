/*
 * Builds ShopPage in code: a three-row grid inside a content view using the app's GeneralTemplate,
 * with the search header in row 0, the banner carousel and the search results both in row 1, and
 * scrolling category rows in row 2. Each category row is a heading over a horizontal list whose
 * item template picks the card. Three elements are registered by name.
 */
using CarouselView.FormsPlugin.Abstractions;
using FashionApp.Classes;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FashionApp.Views
{
    public partial class ShopPage : ContentPage
    {
        private Grid GridControl;
        private CustomEntry Search1;
        private Image img_Fav;
        private CarouselViewControl cvBanners;
        private CollectionView ColView1;
        /// <summary>
        /// Each holds a whole row, heading plus scroller; the numbering has no 5.
        /// </summary>
        private StackLayout cn_Category_1List, cn_Category_2List, cn_Category_3List, cn_Category_4List,
            cn_Category_6List, cn_Category_7List, cn_Category_8List, cn_Category_9List;
        private Label Category1_Heading, Category2_Heading, Category3_Heading, Category4_Heading,
            Category6_Heading, Category7_Heading, Category8_Heading, Category9_Heading;
        private StackLayout Category1_List, Category2_List, Category3_List, Category4_List,
            Category6_List, Category7_List, Category8_List, Category9_List;

        private sealed partial class BannerItemTemplateLoader
        {
            /// <summary>
            /// Set after construction to the template, carousel, grid, content view and page.
            /// </summary>
            internal object[] parentValues;
        }

        /// <summary>
        /// Builds the home page in code: search header, banner carousel, the category rows, each a
        /// heading over a horizontal list of cards, and the search results.
        /// </summary>
        private void InitializeComponent()
        {
            var borderColor = Color.FromRgb(248, 248, 248);
            var frameStyle = new Style(typeof(Frame));
            frameStyle.Setters.Add(new Setter { Property = Frame.HasShadowProperty, Value = false });
            frameStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(0) });
            frameStyle.Setters.Add(new Setter { Property = Frame.CornerRadiusProperty, Value = 25f });
            frameStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(10, 0, 10, 2) });
            frameStyle.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = Color.LightGray });
            frameStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = borderColor });
            var entryStyle = new Style(typeof(SearchBar));
            entryStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d });
            entryStyle.Setters.Add(new Setter { Property = SearchBar.PlaceholderProperty, Value = "Search Obredor.com" });
            entryStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 150d });

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            Resources.Add("Visibleconverter", new Visibleconverter());

            var contentView = new ContentView
            {
                ControlTemplate = (ControlTemplate)Application.Current.Resources["GeneralTemplate"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            GridControl = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.StartAndExpand };
            for (int i = 0; i < 3; i++)
                GridControl.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header: search box and favourites icon
            var searchStack = new StackLayout { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.Start };
            Search1 = new CustomEntry { Keyboard = Keyboard.Text, Style = entryStyle };
            Search1.TextChanged += Search1_TextChanged;
            searchStack.Children.Add(Search1);
            searchStack.Children.Add(new ImageButton { Source = "search_bar.png", BackgroundColor = Color.Transparent, HorizontalOptions = LayoutOptions.End });
            var headerStack = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };
            headerStack.Children.Add(new Frame { Style = frameStyle, Content = searchStack });
            img_Fav = new Image { Source = "favorite.png", WidthRequest = 30, HeightRequest = 30, VerticalOptions = LayoutOptions.Center };
            headerStack.Children.Add(img_Fav);
            Grid.SetRow(headerStack, 0);
            GridControl.Children.Add(headerStack);

            // Banners
            cvBanners = new CarouselViewControl
            {
                ShowIndicators = true,
                IndicatorsShape = IndicatorsShape.Circle,
                Orientation = CarouselViewOrientation.Horizontal,
                HeightRequest = 200,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                AnimateTransition = true
            };
            var bannerLoader = new BannerItemTemplateLoader();
            var bannerTemplate = new DataTemplate(bannerLoader.LoadDataTemplate);
            bannerLoader.parentValues = new object[] { bannerTemplate, cvBanners, GridControl, contentView, this };
            cvBanners.ItemTemplate = bannerTemplate;
            Grid.SetRow(cvBanners, 1);
            GridControl.Children.Add(cvBanners);

            // Category rows
            var rowsStack = new StackLayout { Spacing = 10 };
            var cardLoader = new CategoryCardTemplateLoader { root = this };
            var cardTemplate = new DataTemplate(cardLoader.LoadDataTemplate);
            cardLoader.parentValues = new object[] { cardTemplate, rowsStack, GridControl, contentView, this };
            var plainCardLoader = new PlainCategoryCardTemplateLoader { root = this };
            var plainCardTemplate = new DataTemplate(plainCardLoader.LoadDataTemplate);
            plainCardLoader.parentValues = new object[] { plainCardTemplate, rowsStack, GridControl, contentView, this };
            StackLayout CategoryRow(DataTemplate template, out Label heading, out StackLayout list)
            {
                heading = new Label { FontSize = 18, TextColor = Color.Black, Margin = new Thickness(10, 0, 0, 0) };
                list = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 5 };
                BindableLayout.SetItemTemplate(list, template);
                var row = new StackLayout();
                row.Children.Add(heading);
                row.Children.Add(new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = list });
                rowsStack.Children.Add(row);
                return row;
            }
            cn_Category_1List = CategoryRow(cardTemplate, out Category1_Heading, out Category1_List);
            cn_Category_2List = CategoryRow(plainCardTemplate, out Category2_Heading, out Category2_List);
            cn_Category_3List = CategoryRow(new DataTemplate(CreateSubCategoryItem), out Category3_Heading, out Category3_List);
            cn_Category_4List = CategoryRow(new DataTemplate(CreateSubCategoryItemAlternate), out Category4_Heading, out Category4_List);
            cn_Category_6List = CategoryRow(CreateCategoryCardTemplate(), out Category6_Heading, out Category6_List);
            cn_Category_7List = CategoryRow(CreateCategoryItemTemplate(), out Category7_Heading, out Category7_List);
            cn_Category_8List = CategoryRow(cardTemplate, out Category8_Heading, out Category8_List);
            cn_Category_9List = CategoryRow(plainCardTemplate, out Category9_Heading, out Category9_List);
            var rowsScroll = new ScrollView { Content = rowsStack };
            Grid.SetRow(rowsScroll, 2);
            GridControl.Children.Add(rowsScroll);

            // Search results
            ColView1 = new CollectionView { ItemsLayout = LinearItemsLayout.Vertical, ItemTemplate = CreateItemTemplate() };
            Grid.SetRow(ColView1, 1);
            GridControl.Children.Add(ColView1);

            contentView.Content = GridControl;
            Content = contentView;

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("Search1", Search1);
            nameScope.RegisterName("cvBanners", cvBanners);
            nameScope.RegisterName("ColView1", ColView1);
        }
    }
}
