using System;

using FashionApp.Services;
using FashionApp.Models;
using FashionApp.Classes;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Net.Http;

namespace FashionApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShopPage : ContentPage
    {
        SpecialItemD callAPISpec;
        SubCategory callAPISub;
        ItemMain callAPIMain;
        RemarkAPI callAPIRemark;
        ItemImageAPI callAPIImage;
        Package callAPIPackage;
        public ObservableCollection<string> Items { get; set; }
        public ObservableCollection<SelectCategory> CateLV { get; set; }
        public ObservableCollection<SelectCategory> CateLV1 { get; set; }
        public ObservableCollection<SelectCategory> TrendLV { get; set; }

        /// <summary>
        /// Each CallAPI call below is async void and is not awaited, so the requests run at the
        /// same time and finish in no fixed order.
        /// </summary>
        public ShopPage()
        {
            InitializeComponent();
            SmainCateID = ClassStatic.getSmainCate();
            Console.WriteLine("SmainCateID:" + SmainCateID);
            // CallAPISpec and CallAPIsubItem both set PopularList.BindingContext, so the one that
            // completes last decides what that list shows.
            CallAPISpec(SmainCateID);
            CallAPItemMain(ClassStatic.getId(), ClassStatic.getCateID(), SmainCateID = ClassStatic.getSmainCate());
            Re_biew(ClassStatic.getCateID());

            PopupN.IsVisible = false;
            Console.WriteLine("Hello Page Shop");
            LblCateName.Text = ClassStatic.getCMName();

            CallAPIsubItem(ClassStatic.getId(), ClassStatic.getCateID());

            name.Text = ClassStatic.getFirstName();
            imgname.Source = ClassStatic.getImage();

            CallAPIimgs(ClassStatic.getCateID());
            CallAPIpackage(ClassStatic.getCateID());
            AddItemToCart(ClassStatic.getCateID());
            Console.WriteLine(ClassStatic.getCateID());
        }

        /// <summary>
        /// Errors are caught here because an exception leaving an async void method cannot reach
        /// the caller. On failure only a log line is written and PopularList keeps its earlier
        /// context.
        /// </summary>
        async void CallAPIsubItem(string id, string cateid)
        {
            try
            {
                Console.WriteLine("First User id:" + id);
                callAPISub = new SubCategory();
                CateLV1 = await callAPISub.GetSub(id, cateid);
                PopularList.BindingContext = CateLV1;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

        }

        async void  Re_biew(string cateid) {
            try
            {
                callAPIRemark = new RemarkAPI();
                TrendLV = await callAPIRemark.Getremark(cateid);
                AllItemCategory.BindingContext = TrendLV;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        async void AddItemToCart(string cateid) {
            try
            {
                var addnewItem = new CartAPI();
                await addnewItem.GetCart(ClassStatic.getId(), ClassStatic.getCateID());
            }
            catch (Exception ex) {
                Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Writes CateLV1 just as CallAPIsubItem does, so after both finish the property holds
        /// whichever result arrived last.
        /// </summary>
        async void CallAPItemMain(string id , string cateid , string maincate) {
           
            try
            {
                Console.WriteLine("First User id:" + id);
                callAPIMain = new ItemMain();
                CateLV1 = await callAPIMain.ItemMainCate(id, cateid,maincate);
                sms.BindingContext = CateLV1;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

        }

        /// <summary>
        /// A failure here shows an alert, while the sub-category and review loads only log theirs.
        /// </summary>
        async void CallAPISpec(string id)
        {
            try
            {
                callAPISpec = new SpecialItemD();
                CateLV = await callAPISpec.GetSpec(id);
                Items = ClassStatic.Category();
                PopularList.BindingContext = CateLV;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Exception", "Some thing wrong here !!!!!!", "Ok");
            }
        }

        /// <summary>
        /// The sender must be a Frame whose Content is a StackLayout with a Label at Children[1].
        /// Any other layout makes a cast or the index throw.
        /// </summary>
        private async void Goto_ItemDetail(object sender, EventArgs e)
        {
            Frame fr= (Frame)sender;
            StackLayout sl= (StackLayout)fr.Content;
            Label lbl= (Label)sl.Children[1];
            string ids = lbl.Text;
            Console.WriteLine("ID -: " + ids);
            Console.WriteLine("ID-Sub Cate -: " + ClassStatic.getSubCateID());
            Console.WriteLine("ID-Shop Cate -: " + ClassStatic.getCateID());
            await Navigation.PushAsync(new ItemDetail());
        }

        /// <summary>
        /// The carousel keeps its earlier items if the call throws, and an alert with an empty
        /// message is shown.
        /// </summary>
        async void CallAPIimgs(string catID)
        {
            try
            {
                callAPIImage = new ItemImageAPI();
                CarouselViewControl.ItemsSource = await callAPIImage.GetAPI(catID);


            }
            catch (Exception ex)
            {
                await DisplayAlert("Exception", "", "Ok");
            }


        }

        async void CallAPIpackage(string catID)
        {
            try
            {
                callAPIPackage = new Package();
                cart.BindingContext = await callAPIPackage.GetPackage(catID);

            }
            catch (Exception ex)
            {
                await DisplayAlert("Exception", "", "Ok");
            }
        }

        /// <summary>
        /// Binding paths Src_Image, SCateID and Name must match the item model's property names. A
        /// wrong name leaves the view empty without an error.
        /// </summary>
        DataTemplate CreateCategoryItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new Image
                {
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                image.SetBinding(Image.SourceProperty, "Src_Image");

                var imageFrame = new Frame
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

                // This label is hidden and only carries SCateID. It sits at index 0 of info, with
                // the name label at index 1.
                var txtSCateID = new Label { IsVisible = false, StyleId = "txtSCateID" };
                txtSCateID.SetBinding(Label.TextProperty, "SCateID");

                var lblName = new Label { TextColor = Color.Black, FontSize = 15 };
                lblName.SetBinding(Label.TextProperty, "Name");

                var info = new StackLayout
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    Children = { txtSCateID, lblName }
                };

                var tap = new TapGestureRecognizer();
                tap.Tapped += Goto_ItemDetail;

                var content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = 200,
                    Children = { imageFrame, info }
                };
                // The tap is attached to the inner StackLayout, so that layout is the sender
                // passed to Goto_ItemDetail.
                content.GestureRecognizers.Add(tap);

                return new Frame
                {
                    BorderColor = Color.LightGray,
                    HasShadow = true,
                    Content = content
                };
            });
        }

    }
}
