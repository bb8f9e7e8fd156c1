using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FashionApp.Classes;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FashionApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShopPage : ContentPage
    {
        User user = null;
        string Name = null;
        private ObservableCollection<PopularProduct> List = null;
        
        

        #region -- Item Detail page --

        public void Goto_ItemDetail(Object sender, System.EventArgs e)
        {

            // The sender's parent must be a StackLayout whose second child is a Label holding the
            // item id as text.
            Image listview = sender as Image;
            StackLayout stacklayout = (StackLayout)listview.Parent;
            Label label = (Label)stacklayout.Children[1];

            #region -- Loading Page --
            // The overlay is a near-opaque black frame that covers the page while the detail page
            // opens.
            Loading = new Xamarin.Forms.Frame()
            {
                BackgroundColor = Color.FromHex("#000000"),
                HasShadow = false,
                Opacity = 0.80
            };
            Xamarin.Forms.StackLayout stackLayout = new Xamarin.Forms.StackLayout()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                Children =
                {
                    new ActivityIndicator()
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Start,
                        Color = Color.White,
                        IsRunning = true,
                        IsVisible = true
                    },
                    new Label()
                    {
                        Margin = new Thickness(10,0,0,0),
                        VerticalOptions = LayoutOptions.Center,
                        Text = "Loading...",
                        FontSize = 15,
                        TextColor = Color.White
                    }
                }
            };
            Loading.Content = stackLayout;
            #endregion
            // The overlay is added before navigation so it shows at once, and the same instance
            // goes to ItemDetail.
            ShopPageStackLayout.Children.Add(Loading);

            // Convert.ToInt32 gives 0 for null text and throws FormatException for text that is
            // not a whole number.
            int SCateID = Convert.ToInt32(label.Text);

            // The push is not awaited, so this handler returns before the detail page appears.
            Navigation.PushModalAsync(new ItemDetail(SCateID, Loading));

        }

        #endregion

        #region -- SuperCategory --

        private void SuperCategoryResponseDS(string ResponseData)
        {
            string ResponseDS = ResponseData;
            // An empty or "null" response deserializes to null, and the next line then throws.
            var DeserializeResponse = JsonConvert.DeserializeObject<SuperCategoryRootObject>(ResponseDS);
            lvCategory.ItemsSource = DeserializeResponse.ListData;
        }

        #endregion

        #region -- Popular_Product --

        #region -- Popular_Product Response --

        private void Response_ListData(string ResponseData)
        {
            string ResponseDS = ResponseData;
            var DeserializeResponse = JsonConvert.DeserializeObject<PopularProductDSObject>(ResponseDS);
            lvPopularProduct.ItemsSource = DeserializeResponse.ListData;
            // Keeps the same collection instance that the popular product list is bound to.
            List = DeserializeResponse.ListData;
        }

        #endregion

        #endregion

        #region -- NewArrival_Product --

        #region -- NewArrival_Product Response --

        private void Response_ListDataNew(string ResponseData)
        {
            string ResponseDS = ResponseData;
            var DeserializeResponse = JsonConvert.DeserializeObject<NewArrivalObject>(ResponseDS);
            lvNewArrivalProduct.ItemsSource = DeserializeResponse.ListData;
        }

        #endregion

        #endregion

        public ShopPage()
        {
            InitializeComponent();

            // Local categories are shown first so the list has content until the service reply
            // replaces ItemsSource.
            SuperCategoryDS sds = new SuperCategoryDS();
            var DS = sds.LoadSuperCategoryDS();
            lvCategory.ItemsSource = DS;

            // Each adapter is handed the handler it reports its raw JSON reply to.
            SuperCategoryAdapter adapter = new SuperCategoryAdapter(SuperCategoryResponseDS);
            adapter.SuperCategory();
            

            PopularProductAdapter adapter1 = new PopularProductAdapter(Response_ListData);
            adapter1.PopularProduct();

            NewArrivalProductAdapter adapter2 = new NewArrivalProductAdapter(Response_ListDataNew);
            adapter2.NewArrivalProduct();
        }

        #region -- Item Template --

        private DataTemplate CreateItemTemplate()
        {
            return new DataTemplate(() =>
            {
                Image image = new Image()
                {
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                image.SetBinding(Image.SourceProperty, "Src_Image");

                // The 200 width matches the card's WidthRequest, so the picture spans the whole
                // card.
                Frame imageFrame = new Frame()
                {
                    Padding = new Thickness(0),
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    CornerRadius = 10,
                    HeightRequest = 160,
                    WidthRequest = 200,
                    Content = image
                };

                // This hidden label carries the id a tap reads back, and it sits at index 0 of
                // textLayout, with the name at index 1.
                Label txtSCateID = new Label()
                {
                    StyleId = "txtSCateID",
                    IsVisible = false
                };
                txtSCateID.SetBinding(Label.TextProperty, "SCateID");

                Label nameLabel = new Label()
                {
                    TextColor = Color.Black,
                    FontSize = 15
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");

                StackLayout textLayout = new StackLayout()
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    Children =
                    {
                        txtSCateID,
                        nameLabel
                    }
                };

                StackLayout itemLayout = new StackLayout()
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = 200,
                    Children =
                    {
                        imageFrame,
                        textLayout
                    }
                };

                TapGestureRecognizer tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += Goto_ItemDetail;
                // The gesture is on the inner layout, so a tap on the picture or the name raises
                // it.
                itemLayout.GestureRecognizers.Add(tapGesture);

                return new Frame()
                {
                    BorderColor = Color.LightGray,
                    HasShadow = true,
                    Content = itemLayout
                };
            });
        }

        #endregion
    }    
}
