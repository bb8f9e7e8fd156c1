/*
 * Code-behind for a product list page with two views: a category's items, loaded once when the
 * page is built, and search results, which replace that view while the search box has text. Both
 * loaders fetch JSON through API_Call, turn each record into a display ItemList, and mark whether
 * the local SQLite cart already holds it. The item's MSID is looked up for that mark. Add-to-cart
 * buttons write a one-quantity CartTable row, and tapping an item passes its MSID through
 * Global_Variable before opening ItemDescription.
 */
using FashionApp.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace FashionApp.Views
{
    public partial class ItemListPage : ContentPage
    {
        /// <summary>
        /// Replaced with a new instance on each request by both loaders.
        /// </summary>
        private API_Call apiCall;
        /// <summary>
        /// Backs ColView1 and is rebuilt on every search.
        /// </summary>
        private List<ItemList> ConstructedList_SearchList = null;
        /// <summary>
        /// Counts search requests; each GetSearchList call takes the next value so it can later
        /// tell whether a newer keystroke overtook it.
        /// </summary>
        int searchNumber;
        /// <summary>
        /// Backs CateItemList.
        /// </summary>
        private List<ItemList> ConstructedList_CateItem = null;
        public List<Category> SearchList_List { get; set; }


        /// <summary>
        /// GetCateItemList is not awaited, so the constructor returns and BindingContext is set
        /// before the category items arrive. Global_Variable.SCateID_ItemListPage must therefore be
        /// set before the page is created.
        /// </summary>
        public ItemListPage()
        {
            InitializeComponent();
            GetCateItemList();
            BindingContext = this;
        }




        /// <summary>
        /// Called on every keystroke and not awaited, so several requests can be in flight at once.
        /// Only the latest keystroke's answer sets ColView1; a failed one is swallowed.
        /// </summary>
        async void GetSearchList(string Searched_Input)
        {
            // Typing "a" then "ab" gives these calls 1 and 2; when the reply for "a" arrives,
            // searchNumber is 2, so it returns and leaves ColView1 untouched.
            int search = ++searchNumber;
            try
            {
                List<ItemList> Cate_ATempListItem = new List<ItemList>();
                ConstructedList_SearchList = new List<ItemList>();

                apiCall = new API_Call();
                // The input is escaped so spaces and symbols survive in the query string.
                string getResponse = await apiCall.GetSingleRecord("HomePage", "GetSearchItems", $"Searched_Input={Uri.EscapeDataString(Searched_Input)}");
                if (search != searchNumber)
                    return;
                Cate_ATempListItem = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ItemList>>(getResponse);
                ImageSource _ImageSource = null;
                foreach (var cat in Cate_ATempListItem)
                {
                    // AddToCart ends up true only when the local cart has no row for this item's
                    // MSID.
                    CartTable _Cart_Info_By_SID = DependencyService.Get<ISQLite>().GetCartInfo(cat.MSID);
                    bool AddToCart;
                    if (_Cart_Info_By_SID == null)
                    { AddToCart = true; }
                    else { AddToCart = false; }


                    // The lambda captures this iteration's item, so each image decodes its own
                    // Base64 data, and only when the stream is requested.
                    _ImageSource = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(cat.Image)));

                    ConstructedList_SearchList.Add(new ItemList()
                    {
                        SID = cat.SID,
                        DSID = cat.DSID,
                        MSID = cat.MSID,
                        BCateID = cat.BCateID,
                        SCateID = cat.SCateID,
                        StockCode = cat.StockCode,
                        Src_Image = _ImageSource,
                        Name = cat.Name,
                        Price = cat.Price,
                        AddToCart = AddToCart,
                        Image = cat.Image,
                        TypeName = cat.TypeName,
                        TypeNameValue = cat.TypeNameValue,
                        SubTypeName = cat.SubTypeName,
                        SubTypeNameValue = cat.SubTypeNameValue,
                        TypeNameTitle = cat.TypeName + " : " + cat.TypeNameValue,
                        SubTypeNameTitle = cat.SubTypeName + " : " + cat.SubTypeNameValue
                    });
                }

                ColView1.ItemsSource = ConstructedList_SearchList;
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Same record-to-ItemList conversion as GetSearchList, but for the small category chosen
        /// in Global_Variable, with no stale-reply check since it runs once per page.
        /// </summary>
        async void GetCateItemList()
        {
            try
            {
                List<ItemList> Cate_Aitem = new List<ItemList>();
                ConstructedList_CateItem = new List<ItemList>();

                apiCall = new API_Call();
                string getResponse = await apiCall.GetSingleRecord("HomePage", "GetSmallCategoryItems", $"SCateID={Global_Variable.SCateID_ItemListPage.ToString()}");
                Cate_Aitem = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ItemList>>(getResponse);
                ImageSource _ImageSource = null;
                foreach (var cat in Cate_Aitem)
                {
                    CartTable _Cart_Info_By_SID = DependencyService.Get<ISQLite>().GetCartInfo(cat.MSID);
                    bool AddToCart;
                    if (_Cart_Info_By_SID == null)
                    { AddToCart = true; }
                    else { AddToCart = false; }

                    _ImageSource = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(cat.Image)));

                    ConstructedList_CateItem.Add(new ItemList()
                    {
                        SID = cat.SID,
                        DSID = cat.DSID,
                        MSID = cat.MSID,
                        BCateID = cat.BCateID,
                        SCateID = cat.SCateID,
                        StockCode = cat.StockCode,
                        Src_Image = _ImageSource,
                        Name = cat.Name,
                        Price = cat.Price,
                        AddToCart = AddToCart,
                        Image = cat.Image,
                        TypeName = cat.TypeName,
                        TypeNameValue = cat.TypeNameValue,
                        SubTypeName = cat.SubTypeName,
                        SubTypeNameValue = cat.SubTypeNameValue,
                        TypeNameTitle = cat.TypeName+" : "+cat.TypeNameValue,
                        SubTypeNameTitle = cat.SubTypeName + " : " + cat.SubTypeNameValue
                    }) ;
                }

                // Assigned only after every record is converted; a failure anywhere leaves
                // CateItemList without this source.
                CateItemList.ItemsSource = ConstructedList_CateItem;
            }
            catch (Exception)
            {
            }
        }


        private void Search1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The text is lowercased before being sent, so "Shirt" and "shirt" make the same
            // request.
            string SearchInput = Search1.Text.ToLower();
            // Clearing the box drops the results and brings back the category list and lbURL.
            if (SearchInput == "")
            {
               ColView1.ItemsSource = null;
               ColView1.IsVisible = false;
                CateItemList.IsVisible = true;
                lbURL.IsVisible = true;

            }
            else
            {
                // Not awaited: the views switch right away and ColView1 fills in when the reply
                // lands.
                GetSearchList(SearchInput);
                CateItemList.IsVisible = false;
                ColView1.IsVisible = true;
                lbURL.IsVisible = false;

                // Places the results in grid row 1 spanning three rows.
                ColView1.SetValue(Grid.RowProperty, 1);
                ColView1.SetValue(Grid.RowSpanProperty, 3);

            }
        }


        async void Goto_ItemDetail(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The tapped sender must be a StackLayout whose binding context is an ItemList, or
                // the cast throws.
                var bindingCtx = (ItemList)((StackLayout)sender).BindingContext;
                long _MSID = bindingCtx.MSID;
                var StockCode = bindingCtx.StockCode;
                // ItemDescription reads the item from this global, so it is set before the page is
                // pushed.
                Global_Variable.MSID_ItemDescription = _MSID;
                await Navigation.PushAsync(new ItemDescription());
            }
            catch (Exception ex)
            { throw ex; }

        }


        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {

        }


        async void SearchItem_Image_Tapped(System.Object sender, System.EventArgs e)
        {
            // Opens CollectionsPage on top of this one.
            await Navigation.PushAsync(new CollectionsPage());
        }


        void btSearchList_Clicked(object sender, System.EventArgs e)
        {

            // The button's binding context is expected to be the row's ItemList.
            var lvItem = ((Button)sender).BindingContext as ItemList;
            Button bt = (Button)sender;
            // The button hides itself at once so the same item is not added twice from this row.
            bt.IsVisible = false;

            // The tapped row's own item is the one updated and saved.
            lvItem.AddToCart = false;
            var TObj = lvItem;

            UpdateDataInfoForCart(TObj);
        }

        

        /// <summary>
        /// Same steps as btSearchList_Clicked, for buttons in the category list.
        /// </summary>
        void btAddToCart_From_List(object sender, System.EventArgs e)
        {
            var lvItem = ((Button)sender).BindingContext as ItemList;
            Button bt = (Button)sender;
            bt.IsVisible = false;

            // Keeps the shown item in step with the cart; a later reload would derive this flag
            // from the cart again.
            lvItem.AddToCart = false;
            var TObj = lvItem;

            UpdateDataInfoForCart(TObj);
        }


        /// <summary>
        /// Builds a fresh CartTable row from the item's fields and always starts it at quantity 1.
        /// </summary>
        private void UpdateDataInfoForCart(ItemList _ItemInfo)
        {
            CartTable _AItem = new CartTable();
            _AItem.MSID = _ItemInfo.MSID;
            _AItem.DSID = _ItemInfo.DSID;
            _AItem.SID = _ItemInfo.SID;
            _AItem.BCateID = _ItemInfo.BCateID;
            _AItem.SCateID = _ItemInfo.SCateID;
            _AItem.StockCode = _ItemInfo.StockCode;
            _AItem.Name = _ItemInfo.Name;
            // Price is converted to decimal for the cart row.
            _AItem.Price = Convert.ToDecimal(_ItemInfo.Price);
            _AItem.Image = _ItemInfo.Image;
            _AItem.Quantity = 1;
            _AItem.TypeName = _ItemInfo.TypeName;
            _AItem.TypeNameValue = _ItemInfo.TypeNameValue;
            _AItem.SubTypeName = _ItemInfo.SubTypeName;
            _AItem.SubTypeNameValue = _ItemInfo.SubTypeNameValue;

            // Persisted through the ISQLite service's UpdateOrInsertCartInfo, keyed as that
            // service decides.
            DependencyService.Get<ISQLite>().UpdateOrInsertCartInfo(_AItem);
        }

        async void GoBack(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Returns to the page below this one on the navigation stack.
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            { throw ex; }

        }

    }

}
