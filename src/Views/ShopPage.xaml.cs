/*
 * Builds a shop home page that fills a banner carousel and several category rows from a remote
 * API, and swaps them for a search result list while the search box has text. The constructor and
 * OnAppearing both start every loader without awaiting it. Each loader fetches JSON through
 * API_Call, deserializes it, wraps each item's base64 Image in an ImageSource and hands the list
 * to its view. While the page is shown, a timer advances the carousel every five seconds, using
 * the Banners list that GetBanners sets. Typing runs GetSearchList, whose results carry a cart
 * flag read from the local ISQLite store, and a result row's button writes that item into the
 * store.
 */
using FashionApp.Classes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FashionApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShopPage : ContentPage
    {
        /// <summary>
        /// Created in OnAppearing and disposed in OnDisappearing, so a fresh timer runs each time
        /// the page is shown.
        /// </summary>
        private System.Timers.Timer timer;
        /// <summary>
        /// Shared by every loader, and each one assigns a new API_Call here before its request.
        /// Since the loaders run side by side, the field holds whichever instance was created last.
        /// </summary>
        private API_Call apiCall;

        /// <summary>
        /// Set by GetBanners once its list is built. Timer_Elapsed reads its count to know where
        /// the carousel wraps, and treats null as not yet loaded.
        /// </summary>
        public List<Banner> Banners { get; set; }

        public List<Category> Category_1List { get; set; }
        public List<Category> Category_2List { get; set; }
        public List<Category> Category_3List { get; set; }
        public List<Category> Category_4List { get; set; }
        public List<Category> Category_5List { get; set; }
        public List<Category> Category_6List { get; set; }
        public List<Category> Category_7List { get; set; }
        public List<Category> Category_8List { get; set; }
        public List<Category> Category_9List { get; set; }
        public List<Category> SearchList_List { get; set; }

        /// <summary>
        /// Each loader replaces its list here before its request, then fills it and binds it to its
        /// row. A later load therefore swaps in a new list rather than adding to the old one.
        /// </summary>
        List<Category> ConstructedList1;
        List<Category> ConstructedList2;
        List<Category> ConstructedList3;
        List<Category> ConstructedList4;
        List<Category> ConstructedList5;
        List<Category> ConstructedList6;
        List<Category> ConstructedList7;
        List<Category> ConstructedList8;
        List<Category> ConstructedList9;
        List<ItemList> ConstructedList_SearchList;

        public ShopPage()
        {

            // InitializeComponent must run first, because the loaders and the visibility line
            // below use named views that only exist after it.
            InitializeComponent();
            // These calls are async void and are not awaited. Each starts its request and returns
            // at its first await, so the constructor finishes before any data arrives and the
            // loaders complete in any order.
            GetCategory_1();
            GetCategory_2();
            GetCategory_3();
            GetCategory_4();
            GetCategory_5();
            GetCategory_6();
            GetCategory_7();
            GetCategory_8();
            GetCategory_9();
            GetBanners();
            // Search results start hidden; Search1_TextChanged shows them once text is entered.
            ColView1.IsVisible = false;
            // Binding to the page itself lets XAML bindings read its public properties, such as
            // Banners. The loaders finish later and set their views directly, through
            // cvBanners.ItemsSource and BindableLayout.SetItemsSource.
            BindingContext = this;
        }
        /// <summary>
        /// Fetches the banners for id=1, builds Banner copies that hold an image source, and gives
        /// the list to both Banners and the carousel. A failed fetch or parse leaves both
        /// unchanged, because the catch is empty.
        /// </summary>
        private async void GetBanners()
        {
            try
            {
                List<Banner> BannerList = new List<Banner>();
                List<Banner> ConstructedList = new List<Banner>();
                apiCall = new API_Call();
                string resultInString = await apiCall.GetSingleRecord("HomePage", "GetBanner", "id=1");
                // The answer is read as a JSON array. A JSON null gives a null list, and the
                // foreach then throws into the empty catch.
                List<Banner> myDeserializedObjList = (List<Banner>)Newtonsoft.Json.JsonConvert.DeserializeObject(resultInString, typeof(List<Banner>));

                ImageSource ImageItem = null;
                foreach (Banner cat in myDeserializedObjList)
                {
                    // FromStream stores the lambda and runs it only when the image is loaded, so
                    // the base64 text is decoded then, not here, and a bad value fails outside
                    // this try. Each iteration's cat is a new variable, so every lambda reads its
                    // own item's Image.
                    ImageItem = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(cat.Image)));
                    ConstructedList.Add(new Banner
                    {
                        Heading = cat.Heading,
                        Message = cat.Message,
                        Caption = cat.Caption,
                        // Here we bound our property value
                        Src_Image = ImageItem
                    });
                }
                // Banners is assigned before the carousel's source. From then on the timer's wrap
                // index follows the real count: for example, 3 banners wrap after position 2.
                Banners = ConstructedList;
                cvBanners.ItemsSource = ConstructedList;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Loads the row for BCateID 3. It fetches the items, copies each into a new Category with
        /// an image source built from its base64 Image, then sets the heading from the first item
        /// and binds the copies to Category1_List.
        /// </summary>
        private async void GetCategory_1()
        {
            try
            {
                List<Category> CategoryList = new List<Category>();
                ConstructedList1 = new List<Category>();
                apiCall = new API_Call();
                // The query is built by string concatenation, giving BCateID=3.
                string resultInString = await apiCall.GetSingleRecord("HomePage", "GetCategoryItems", "BCateID=" + 3 + "");
                CategoryList = (List<Category>)Newtonsoft.Json.JsonConvert.DeserializeObject(resultInString, typeof(List<Category>));

                ImageSource ImageItem = null;
                foreach (Category cat in CategoryList)
                {
                    // As in GetBanners, the base64 decoding happens only when the layout loads the
                    // image.
                    ImageItem = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(cat.Image)));
                    ConstructedList1.Add(new Category
                    {
                        BCateID = cat.BCateID,
                        SCateID = cat.SCateID,
                        Heading = cat.Heading,
                        // Here we bound our property value
                        Src_Image = ImageItem,
                        Name = cat.Name,
                        Image = cat.Image
                    });
                }
                // The heading comes from the first item. An empty array makes this index throw, so
                // the heading is left as it was and the row gets no items, since the catch
                // swallows the exception.
                Category1_Heading.Text = CategoryList[0].Heading;
                // BindableLayout creates one child per item from the layout's template. Passing a
                // new list replaces all children rather than appending to them.
                BindableLayout.SetItemsSource(Category1_List, ConstructedList1);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Same steps as GetCategory_1, for BCateID 7, filling Category2_Heading and
        /// Category2_List.
        /// </summary>
        private async void GetCategory_2()
        {
            try
            {
                List<Category> CategoryList = new List<Category>();
                ConstructedList2 = new List<Category>();
                apiCall = new API_Call();
                string resultInString = await apiCall.GetSingleRecord("HomePage", "GetCategoryItems", "BCateID=" + 7 + "");
                CategoryList = (List<Category>)Newtonsoft.Json.JsonConvert.DeserializeObject(resultInString, typeof(List<Category>));

                ImageSource ImageItem = null;
                foreach (Category cat in CategoryList)
                {
                    ImageItem = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(cat.Image)));
                    ConstructedList2.Add(new Category
                    {
                        BCateID = cat.BCateID,
                        SCateID = cat.SCateID,
                        Heading = cat.Heading,
                        // Here we bound our property value
                        Src_Image = ImageItem,
                        Name = cat.Name,
                        Image = cat.Image
                    });
                }
                Category2_Heading.Text = CategoryList[0].Heading;
                BindableLayout.SetItemsSource(Category2_List, ConstructedList2);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same steps as GetCategory_1, for BCateID 20013, filling Category3_Heading and
        /// Category3_List.
        /// </summary>
        private async void GetCategory_3()
        {
            try
            {
                List<Category> CategoryList = new List<Category>();
                ConstructedList3 = new List<Category>();
                apiCall = new API_Call();
                string resultInString = await apiCall.GetSingleRecord("HomePage", "GetCategoryItems", "BCateID=" + 20013 + "");
                CategoryList = (List<Category>)Newtonsoft.Json.JsonConvert.DeserializeObject(resultInString, typeof(List<Category>));

                ImageSource ImageItem = null;
                foreach (Category cat in CategoryList)
                {
                    ImageItem = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(cat.Image)));
                    ConstructedList3.Add(new Category
                    {
                        BCateID = cat.BCateID,
                        SCateID = cat.SCateID,
                        Heading = cat.Heading,
                        // Here we bound our property value
                        Src_Image = ImageItem,
                        Name = cat.Name,
                        Image = cat.Image
                    });
                }
                Category3_Heading.Text = CategoryList[0].Heading;
                BindableLayout.SetItemsSource(Category3_List, ConstructedList3);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Same steps as GetCategory_1, for BCateID 20011, filling Category4_Heading and
        /// Category4_List.
        /// </summary>
        private async void GetCategory_4()
        {
            try
            {
                List<Category> CategoryList = new List<Category>();
                ConstructedList4 = new List<Category>();
                apiCall = new API_Call();
                string resultInString = await apiCall.GetSingleRecord("HomePage", "GetCategoryItems", "BCateID=" + 20011 + "");
                CategoryList = (List<Category>)Newtonsoft.Json.JsonConvert.DeserializeObject(resultInString, typeof(List<Category>));

                ImageSource ImageItem = null;
                foreach (Category cat in CategoryList)
                {
                    ImageItem = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(cat.Image)));
                    ConstructedList4.Add(new Category
                    {
                        BCateID = cat.BCateID,
                        SCateID = cat.SCateID,
                        Heading = cat.Heading,
                        // Here we bound our property value
                        Src_Image = ImageItem,
                        Name = cat.Name,
                        Image = cat.Image
                    });
                }
                Category4_Heading.Text = CategoryList[0].Heading;
                BindableLayout.SetItemsSource(Category4_List, ConstructedList4);
            }
            catch (Exception)
            {
            }
        }
        private async void GetCategory_5()
        {
        }

        /// <summary>
        /// Same steps as GetCategory_1, for BCateID 20014, filling Category6_Heading and
        /// Category6_List.
        /// </summary>
        private async void GetCategory_6()
        {
            try
            {
                List<Category> CategoryList = new List<Category>();
                ConstructedList6 = new List<Category>();
                apiCall = new API_Call();
                string resultInString = await apiCall.GetSingleRecord("HomePage", "GetCategoryItems", "BCateID=" + 20014 + "");
                CategoryList = (List<Category>)Newtonsoft.Json.JsonConvert.DeserializeObject(resultInString, typeof(List<Category>));

                ImageSource ImageItem = null;
                foreach (Category cat in CategoryList)
                {
                    ImageItem = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(cat.Image)));
                    ConstructedList6.Add(new Category
                    {
                        BCateID = cat.BCateID,
                        SCateID = cat.SCateID,
                        Heading = cat.Heading,
                        // Here we bound our property value
                        Src_Image = ImageItem,
                        Name = cat.Name,
                        Image = cat.Image
                    });
                }
                // As in the other loaders, an empty answer throws at this index before the row is
                // bound.
                Category6_Heading.Text = CategoryList[0].Heading;
                BindableLayout.SetItemsSource(Category6_List, ConstructedList6);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Same steps as GetCategory_1, for BCateID 20015, filling Category7_Heading and
        /// Category7_List.
        /// </summary>
        private async void GetCategory_7()
        {
            try
            {
                List<Category> CategoryList = new List<Category>();
                ConstructedList7 = new List<Category>();
                apiCall = new API_Call();
                string resultInString = await apiCall.GetSingleRecord("HomePage", "GetCategoryItems", "BCateID=" + 20015 + "");
                CategoryList = (List<Category>)Newtonsoft.Json.JsonConvert.DeserializeObject(resultInString, typeof(List<Category>));

                ImageSource ImageItem = null;
                foreach (Category cat in CategoryList)
                {
                    ImageItem = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(cat.Image)));
                    ConstructedList7.Add(new Category
                    {
                        BCateID = cat.BCateID,
                        SCateID = cat.SCateID,
                        Heading = cat.Heading,
                        // Here we bound our property value
                        Src_Image = ImageItem,
                        Name = cat.Name,
                        Image = cat.Image
                    });
                }
                Category7_Heading.Text = CategoryList[0].Heading;
                BindableLayout.SetItemsSource(Category7_List, ConstructedList7);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Same steps as GetCategory_1, for BCateID 20016, filling Category8_Heading and
        /// Category8_List.
        /// </summary>
        private async void GetCategory_8()
        {
            try
            {
                List<Category> CategoryList = new List<Category>();
                ConstructedList8 = new List<Category>();
                apiCall = new API_Call();
                string resultInString = await apiCall.GetSingleRecord("HomePage", "GetCategoryItems", "BCateID=" + 20016 + "");
                CategoryList = (List<Category>)Newtonsoft.Json.JsonConvert.DeserializeObject(resultInString, typeof(List<Category>));

                ImageSource ImageItem = null;
                foreach (Category cat in CategoryList)
                {
                    ImageItem = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(cat.Image)));
                    ConstructedList8.Add(new Category
                    {
                        BCateID = cat.BCateID,
                        SCateID = cat.SCateID,
                        Heading = cat.Heading,
                        // Here we bound our property value
                        Src_Image = ImageItem,
                        Name = cat.Name,
                        Image = cat.Image
                    });
                }
                Category8_Heading.Text = CategoryList[0].Heading;
                BindableLayout.SetItemsSource(Category8_List, ConstructedList8);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Same steps as GetCategory_1, for BCateID 20017, filling Category9_Heading and
        /// Category9_List.
        /// </summary>
        private async void GetCategory_9()
        {
            try
            {
                List<Category> CategoryList = new List<Category>();
                ConstructedList9 = new List<Category>();
                apiCall = new API_Call();
                string resultInString = await apiCall.GetSingleRecord("HomePage", "GetCategoryItems", "BCateID=" + 20017 + "");
                CategoryList = (List<Category>)Newtonsoft.Json.JsonConvert.DeserializeObject(resultInString, typeof(List<Category>));

                ImageSource ImageItem = null;
                foreach (Category cat in CategoryList)
                {
                    ImageItem = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(cat.Image)));
                    ConstructedList9.Add(new Category
                    {
                        BCateID = cat.BCateID,
                        SCateID = cat.SCateID,
                        Heading = cat.Heading,
                        // Here we bound our property value
                        Src_Image = ImageItem,
                        Name = cat.Name,
                        Image = cat.Image
                    });
                }
                Category9_Heading.Text = CategoryList[0].Heading;
                BindableLayout.SetItemsSource(Category9_List, ConstructedList9);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Counts the searches started; GetSearchList compares its own number to this one after its
        /// await. The text-changed handler and the await's continuation both run on the UI thread,
        /// so the increment and the check need no lock.
        /// </summary>
        int searchNumber;
        /// <summary>
        /// Fetches items matching the search text and marks each one with whether it is already in
        /// the local cart. Like the category loaders, any failure is swallowed by the empty catch.
        /// </summary>
        private async void GetSearchList(string Searched_Input)
        {
            // The number is taken before the await so the later check can tell whether another
            // search started in between. For example, typing 'a' then 'ab' gives 1 and 2, and the
            // answer for 1 is dropped.
            int search = ++searchNumber;
            try
            {
                List<ItemList> myDeserializedObjList = new List<ItemList>();
                ConstructedList_SearchList = new List<ItemList>();
                apiCall = new API_Call();
                // EscapeDataString percent-encodes the text so that spaces, & or = cannot break
                // the query. The text arrives already lowercased from Search1_TextChanged.
                string resultInString = await apiCall.GetSingleRecord("HomePage", "GetSearchItems", "Searched_Input=" + Uri.EscapeDataString(Searched_Input) + "");
                // An answer overtaken by a later keystroke's search is dropped.
                if (search != searchNumber)
                    return;
                myDeserializedObjList = (List<ItemList>)Newtonsoft.Json.JsonConvert.DeserializeObject(resultInString, typeof(List<ItemList>));

                ImageSource ImageItem = null;
                foreach (ItemList cat in myDeserializedObjList)
                {
                    // The flag ends up true only when GetCartInfo returns null for this item's
                    // MSID, meaning the local cart has no row for it.
                    bool isShowButton = true;
                    // The service is resolved on each pass; DependencyService returns the
                    // implementation registered for the platform.
                    ISQLite isqliteObj = DependencyService.Get<ISQLite>();
                    var row = isqliteObj.GetCartInfo(cat.MSID);
                    if (row != null)
                        isShowButton = false;
                    else
                        isShowButton = true;
                    // The image is decoded lazily, as in the other loaders.
                    ImageItem = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(cat.Image)));
                    // Each item is copied with the cart flag added. The two Title fields join name
                    // and value with ' : ', so a TypeName of Size with a TypeNameValue of M gives
                    // 'Size : M'.
                    ConstructedList_SearchList.Add(new ItemList
                    {
                        SID = cat.SID,
                        DSID = cat.DSID,
                        MSID = cat.MSID,
                        BCateID = cat.BCateID,
                        SCateID = cat.SCateID,
                        StockCode = cat.StockCode,
                        Src_Image = ImageItem,
                        Name = cat.Name,
                        Price = cat.Price,
                        AddToCart = isShowButton,
                        Image = cat.Image,
                        TypeName = cat.TypeName,
                        TypeNameValue = cat.TypeNameValue,
                        SubTypeName = cat.SubTypeName,
                        SubTypeNameValue = cat.SubTypeNameValue,
                        TypeNameTitle = cat.TypeName + " : " + cat.TypeNameValue,
                        SubTypeNameTitle = cat.SubTypeName + " : " + cat.SubTypeNameValue
                    });
                }
                // Replaces the whole source with the results of the latest keystroke.
                ColView1.ItemsSource = ConstructedList_SearchList;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Starts a five-second repeating carousel timer and reloads every section each time the
        /// page is shown. On first display this runs after the constructor's loads, so each loader
        /// runs twice and whichever answer finishes last fills the view.
        /// </summary>
        protected override void OnAppearing()
        {
            // Enabled = true starts the timer as soon as it is built; five seconds is 5000 ms.
            timer = new System.Timers.Timer(TimeSpan.FromSeconds(5).TotalMilliseconds)
            {
                AutoReset = true,
                Enabled = true
            };
            // The handler is attached after the start, which is in time because the first tick is
            // five seconds away.
            timer.Elapsed += Timer_Elapsed;
            base.OnAppearing();
            GetCategory_1();
            GetCategory_2();
            GetCategory_3();
            GetCategory_4();
            GetCategory_5();
            GetCategory_6();
            GetCategory_7();
            GetCategory_8();
            GetCategory_9();
            GetBanners();
            // Hides the search results again; the banner and category containers are not changed
            // here.
            ColView1.IsVisible = false;

        }
        protected override void OnDisappearing()
        {
            // Disposing stops further ticks. The null check covers a disappearance with no timer
            // created.
            timer?.Dispose();
            base.OnDisappearing();
        }

        /// <summary>
        /// System.Timers ticks arrive on a thread-pool thread, so the carousel is moved inside
        /// BeginInvokeOnMainThread, which runs it on the UI thread.
        /// </summary>
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // This is the index of the last banner. Until the banners load, 4 is used, so the
                // carousel moves 0,1,2,3,4 and then wraps back to 0.
                var total_Length = Banners == null ? 4 : Banners.Count - 1;
                // At the last index the carousel wraps to 0; otherwise it steps forward one. With
                // 5 banners, positions run 0 to 4 and then back to 0.
                if (cvBanners.Position == total_Length)
                {
                    cvBanners.Position = 0;
                }
                else
                {
                    cvBanners.Position += 1;
                }
            });
        }
        /// <summary>
        /// Empty text clears the results and shows the banner, category and favourites views again.
        /// Any other text starts a search and shows only the result list.
        /// </summary>
        private void Search1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Lowercasing on this side makes 'Shirt' and 'shirt' send the same query to the API.
            var Entered_Text = Search1.Text.ToLower();
            if (Entered_Text == "")
            {
                // Clearing ItemsSource drops the old results, so the list is empty when it is
                // shown again.
                ColView1.ItemsSource = null;
                ColView1.IsVisible = false;

                cvBanners.IsVisible = true;
                cn_Category_1List.IsVisible = true;
                cn_Category_2List.IsVisible = true;
                cn_Category_3List.IsVisible = true;
                cn_Category_4List.IsVisible = true;
                cn_Category_6List.IsVisible = true;
                cn_Category_7List.IsVisible = true;
                cn_Category_8List.IsVisible = true;
                cn_Category_9List.IsVisible = true;
                img_Fav.IsVisible = true;

            }
            else
            {
                // The search starts before the sections are hidden. Being async void, it returns
                // at its first await, and its results arrive later.
                GetSearchList(Entered_Text);
                cvBanners.IsVisible = false;
                cn_Category_1List.IsVisible = false;
                cn_Category_2List.IsVisible = false;
                cn_Category_3List.IsVisible = false;
                cn_Category_4List.IsVisible = false;
                cn_Category_6List.IsVisible = false;
                cn_Category_7List.IsVisible = false;
                cn_Category_8List.IsVisible = false;
                cn_Category_9List.IsVisible = false;
                img_Fav.IsVisible = false;
                ColView1.IsVisible = true;

                // The result list is placed in grid row 1, spanning rows 1 and 2.
                Grid.SetRow(ColView1, 1);
                Grid.SetRowSpan(ColView1, 2);
            }
        }
        /// <summary>
        /// A tapped StackLayout in a category row carries a Category as its BindingContext. Its
        /// SCateID is stored in Global_Variable before ItemListPage is pushed, and a sender of
        /// another type makes the cast throw into the rethrowing catch.
        /// </summary>
        private async void Goto_ItemDetail(object sender, System.EventArgs e)
        {
            try
            {
                Global_Variable.SCateID_ItemListPage = ((Category)(((StackLayout)sender).BindingContext)).SCateID;
                await Navigation.PushAsync(new ItemListPage());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Same pattern for a search result: the ItemList's MSID is stored in Global_Variable
        /// before ItemDescription is pushed.
        /// </summary>
        private async void Goto_ItemDescription(object sender, System.EventArgs e)
        {
            try
            {
                Global_Variable.MSID_ItemDescription = ((ItemList)(((StackLayout)sender).BindingContext)).MSID;
                await Navigation.PushAsync(new ItemDescription());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
        }

        private async void SearchItem_Image_Tapped(object sender, EventArgs e)
        {
            // Pushes CollectionsPage onto this page's navigation stack.
            await Navigation.PushAsync(new CollectionsPage());
        }
        private void btSearchList_Clicked(object sender, EventArgs e)
        {
            // The button's BindingContext is the search row's ItemList. The button is hidden
            // before the write, so this row cannot add the item again until the list is rebuilt.
            var _ItemInfo = (ItemList)((Button)sender).BindingContext;
            ((Button)sender).IsVisible = false;
            // The flag is updated on the row's own item as well as on the button, so the item's
            // state matches the cart.
            _ItemInfo.AddToCart = false;
            // cartInfo is the same object as _ItemInfo, not a copy.
            var cartInfo = _ItemInfo;

            #region UpdateDataInfo_InCartTable

            UpdateDataInfoForCart(cartInfo);
            #endregion
        }
        #region UpdateDataInfoForCart
        /// <summary>
        /// Maps the search item onto a new CartTable row with Quantity 1, then passes it to the
        /// ISQLite service's UpdateOrInsertCartInfo.
        /// </summary>
        private void UpdateDataInfoForCart(ItemList _ItemInfo)
        {
            CartTable _AddItem = new CartTable();
            _AddItem.MSID = _ItemInfo.MSID;
            _AddItem.DSID = _ItemInfo.DSID;
            _AddItem.SID = _ItemInfo.SID;
            _AddItem.BCateID = _ItemInfo.BCateID;
            _AddItem.SCateID = _ItemInfo.SCateID;
            _AddItem.StockCode = _ItemInfo.StockCode;
            _AddItem.Name = _ItemInfo.Name;
            // Convert.ToDecimal turns Price into the cart's decimal. A value it cannot convert
            // throws, and nothing on this call path catches it.
            _AddItem.Price = Convert.ToDecimal(_ItemInfo.Price);
            _AddItem.Image = _ItemInfo.Image;
            // The row always carries quantity 1 from here, whatever the item held.
            _AddItem.Quantity = 1;
            _AddItem.TypeName = _ItemInfo.TypeName;
            _AddItem.TypeNameValue = _ItemInfo.TypeNameValue;
            _AddItem.SubTypeName = _ItemInfo.SubTypeName;
            _AddItem.SubTypeNameValue = _ItemInfo.SubTypeNameValue;

            // Resolved the same way as in GetSearchList, so the write goes to the same store that
            // GetCartInfo reads for the AddToCart flag.
            ISQLite isqliteObj = DependencyService.Get<ISQLite>();
            isqliteObj.UpdateOrInsertCartInfo(_AddItem);
        }
        #endregion UpdateDataInfoForCart
    }
}
