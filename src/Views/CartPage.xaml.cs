/*
 * Shows the shopping cart stored in the local SQLite database, keeps item and money totals in
 * Global_Variable, and lets the user change quantities, remove items, search the catalogue and
 * check out. GetCartList rebuilds the cart list from the database after every change, so the
 * screen is always drawn from the stored rows. Typing in the search box swaps the cart view for a
 * results list fetched from the HomePage API, where items not yet in the cart can be added with a
 * quantity of one. CheckOut_ButtonWork enables checkout only when the total is positive and no
 * larger than the balance shown in lbBalance, which OnAppearing fills before reloading the cart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using System.IO;
using Rg.Plugins.Popup.Extensions;
using FashionApp.SecurityPages;
using FashionApp.Classes;

namespace FashionApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartPage : ContentPage
    {
        public IList<ProductData> Ilist { get; set; }
        Global_Functions G_Functions = new Global_Functions();
        /// <summary>
        /// Created anew for each search request.
        /// </summary>
        API_Call apiCall;
        public CartPage()
        {
            InitializeComponent();
            ColView1.IsVisible = false;
            // The checkout state worked out by this first load is worked out again in OnAppearing,
            // after the balance label has been filled.
            GetCartList();
            BindingContext = this;
        }
        public List<ItemList> SearchList_List { get; set; }
        List<ItemList> ConstructedList_SearchList;
        /// <summary>
        /// Rebuilt from the database on each GetCartList; the quantity buttons find their row in it
        /// by MSID.
        /// </summary>
        public List<CartTable_DS> CartList_List { get; set; }
        /* Search */
        int searchNumber;
        async void GetSearchList(string Searched_Input)
        {
            // searchNumber counts calls, and this call keeps its own number so it can be compared
            // with the counter once the request returns.
            int search = ++searchNumber;
            try
            {
                List<ItemList> lstCars = new List<ItemList>();
                ConstructedList_SearchList = new List<ItemList>();
                apiCall = new API_Call();
                // The search text is escaped into the query; the caller has already lower-cased
                // it.
                string result = await apiCall.GetSingleRecord("HomePage", "GetSearchItems", "Searched_Input=" + Uri.EscapeDataString(Searched_Input));
                // An answer overtaken by a later keystroke's search is dropped.
                if (search != searchNumber)
                    return;
                lstCars = JsonConvert.DeserializeObject<List<ItemList>>(result);
                Xamarin.Forms.ImageSource _Source = null;
                foreach (var cat in lstCars)
                {
                    /* Check whether the item is already in the cart */
                    CartTable _infoResult = Xamarin.Forms.DependencyService.Get<ISQLite>().GetCartInfo(cat.MSID);
                    // A row found in the cart means the result's add button is hidden; a null row
                    // means the item is not in the cart yet, so AddToCart stays true.
                    bool _AddToCart = true;
                    if(_infoResult == null)
                    {
                        _AddToCart = true;
                    }
                    else
                    {
                        _AddToCart = false;
                    }

                    // The factory decodes the Base64 image each time the stream is asked for, and
                    // it captures this iteration's cat, so each result keeps its own picture.
                    _Source = ImageSource.FromStream(
                        () =>
                        {
                            var stream = new MemoryStream(Convert.FromBase64String(cat.Image));
                            return stream;

                        });
                    ConstructedList_SearchList.Add(new ItemList {
                        SID = cat.SID,
                        DSID = cat.DSID,
                        MSID = cat.MSID,
                        BCateID = cat.BCateID,
                        SCateID = cat.SCateID,
                        StockCode = cat.StockCode,
                        Src_Image = _Source,
                        Name = cat.Name,
                        Price = cat.Price,
                        AddToCart = _AddToCart,                    
                        Image = cat.Image,
                        TypeName = cat.TypeName,
                        TypeNameValue = cat.TypeNameValue,
                        SubTypeName = cat.SubTypeName,
                        SubTypeNameValue = cat.SubTypeNameValue,
                        TypeNameTitle = cat.TypeName + " : " + cat.TypeNameValue,
                        SubTypeNameTitle = cat.SubTypeName + " : " + cat.SubTypeNameValue
        });
                }
                // Results replace the list wholesale; an exception before this point, from the
                // request, the JSON or the database, is swallowed and the previous results stay on
                // screen.
                ColView1.ItemsSource = ConstructedList_SearchList;
            }
            catch (Exception)
            {
            }
        }
        protected override void OnAppearing()
        {
            // Runs every time the page is shown, so balance, cart and checkout state pick up
            // changes made on other pages.
            RefereshCartListAndData();
        }

        public void RefereshCartListAndData()
        {
            // GetAccountBalance is only called when the balance held globally is zero; otherwise
            // the stored value is shown as it is.
            if (Global_Variable.AccountBalance == 0)
            {
                Global_Functions G_Functions = new Global_Functions();
                G_Functions.GetAccountBalance();
            }
            lbBalance.Text = Global_Variable.AccountBalance.ToString();
            lbBalance.Text = Global_Variable.AccountBalance.ToString();
            GetCartList();
            CheckOut_ButtonWork();
        }

        private void GetCartList()
        {
            CartList_List = new List<CartTable_DS>();
            try
            {
                var _Cart_InfoResult = Xamarin.Forms.DependencyService.Get<ISQLite>().GetCartInfoList();
                // Totals are reset before the loop so repeated reloads do not add up; with an
                // empty cart they stay zero and OrderID is left unchanged.
                Global_Variable.TotalItems = 0;
                Global_Variable.TotalAmount = 0;
                Xamarin.Forms.ImageSource _Source = null;
                long _OrderID = 0;
                int i = 0;
                foreach (var cat in _Cart_InfoResult)
                {
                    i = i + 1;
                    // The order number is taken from the first cart row only.
                    if(i==1)
                    {
                        _OrderID = cat.OrderID;
                    }
                    _Source = ImageSource.FromStream(
                    () =>
                    {
                        var stream = new MemoryStream(Convert.FromBase64String(cat.Image));
                        return stream;

                    });                    
                    CartList_List.Add(new CartTable_DS
                    {
                        SID = cat.SID,
                        DSID = cat.DSID,
                        MSID = cat.MSID,
                        StockCode = cat.StockCode,
                        Src_Image = _Source,
                        Name = cat.Name,
                        Price = cat.Price,
                        Image = cat.Image,
                        Quantity = cat.Quantity,
                        TypeName = cat.TypeName,
                        TypeNameValue = cat.TypeNameValue,
                        SubTypeName = cat.SubTypeName,
                        SubTypeNameValue = cat.SubTypeNameValue,
                        TypeNameTitle = cat.TypeName + " : " + cat.TypeNameValue,
                        SubTypeNameTitle = cat.SubTypeName + " : " + cat.SubTypeNameValue
                    });
                    Global_Variable.TotalItems = Global_Variable.TotalItems + cat.Quantity;
                    // Example: rows priced 10 with quantity 2 and 5 with quantity 1 give
                    // TotalItems 3 and TotalAmount 25.
                    Global_Variable.TotalAmount = Global_Variable.TotalAmount + (cat.Price * cat.Quantity);
                    Global_Variable.OrderID = _OrderID;
                }
                CartView.ItemsSource = CartList_List;
                lbTotalQuantity.Text = Global_Variable.TotalItems.ToString();
                lbTotalAmount.Text = Global_Variable.TotalAmount.ToString();
                // Called inside the try here, so a failure while reading the balance label is
                // swallowed along with any database error.
                CheckOut_ButtonWork();
            }
            catch (Exception)
            {

            }
        }
        private void CheckOut_ButtonWork()
        {
            decimal _AccountBalance = 0;
            // The balance is read back from the label text rather than from Global_Variable, so
            // lbBalance must be set before this runs.
            _AccountBalance = Convert.ToDecimal(lbBalance.Text);
            // Example: with a balance of 100, a total of 80 enables checkout, while 120, or the 0
            // of an empty cart, disables it.
            if (Global_Variable.TotalAmount > _AccountBalance || Global_Variable.TotalAmount <= 0)
            {
                btCheckOut.IsEnabled = false;
                btCheckOut.BackgroundColor = Color.LightGray;
            }
            else
            {
                btCheckOut.IsEnabled = true;
                Color aColor = (Color)new ColorTypeConverter().ConvertFromInvariantString("#A4E63F");
                btCheckOut.BackgroundColor = aColor;
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

        }
        /* Search */
        private void Search1_TextChanged(object sender, TextChangedEventArgs e)
        {
            string _SearchedText = Search1.Text.ToLower();
            // Clearing the box hides the results, shows the cart again and reloads it, so items
            // added during the search appear with fresh totals.
            if (_SearchedText == "")
            {
                ColView1.ItemsSource = null;
                ColView1.IsVisible = false;
                CartView.IsVisible = true;
                GetCartList();
            }
            else
            {
                // GetSearchList is not awaited, so the results view is shown at once and filled
                // when the answer arrives.
                GetSearchList(_SearchedText);
                ColView1.IsVisible = true;
                CartView.IsVisible = false;
            }
        }
        private void btSearchList_Clicked(object sender, EventArgs e)
        {
            var _Item = (ItemList)((Button)sender).BindingContext;
            ((Button)sender).IsVisible = false;
            // The flag is cleared on the row's own item as well as hiding the button, so the row
            // keeps showing as already added if the view re-binds.
            _Item.AddToCart = false;
            ItemList _Data = _Item;
            UpdateDataInfoForCart(_Data);
        }
        private void btCancelOrder(object sender, EventArgs e)
        {
            // The remove, increment and decrement buttons are bound to the row's MSID, which is
            // cast straight to long.
            long _MSID = (long)((Button)sender).BindingContext;
            var Result = Xamarin.Forms.DependencyService.Get<ISQLite>().DeleteSingleCart(
            _MSID);
            // The list is reloaded only when the database reports that the delete succeeded.
            if (Result)
            {
                GetCartList();
            }
        }
        private void btIncrement(object sender, EventArgs e)
        {
            long _MSID = (long)((Button)sender).BindingContext;
            // The in-memory row is raised by one first, then its new quantity is written to the
            // database, then the whole list is rebuilt from the database with new totals.
            CartList_List.Where(x => x.MSID == _MSID).First().Quantity = CartList_List.Where(x => x.MSID == _MSID).First().Quantity+1;
            CartTable_DS cd = CartList_List.Where(x => x.MSID == _MSID).First();
            UpdateCartQuantity(cd);            
            GetCartList();
        }
        private void btDecrement(object sender, EventArgs e)
        {
            long _MSID = (long)((Button)sender).BindingContext;
            // Quantity stops at zero; at zero the row is still written back and stays in the cart.
            if( CartList_List.Where(x => x.MSID == _MSID).First().Quantity > 0)
            {
                CartList_List.Where(x => x.MSID == _MSID).First().Quantity = CartList_List.Where(x => x.MSID == _MSID).First().Quantity - 1;
            }            
            CartTable_DS cd = CartList_List.Where(x => x.MSID == _MSID).First();
            UpdateCartQuantity(cd);
            GetCartList();
        }
        private async void btCheckOut_ClickEvent(object sender, EventArgs e) 
        {
            // The page and a flag of 1 are placed in Global_Variable before the popup is pushed,
            // so both are set by the time the popup opens.
            Global_Variable._cartPageGlobal = this;
            Global_Variable.SecurityCodePageFlag = 1;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new SecurityCode_Popup(), true);

        }
        private void UpdateDataInfoForCart(ItemList _ItemInfo)
        {
            // Maps a search result into a new cart row with quantity 1, converting Price to
            // decimal, and hands it to UpdateOrInsertCartInfo.
            CartTable _CartInfo = new CartTable();
            _CartInfo.MSID = _ItemInfo.MSID;
            _CartInfo.DSID = _ItemInfo.DSID;
            _CartInfo.SID = _ItemInfo.SID;
            _CartInfo.BCateID = _ItemInfo.BCateID;
            _CartInfo.SCateID = _ItemInfo.SCateID;
            _CartInfo.StockCode = _ItemInfo.StockCode;
            _CartInfo.Name = _ItemInfo.Name;
            _CartInfo.Price = Convert.ToDecimal(_ItemInfo.Price);
            _CartInfo.Image = _ItemInfo.Image;
            _CartInfo.Quantity = 1;
            _CartInfo.TypeName = _ItemInfo.TypeName;
            _CartInfo.TypeNameValue = _ItemInfo.TypeNameValue;
            _CartInfo.SubTypeName = _ItemInfo.SubTypeName;
            _CartInfo.SubTypeNameValue = _ItemInfo.SubTypeNameValue;
            Xamarin.Forms.DependencyService.Get<ISQLite>().UpdateOrInsertCartInfo(_CartInfo);
        }
        private void UpdateCartQuantity(CartTable_DS _ItemInfo)
        {
            // Only MSID and Quantity are filled, since these are the two values UpdateCartQuantity
            // is given to change the stored row.
            CartTable _CartInfo = new CartTable();
            _CartInfo.MSID = _ItemInfo.MSID;
            _CartInfo.Quantity = _ItemInfo.Quantity;
            Xamarin.Forms.DependencyService.Get<ISQLite>().UpdateCartQuantity(_CartInfo);
        }

        private void GotoDetial(object sender, EventArgs e)
        {
            ((AppShell)Application.Current.MainPage).SwitchtoContentInTab(0, 0, 1);
        }

        async void Goto_ItemDescription(object sender, EventArgs e)
        {
            try
            {
                var _Item = (ItemList)((StackLayout)sender).BindingContext;
                // The chosen item's MSID is handed over through Global_Variable rather than passed
                // to the ItemDescription constructor.
                Global_Variable.MSID_ItemDescription = _Item.MSID;
                await Navigation.PushAsync(new ItemDescription());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
