/*
 * Builds the item page's control tree and binds its lists by binding path.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using CarouselView.FormsPlugin.Abstractions;
using FashionApp.Classes;
namespace FashionApp.Views
{
    public partial class ItemDescription : ContentPage
    {
        /// <summary>
        /// Registers named elements last, keeping any StyleId already set.
        /// </summary>
        private void InitializeComponent()
        {
            var visibleConverter = new Visibleconverter();
            var lightGreenColor = Color.FromRgb(47, 169, 153);
            var borderColor = Color.FromRgb(248, 248, 248);

            var pageResources = new ResourceDictionary();
            pageResources.Add("LightGreenColor", lightGreenColor);
            pageResources.Add("BorderColor", borderColor);

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#666666") });
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) });
            pageResources.Add("LableStyle", labelStyle);

            var frameStyle = new Style(typeof(Frame));
            frameStyle.Setters.Add(new Setter { Property = Frame.HasShadowProperty, Value = false });
            frameStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(0) });
            frameStyle.Setters.Add(new Setter { Property = Frame.CornerRadiusProperty, Value = 25f });
            frameStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(10, 0, 10, 2) });
            frameStyle.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = Color.LightGray });
            frameStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = borderColor });
            pageResources.Add("FrameStyle", frameStyle);

            var entryStyle = new Style(typeof(SearchBar));
            entryStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d });
            entryStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(30, 0, 0, 0) });
            entryStyle.Setters.Add(new Setter { Property = SearchBar.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(SearchBar)) });
            entryStyle.Setters.Add(new Setter { Property = SearchBar.PlaceholderProperty, Value = "Search Obredor.com" });
            entryStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 150d });
            pageResources.Add("EntryStyle", entryStyle);

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            Resources.Add("Visibleconverter", visibleConverter);
            Resources.Add(pageResources);

            var contentView = new ContentView
            {
                ControlTemplate = (ControlTemplate)Application.Current.Resources["GeneralTemplate"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            GridControl = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            GridControl.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridControl.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridControl.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header: back arrow and search box
            var headerStack = new StackLayout { WidthRequest = 300 };
            Grid.SetRow(headerStack, 0);
            var headerGrid = new Grid { HorizontalOptions = LayoutOptions.CenterAndExpand };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });

            MainImage = new Image
            {
                Margin = new Thickness(20, 0, 0, 0),
                Source = ImageSource.FromFile("arrow_left.png"),
                BackgroundColor = Color.Transparent,
                WidthRequest = 5,
                HeightRequest = 5
            };
            Grid.SetColumn(MainImage, 0);
            var backTap = new TapGestureRecognizer();
            backTap.Tapped += GoBack;
            MainImage.GestureRecognizers.Add(backTap);
            headerGrid.Children.Add(MainImage);

            var searchFrame = new Frame
            {
                Style = frameStyle,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(searchFrame, 1);
            var searchStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start
            };
            var logoButton = new ImageButton
            {
                Source = ImageSource.FromFile("Evvozo_Logo_PNG_Icon_32_31.png"),
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(10, 0, 0, 0),
                HeightRequest = 32,
                WidthRequest = 32,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            searchStack.Children.Add(logoButton);
            Search1 = new CustomEntry
            {
                Keyboard = Keyboard.Text,
                Style = entryStyle
            };
            Search1.TextChanged += Search1_TextChanged;
            searchStack.Children.Add(Search1);
            var searchButton = new ImageButton
            {
                Source = ImageSource.FromFile("search_bar.png"),
                Margin = new Thickness(0, 0, 5, 0),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.End
            };
            searchStack.Children.Add(searchButton);
            searchFrame.Content = searchStack;
            headerGrid.Children.Add(searchFrame);
            headerStack.Children.Add(headerGrid);
            GridControl.Children.Add(headerStack);

            // Item details
            cnSrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(cnSrollView, 1);
            var detailsStack = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(detailsStack, 2);
            var detailsGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            for (int i = 0; i < 5; i++)
                detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            cvItemDescription = new CarouselViewControl
            {
                ShowIndicators = true,
                IndicatorsShape = IndicatorsShape.Square,
                IndicatorsTintColor = Color.LightGray,
                CurrentPageIndicatorTintColor = Color.Red,
                Orientation = CarouselViewOrientation.Horizontal,
                InterPageSpacing = 0,
                HeightRequest = 270,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                AnimateTransition = true
            };
            Grid.SetRow(cvItemDescription, 0);
            cvItemDescription.SetBinding(CarouselViewControl.ItemsSourceProperty, new Binding("_MainList"));
            var carouselItemLoader = new CarouselItemTemplateLoader { root = this };
            var carouselItemTemplate = new DataTemplate(carouselItemLoader.LoadDataTemplate);
            carouselItemLoader.parentValues = new object[] { carouselItemTemplate, cvItemDescription, detailsGrid, detailsStack, cnSrollView, GridControl, contentView, this };
            cvItemDescription.ItemTemplate = carouselItemTemplate;
            detailsGrid.Children.Add(cvItemDescription);

            Sub_Stock_Images = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, -25)
            };
            Grid.SetRow(Sub_Stock_Images, 1);
            var subImagesGrid = new Grid
            {
                RowSpacing = 30,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            subImagesGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            subImagesGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var subListScroll = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never
            };
            Grid.SetRow(subListScroll, 0);
            lsSubList = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                VerticalOptions = LayoutOptions.Start
            };
            lsSubList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("_SubList"));
            var subListLoader = new SubListItemTemplateLoader { root = this };
            var subListTemplate = new DataTemplate(subListLoader.LoadDataTemplate);
            subListLoader.parentValues = new object[] { subListTemplate, lsSubList, subListScroll, subImagesGrid, Sub_Stock_Images, detailsGrid, detailsStack, cnSrollView, GridControl, contentView, this };
            BindableLayout.SetItemTemplate(lsSubList, subListTemplate);
            subListScroll.Content = lsSubList;
            subImagesGrid.Children.Add(subListScroll);
            Sub_Stock_Images.Content = subImagesGrid;
            detailsGrid.Children.Add(Sub_Stock_Images);

            var infoStack = new StackLayout { Margin = new Thickness(0) };
            Grid.SetRow(infoStack, 2);
            var topLine = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                HeightRequest = 2,
                Margin = new Thickness(0)
            };
            infoStack.Children.Add(topLine);
            var infoGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20, 10, 20, 10)
            };
            infoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            infoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var nameStack = new StackLayout();
            Grid.SetRow(nameStack, 0);
            Grid.SetColumn(nameStack, 0);
            lbName = new Label
            {
                TextColor = Color.Black,
                FontSize = 15
            };
            nameStack.Children.Add(lbName);
            infoGrid.Children.Add(nameStack);

            var stockCodeStack = new StackLayout();
            Grid.SetRow(stockCodeStack, 0);
            Grid.SetColumn(stockCodeStack, 1);
            Color stockCodeColor;
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                case Device.iOS:
                    stockCodeColor = Color.Navy;
                    break;
                case Device.UWP:
                    stockCodeColor = Color.Purple;
                    break;
                default:
                    stockCodeColor = Color.Default;
                    break;
            }
            lbStockCode = new Label
            {
                TextColor = stockCodeColor,
                FontSize = 10
            };
            stockCodeStack.Children.Add(lbStockCode);
            infoGrid.Children.Add(stockCodeStack);

            var priceStack = new StackLayout();
            Grid.SetRow(priceStack, 1);
            Grid.SetColumn(priceStack, 0);
            lbPrice = new Label
            {
                TextColor = Color.Green,
                FontSize = 12,
                FontAttributes = FontAttributes.Bold
            };
            priceStack.Children.Add(lbPrice);
            infoGrid.Children.Add(priceStack);
            infoStack.Children.Add(infoGrid);

            var bottomLine = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                HeightRequest = 2,
                Margin = new Thickness(0)
            };
            infoStack.Children.Add(bottomLine);
            detailsGrid.Children.Add(infoStack);

            Sub_Stock_Options = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, -25)
            };
            Grid.SetRow(Sub_Stock_Options, 3);
            var optionsGrid = new Grid
            {
                RowSpacing = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            optionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            optionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            optionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var sizeLabel = new Label
            {
                FontSize = 12,
                Margin = new Thickness(20, 0, 0, 0)
            };
            Grid.SetRow(sizeLabel, 0);
            lbSize = new Span
            {
                Text = "",
                TextColor = Color.Black
            };
            lbSizeValue = new Span
            {
                Text = "",
                TextColor = Color.Navy
            };
            var sizeText = new FormattedString();
            sizeText.Spans.Add(lbSize);
            sizeText.Spans.Add(lbSizeValue);
            sizeLabel.FormattedText = sizeText;
            optionsGrid.Children.Add(sizeLabel);

            var microListScroll = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never
            };
            Grid.SetRow(microListScroll, 1);
            lsMicroList = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(5)
            };
            lsMicroList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("_MicroList"));
            var microListLoader = new MicroListItemTemplateLoader { root = this };
            var microListTemplate = new DataTemplate(microListLoader.LoadDataTemplate);
            microListLoader.parentValues = new object[] { microListTemplate, lsMicroList, microListScroll, optionsGrid, Sub_Stock_Options, detailsGrid, detailsStack, cnSrollView, GridControl, contentView, this };
            BindableLayout.SetItemTemplate(lsMicroList, microListTemplate);
            microListScroll.Content = lsMicroList;
            optionsGrid.Children.Add(microListScroll);

            var cartStack = new StackLayout { Margin = new Thickness(30, 0, 30, 25) };
            Grid.SetRow(cartStack, 2);
            btAddToCart = new Button
            {
                IsEnabled = false,
                Margin = new Thickness(0, 0),
                BorderRadius = 20,
                HeightRequest = 35,
                WidthRequest = 100,
                TextColor = Color.White,
                BackgroundColor = Color.Gold,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button)),
                Text = "Add to Cart",
                FontAttributes = FontAttributes.Bold,
                Padding = new Thickness(0, 0, 0, 0)
            };
            btAddToCart.Clicked += btAddToCardDescription;
            cartStack.Children.Add(btAddToCart);
            optionsGrid.Children.Add(cartStack);
            Sub_Stock_Options.Content = optionsGrid;
            detailsGrid.Children.Add(Sub_Stock_Options);

            var descriptionStack = new StackLayout { Margin = new Thickness(0) };
            Grid.SetRow(descriptionStack, 4);
            var descriptionLine = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                HeightRequest = 2,
                Margin = new Thickness(0)
            };
            descriptionStack.Children.Add(descriptionLine);
            var detailTitleStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(10, 0, 0, 0)
            };
            var detailTitle = new Label
            {
                Text = "Detail:",
                TextColor = Color.Black,
                FontSize = 16
            };
            detailTitleStack.Children.Add(detailTitle);
            descriptionStack.Children.Add(detailTitleStack);
            var descriptionTextStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 0, 10, 0)
            };
            lbDescription = new Label
            {
                TextColor = Color.Black,
                FontSize = 12
            };
            descriptionTextStack.Children.Add(lbDescription);
            descriptionStack.Children.Add(descriptionTextStack);
            detailsGrid.Children.Add(descriptionStack);

            detailsStack.Children.Add(detailsGrid);
            cnSrollView.Content = detailsStack;
            GridControl.Children.Add(cnSrollView);

            // Search results
            ColView1 = new CollectionView
            {
                ItemsLayout = (IItemsLayout)new ItemsLayoutTypeConverter().ConvertFromInvariantString("VerticalList")
            };
            Grid.SetRow(ColView1, 2);
            ColView1.SetBinding(ItemsView.ItemsSourceProperty, new Binding("SearchList_List"));
            var searchItemLoader = new SearchItemTemplateLoader { root = this };
            var searchItemTemplate = new DataTemplate(searchItemLoader.LoadDataTemplate);
            searchItemLoader.parentValues = new object[] { searchItemTemplate, ColView1, GridControl, contentView, this };
            ColView1.ItemTemplate = searchItemTemplate;
            GridControl.Children.Add(ColView1);

            contentView.Content = GridControl;
            Content = contentView;

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            void Register(string name, Element element)
            {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null)
                    element.StyleId = name;
            }
            Register("GridControl", GridControl);
            Register("MainImage", MainImage);
            Register("Search1", Search1);
            Register("cnSrollView", cnSrollView);
            Register("cvItemDescription", cvItemDescription);
            Register("Sub_Stock_Images", Sub_Stock_Images);
            Register("lsSubList", lsSubList);
            Register("lbName", lbName);
            Register("lbStockCode", lbStockCode);
            Register("lbPrice", lbPrice);
            Register("Sub_Stock_Options", Sub_Stock_Options);
            Register("lbSize", lbSize);
            Register("lbSizeValue", lbSizeValue);
            Register("lsMicroList", lsMicroList);
            Register("btAddToCart", btAddToCart);
            Register("lbDescription", lbDescription);
            Register("ColView1", ColView1);
        }
    }
}
