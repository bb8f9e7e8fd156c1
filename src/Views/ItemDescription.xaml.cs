/*
 * Loads one item's details from a remote API and shows them on a page, with an image carousel, a
 * picture strip, a size or price list, an add-to-cart button, pinch and pan zoom, and a search box
 * that overlays a result list. GetRawData fetches three JSON data sets in order, keyed by
 * Global_Variable.MSID_ItemDescription. It stores them in the _DataSetNo_ properties and then
 * builds the bound lists: FillSubList, FillMicroList and then FillMainList. FillMicroList also
 * sets the price, the size label, _Selected_MSID and the cart button. FillMainList fills the
 * carousel for one DSID, and OnAppearing rebuilds it from _Selected_MSID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using FashionApp.Classes;

using Newtonsoft.Json;

using Rg.Plugins.Popup.Services;

namespace FashionApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemDescription : ContentPage
    {
        #region Internet_Variables
        /// <summary>
        /// Raw rows from the three API calls; each starts empty in the constructor and is replaced
        /// as a whole once its request and deserialization succeed.
        /// </summary>
        public List<DataSetNo_1> _DataSetNo_1 { get; set; }
        public List<DataSetNo_2> _DataSetNo_2 { get; set; }
        public List<DataSetNo_3> _DataSetNo_3 { get; set; }
        #endregion

        #region Private_Variables
        /// <summary>
        /// MSID of the row picked in the micro list; OnAppearing maps it back to a DSID to pick
        /// which carousel images to show. It stays 0 until FillMicroList has run.
        /// </summary>
        private long _Selected_MSID = 0;

        /// <summary>
        /// startScale is the content scale when a pinch begins; currentScale is the running product
        /// of pinch steps, kept between pinches and never below 1.
        /// </summary>
        private double startScale;
        private double currentScale;
        /// <summary>
        /// Translation saved at the end of a pinch, used as the base for the next pinch's origin
        /// math; separate from x and y, which the pan handler keeps.
        /// </summary>
        private double xOffset;
        private double yOffset;
        /// <summary>
        /// Translation saved at the end of a pan, so the next pan's TotalX and TotalY add to where
        /// the content was left.
        /// </summary>
        private double x;
        private double y;
        private System.Timers.Timer timer;
        /// <summary>
        /// Rebuilt on every search and bound to ColView1 once filled.
        /// </summary>
        private List<ItemList> ConstructedList_SearchList;
        /// <summary>
        /// Replaced with a fresh instance before each request instead of being reused.
        /// </summary>
        private API_Call apiCall;
        #endregion

        #region Related_Collections
        /// <summary>
        /// Lists bound to the views: _MainList feeds the carousel, _SubList the picture strip and
        /// _MicroList the size and price list.
        /// </summary>
        public List<MainList> _MainList { get; set; }
        public List<SubList> _SubList { get; set; }
        public List<MicroList> _MicroList { get; set; }

        /// <summary>
        /// Highest carousel position before Timer_Elapsed wraps back to 0; it is reset to 4 when a
        /// micro row is picked and recomputed from _MainList on each tick.
        /// </summary>
        private int Banner_Range;
        #endregion

        public ItemDescription()
        {
            InitializeComponent();
            // The lists are made empty before loading starts, because the loading runs
            // asynchronously and OnAppearing may query _DataSetNo_3 before any data arrives.
            _DataSetNo_1 = new List<DataSetNo_1>();
            _DataSetNo_2 = new List<DataSetNo_2>();
            _DataSetNo_3 = new List<DataSetNo_3>();
            // GetRawData is async void, so the constructor continues at its first await; the
            // labels and lists are filled later, on the UI thread that started it.
            GetRawData();
            // The search results list stays hidden until text is typed into Search1.
            ColView1.IsVisible = false;
            BindingContext = this;
        }

        #region Effects
        void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            // Started, Running and Completed are checked as separate ifs, but a single event has
            // only one status, so only one branch runs each time.
            if (e.Status == GestureStatus.Started)
            {
                // Store the current scale factor applied to the wrapped user interface element,
                // and zero the components for the center point of the translate transform.
                startScale = Content.Scale;
                // With the anchor at the top-left corner, scaling grows the content right and
                // down, and translation alone moves the zoom origin under the fingers.
                Content.AnchorX = 0;
                Content.AnchorY = 0;
            }
            if (e.Status == GestureStatus.Running)
            {
                // Calculate the scale factor to be applied.
                currentScale += (e.Scale - 1) * startScale;
                // Zoom-out stops at the natural size, so currentScale never goes below 1.
                currentScale = Math.Max(1, currentScale);

                // The ScaleOrigin is in relative coordinates to the wrapped user interface element,
                // so get the X pixel coordinate.
                double renderedX = Content.X + xOffset;
                // deltaX is the content's rendered left edge as a fraction of the page width, and
                // deltaWidth rescales page fractions into fractions of the scaled content. The
                // result, originX, is the pinch point relative to the content itself.
                double deltaX = renderedX / Width;
                double deltaWidth = Width / (Content.Width * startScale);
                double originX = (e.ScaleOrigin.X - deltaX) * deltaWidth;

                // The ScaleOrigin is in relative coordinates to the wrapped user interface element,
                // so get the Y pixel coordinate.
                double renderedY = Content.Y + yOffset;
                double deltaY = renderedY / Height;
                double deltaHeight = Height / (Content.Height * startScale);
                double originY = (e.ScaleOrigin.Y - deltaY) * deltaHeight;

                // Calculate the transformed element pixel coordinates.
                double targetX = xOffset - (originX * Content.Width) * (currentScale - startScale);
                double targetY = yOffset - (originY * Content.Height) * (currentScale - startScale);

                // Apply translation based on the change in origin.
                Content.TranslationX = targetX.Clamp(-Content.Width * (currentScale - 1), 0);
                Content.TranslationY = targetY.Clamp(-Content.Height * (currentScale - 1), 0);

                // Apply scale factor
                Content.Scale = currentScale;
            }
            if (e.Status == GestureStatus.Completed)
            {
                // Store the translation delta's of the wrapped user interface element.
                xOffset = Content.TranslationX;
                yOffset = Content.TranslationY;
            }
        }

        void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                case GestureStatus.Running:
                    // Limited to 0..-|scaled content − page|. For example, content 400 wide zoomed
                    // to scale 2 on a page 400 wide can move from 0 to -400. Unzoomed content of
                    // the page's size cannot move.
                    Content.TranslationX =
                    Math.Max(Math.Min(0, x + e.TotalX), -Math.Abs(Content.Width * Content.Scale - Application.Current.MainPage.Width));
                    Content.TranslationY =
                    Math.Max(Math.Min(0, y + e.TotalY), -Math.Abs(Content.Height * Content.Scale - Application.Current.MainPage.Height));
                    break;
                case GestureStatus.Completed:
                    // Saved so the next pan continues from the current position instead of
                    // snapping back to zero.
                    x = Content.TranslationX;
                    y = Content.TranslationY;
                    break;
            }
        }

        #endregion

        #region Main_Settings
        /// <summary>
        /// Runs three requests one after another, each waiting on the previous one. An empty reply
        /// to any request stops the load there, leaving later data sets empty and the bound lists
        /// unbuilt. An exception anywhere is swallowed by the empty catch, and lists already
        /// assigned stay in place.
        /// </summary>
        private async void GetRawData()
        {
            try 
            {
                #region DataSet_1
                List<DataSetNo_1> ConstructedList_Element_1 = new List<DataSetNo_1>();
                apiCall = new API_Call();

                string jasonstring = "";
                // The item is chosen by the static Global_Variable.MSID_ItemDescription, which the
                // caller must set before constructing the page, as Goto_ItemDescription does.
                jasonstring = await apiCall.GetSingleRecord("ItemDescription", "Get_DataSetNo_1", "MSID=" + Global_Variable.MSID_ItemDescription.ToString());
                if (jasonstring == "")
                { return; }
                var data = JsonConvert.DeserializeObject<List<DataSetNo_1>>(jasonstring);
                foreach (var item in data)
                {
                    ConstructedList_Element_1.Add(new DataSetNo_1 { SID = item.SID, StockCode = item.StockCode, Name = item.Name, Description = item.Description, TypeName = item.TypeName });
                    // The labels are set inside the loop but always from element 0, so they show
                    // the first record no matter how many rows come back.
                    lbName.Text = ConstructedList_Element_1[0].Name;
                    lbStockCode.Text = ConstructedList_Element_1[0].StockCode;
                    lbDescription.Text = ConstructedList_Element_1[0].Description.ToString();
                }
                // Assigned only after the loop finishes, so a failure during deserialization or
                // copying leaves the previous list in place.
                _DataSetNo_1 = ConstructedList_Element_1;
                
                #endregion

                #region DataSet_2

                List<DataSetNo_2> ConstructedList_Element_2 = new List<DataSetNo_2>();
                apiCall = new API_Call();

                jasonstring = "";
                jasonstring = await apiCall.GetSingleRecord("ItemDescription", "Get_DataSetNo_2", "MSID=" + Global_Variable.MSID_ItemDescription.ToString());
                if (jasonstring == "")
                { return; }
                var data2 = JsonConvert.DeserializeObject<List<DataSetNo_2>>(jasonstring);
                foreach (var item in data2)
                {
                    // Each record carries eight optional base64 pictures, each with a flag that
                    // says whether it is present; FillSubList and FillMainList decode only flagged
                    // ones.
                    ConstructedList_Element_2.Add(new DataSetNo_2 
                    { 
                        SN = item.SN, 
                        SID = item.SID,
                        DSID = item.DSID,
                        TypeNameValue = item.TypeNameValue, 
                        SubTypeName = item.SubTypeName, 
                        Pic1 = item.Pic1,
                        Pic1_Flag = item.Pic1_Flag,
                        Pic2 = item.Pic2,
                        Pic2_Flag = item.Pic2_Flag,
                        Pic3 = item.Pic3,
                        Pic3_Flag = item.Pic3_Flag,
                        Pic4 = item.Pic4,
                        Pic4_Flag = item.Pic4_Flag,
                        Pic5 = item.Pic5,
                        Pic5_Flag = item.Pic5_Flag,
                        Pic6 = item.Pic6,
                        Pic6_Flag = item.Pic6_Flag,
                        Pic7 = item.Pic7,
                        Pic7_Flag = item.Pic7_Flag,
                        Pic8 = item.Pic8,
                        Pic8_Flag = item.Pic8_Flag

                    });

                }
                _DataSetNo_2 = ConstructedList_Element_2;

                #endregion

                #region DataSet_3

                List<DataSetNo_3> ConstructedList_Element_3 = new List<DataSetNo_3>();
                apiCall = new API_Call();

                jasonstring = "";
                jasonstring = await apiCall.GetSingleRecord("ItemDescription", "Get_DataSetNo_3", "MSID=" + Global_Variable.MSID_ItemDescription.ToString());
                if (jasonstring == "")
                { return; }
                var data3 = JsonConvert.DeserializeObject<List<DataSetNo_3>>(jasonstring);
                foreach (var item in data3)
                {
                    ConstructedList_Element_3.Add(new DataSetNo_3
                    {
                        MSID = item.MSID,
                        SID = item.SID,
                        DSID = item.DSID,
                        SubTypeNameValue = item.SubTypeNameValue,
                        Price = item.Price
                    });
                }
                // Only after all three sets are stored are the lists built. FillSubList and
                // FillMicroList come before FillMainList, and FillMicroList needs _DataSetNo_2 to
                // pick its default DSID.
                _DataSetNo_3 = ConstructedList_Element_3;
                #endregion

                FillSubList();
                FillMicroList();
                FillMainList();
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Builds one strip entry per DataSetNo_2 record that has at least one flagged picture,
        /// using the lowest-numbered flagged picture. Records with no flag are skipped.
        /// </summary>
        private void FillSubList()
        {
            try
            {
                if (_DataSetNo_2.Count <= 0)
                { return; }
                List<SubList> ConstructedList = new List<SubList>();
                ImageSource src_Img = null;
                foreach (var _list in _DataSetNo_2)
                {
                    string sedColor = "";
                    // The colour depends on entries already added, so Navy marks the first record
                    // that produced an entry, which is not always the first record. Every later
                    // entry is LightGray.
                    if (ConstructedList.Count == 0)
                    { sedColor = "Navy"; }
                    else
                    { sedColor = "LightGray"; }
                    // The else-if chain stops at the first flagged picture. For example, Pic1_Flag
                    // false and Pic2_Flag true gives an entry showing Pic2 only, even if Pic3 is
                    // also flagged.
                    if (_list.Pic1_Flag == true)
                    {
                        // FromStream takes a factory, so the base64 text is decoded again each
                        // time the image needs a stream. Each loop pass has its own _list
                        // variable, so every lambda reads its own record.
                        src_Img = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(_list.Pic1)));
                        ConstructedList.Add(new SubList
                        {
                            SN = _list.SN,
                            DSID = _list.DSID,
                            SubTypeName = _list.SubTypeName,
                            TypeNameValue = _list.TypeNameValue,
                            Image = _list.Pic1,
                            Src_Image = src_Img,
                            _Color = sedColor
                        });
                    }
                    else if (_list.Pic2_Flag == true)
                    {
                        src_Img = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(_list.Pic2)));
                        ConstructedList.Add(new SubList
                        {
                            SN = _list.SN,
                            DSID = _list.DSID,
                            SubTypeName = _list.SubTypeName,
                            TypeNameValue = _list.TypeNameValue,
                            Image = _list.Pic2,
                            Src_Image = src_Img,
                            _Color = sedColor
                        });
                    }
                    else if (_list.Pic3_Flag == true)
                    {
                        src_Img = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(_list.Pic3)));
                        ConstructedList.Add(new SubList
                        {
                            SN = _list.SN,
                            DSID = _list.DSID,
                            SubTypeName = _list.SubTypeName,
                            TypeNameValue = _list.TypeNameValue,
                            Image = _list.Pic3,
                            Src_Image = src_Img,
                            _Color = sedColor
                        });
                    }
                    else if (_list.Pic4_Flag == true)
                    {
                        src_Img = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(_list.Pic4)));
                        ConstructedList.Add(new SubList
                        {
                            SN = _list.SN,
                            DSID = _list.DSID,
                            SubTypeName = _list.SubTypeName,
                            TypeNameValue = _list.TypeNameValue,
                            Image = _list.Pic4,
                            Src_Image = src_Img,
                            _Color = sedColor
                        });
                    }
                    else if (_list.Pic5_Flag == true)
                    {
                        src_Img = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(_list.Pic5)));
                        ConstructedList.Add(new SubList
                        {
                            SN = _list.SN,
                            DSID = _list.DSID,
                            SubTypeName = _list.SubTypeName,
                            TypeNameValue = _list.TypeNameValue,
                            Image = _list.Pic5,
                            Src_Image = src_Img,
                            _Color = sedColor
                        });
                    }
                    else if (_list.Pic6_Flag == true)
                    {
                        src_Img = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(_list.Pic6)));
                        ConstructedList.Add(new SubList
                        {
                            SN = _list.SN,
                            DSID = _list.DSID,
                            SubTypeName = _list.SubTypeName,
                            TypeNameValue = _list.TypeNameValue,
                            Image = _list.Pic6,
                            Src_Image = src_Img,
                            _Color = sedColor
                        });
                    }
                    else if (_list.Pic7_Flag == true)
                    {
                        src_Img = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(_list.Pic7)));
                        ConstructedList.Add(new SubList
                        {
                            SN = _list.SN,
                            DSID = _list.DSID,
                            SubTypeName = _list.SubTypeName,
                            TypeNameValue = _list.TypeNameValue,
                            Image = _list.Pic7,
                            Src_Image = src_Img,
                            _Color = sedColor
                        });
                    }
                    else if (_list.Pic8_Flag == true)
                    {
                        src_Img = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(_list.Pic8)));
                        ConstructedList.Add(new SubList
                        {
                            SN = _list.SN,
                            DSID = _list.DSID,
                            SubTypeName = _list.SubTypeName,
                            TypeNameValue = _list.TypeNameValue,
                            Image = _list.Pic8,
                            Src_Image = src_Img,
                            _Color = sedColor
                        });
                    }
                }
                _SubList = ConstructedList;
                // The strip is a bindable layout, so it gets its source through
                // BindableLayout.SetItemsSource rather than an ItemsSource property.
                BindableLayout.SetItemsSource(lsSubList, _SubList);
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Lists the DataSetNo_3 rows whose DSID matches, then selects the first of them. DSID 0
        /// means "use the first DataSetNo_2 record's DSID". That default indexes _DataSetNo_2[0],
        /// so an empty second set throws there and the empty catch leaves the micro list unchanged.
        /// </summary>
        private void FillMicroList(long DSID = 0)
        {
            try
            {
                if (_DataSetNo_3.Count <= 0)
                { return; }
                List<MicroList> ConstructedList = new List<MicroList>();
                if (DSID == 0)
                { DSID = _DataSetNo_2[0].DSID; }

                foreach (var _list in _DataSetNo_3)
                {
                    string sedColor = "";
                    // The count only includes matching rows, so the first matching row is Navy and
                    // later matches are Gray, whatever their position in _DataSetNo_3.
                    if (ConstructedList.Count == 0)
                    { sedColor = "Navy"; }
                    else
                    { sedColor = "Gray"; }
                    if (_list.DSID == DSID)
                    {
                        ConstructedList.Add(new MicroList
                        {
                            DSID = _list.DSID,
                            MSID = _list.MSID,
                            SubTypeNameValue = _list.SubTypeNameValue,
                            Price = _list.Price,
                            _Color = sedColor
                        });
                    }
                }
                _MicroList = ConstructedList;
                BindableLayout.SetItemsSource(lsMicroList, ConstructedList);
                // When no row matches, FirstOrDefault returns null and reading MSID throws; the
                // catch below absorbs it, so the price, size and cart button keep their earlier
                // state.
                ChangeData_By_MicroList_Selection(_MicroList.FirstOrDefault().MSID);
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Shows price and size for the given MSID from _MicroList and records it as the selection.
        /// It then asks the local SQLite store, through DependencyService, whether that MSID is
        /// already in the cart. A missing MSID in _MicroList makes FirstOrDefault return null and
        /// the property read throw, and nothing inside this method catches it.
        /// </summary>
        private void ChangeData_By_MicroList_Selection(long _MSDI)
        {
            lbPrice.Text = "Price : " + _MicroList.Where(x => x.MSID == _MSDI).FirstOrDefault().Price.ToString();
            lbSizeValue.Text = _MicroList.Where(x => x.MSID == _MSDI).FirstOrDefault().SubTypeNameValue.ToString();
            _Selected_MSID = _MSDI;
            CartTable ct = DependencyService.Get<ISQLite>().GetCartInfo(_MSDI);
            // Resets the carousel wrap point. Timer_Elapsed recomputes it from _MainList on every
            // tick anyway.
            Banner_Range = 4;
            // GetCartInfo returning null means the MSID is not in the cart, so adding is allowed;
            // any record means it is already there and the button is disabled.
            if (ct == null)
            {
                btAddToCart.Text = "Add to Cart";
                btAddToCart.IsEnabled = true;
                btAddToCart.BackgroundColor = Color.Gold;
            }
            else
            {
                btAddToCart.Text = "Already in Cart";
                btAddToCart.IsEnabled = false;
                btAddToCart.BackgroundColor = Color.LightGoldenrodYellow;
            }
        }
        /// <summary>
        /// Uses the first carousel entry with this DSID for the size caption. It must run after
        /// _MainList is rebuilt, and an empty match throws a null reference.
        /// </summary>
        private void ChangeData_By_SubList_Selection(long _DSDI)
        {
            lbSize.Text = _MainList.Where(x => x.DSID == _DSDI).FirstOrDefault().SubTypeName.ToString() + " : ";
        }
        /// <summary>
        /// Fills the carousel with every flagged picture of every DataSetNo_2 record whose DSID
        /// matches, then updates the size caption. DSID 0, which OnAppearing passes when no MSID
        /// matches, falls back to the first record's DSID.
        /// </summary>
        private void FillMainList(long DSID = 0)
        {
            try
            {
                if (_DataSetNo_2.Count <= 0)
                { return; }
                List<MainList> ConstructedList = new List<MainList>();
                ImageSource src_Img = null;
                if (DSID == 0)
                { DSID = _DataSetNo_2[0].DSID; }

                foreach (var _list in _DataSetNo_2)
                {
                    if (_list.DSID == DSID)
                    {
                        // Independent ifs, unlike FillSubList's else-if chain, so a record with
                        // Pic1, Pic3 and Pic4 flagged adds three carousel entries.
                        if (_list.Pic1_Flag == true)
                        {
                            src_Img = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(_list.Pic1)));
                            ConstructedList.Add(new MainList
                            {
                                DSID = _list.DSID,
                                SubTypeName = _list.SubTypeName,
                                Src_Image = src_Img
                            });
                        }
                        if (_list.Pic2_Flag == true)
                        {
                            src_Img = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(_list.Pic2)));
                            ConstructedList.Add(new MainList
                            {
                                DSID = _list.DSID,
                                SubTypeName = _list.SubTypeName,
                                Src_Image = src_Img
                            });
                        }
                        if (_list.Pic3_Flag == true)
                        {
                            src_Img = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(_list.Pic3)));
                            ConstructedList.Add(new MainList
                            {
                                DSID = _list.DSID,
                                SubTypeName = _list.SubTypeName,
                                Src_Image = src_Img
                            });
                        }
                        if (_list.Pic4_Flag == true)
                        {
                            src_Img = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(_list.Pic4)));
                            ConstructedList.Add(new MainList
                            {
                                DSID = _list.DSID,
                                SubTypeName = _list.SubTypeName,
                                Src_Image = src_Img
                            });
                        }
                        if (_list.Pic5_Flag == true)
                        {
                            src_Img = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(_list.Pic5)));
                            ConstructedList.Add(new MainList
                            {
                                DSID = _list.DSID,
                                SubTypeName = _list.SubTypeName,
                                Src_Image = src_Img
                            });
                        }
                        if (_list.Pic6_Flag == true)
                        {
                            src_Img = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(_list.Pic6)));
                            ConstructedList.Add(new MainList
                            {
                                DSID = _list.DSID,
                                SubTypeName = _list.SubTypeName,
                                Src_Image = src_Img
                            });
                        }
                        if (_list.Pic7_Flag == true)
                        {
                            src_Img = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(_list.Pic7)));
                            ConstructedList.Add(new MainList
                            {
                                DSID = _list.DSID,
                                SubTypeName = _list.SubTypeName,
                                Src_Image = src_Img
                            });
                        }
                        if (_list.Pic8_Flag == true)
                        {
                            src_Img = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(_list.Pic8)));
                            ConstructedList.Add(new MainList
                            {
                                DSID = _list.DSID,
                                SubTypeName = _list.SubTypeName,
                                Src_Image = src_Img
                            });
                        }
                    }
                }
                // _MainList is assigned before ChangeData_By_SubList_Selection runs, because that
                // method searches _MainList.
                _MainList = ConstructedList;
                cvItemDescription.ItemsSource = ConstructedList;
                ChangeData_By_SubList_Selection(DSID);
            }
            catch (Exception)
            { }
        }

        #endregion

        #region Lifecycle_Settings
        protected override void OnAppearing()
        {
            // The carousel is emptied when the page is left, so it is filled again for the
            // picked variant on return.
            FillMainList(_DataSetNo_3.Where(x => x.MSID == _Selected_MSID).Select(x => x.DSID).FirstOrDefault());
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
            if (timer != null)
            {
                // The timer is disposed only when one exists; nothing on this page reassigns it
                // after disposal.
                timer.Dispose();
            }
            _MainList = new List<MainList>();
            // The carousel is given an empty list when the page is left, and OnAppearing fills it
            // again.
            cvItemDescription.ItemsSource = _MainList;
            base.OnDisappearing();
        }
        /// <summary>
        /// Runs on a timer thread, so the carousel is moved inside BeginInvokeOnMainThread. It
        /// advances one position per tick and wraps after the last image. For example, three images
        /// give Banner_Range 2, so positions go 0, 1, 2, 0.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (_MainList == null)
                {
                    // With no carousel list, it falls back to a wrap point of 4.
                    Banner_Range = 4;
                }
                else
                { Banner_Range = _MainList.Count - 1; }

                if (cvItemDescription.Position == Banner_Range)
                {
                    cvItemDescription.Position = 0;
                }
                else
                {
                    cvItemDescription.Position = cvItemDescription.Position + 1;
                }
            });
        }

        private void Search1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The query is lower-cased before it is sent.
            string s = Search1.Text.ToLower();
            // Clearing the box hides the results and brings the page's scroll view back.
            if (s == "")
            {
                ColView1.ItemsSource = null;
                ColView1.IsVisible = false;
                cnSrollView.IsVisible = true;
            }
            else
            {
                GetSearchList(s);
                cnSrollView.IsVisible = false;
                ColView1.IsVisible = true;
                // The results list is moved to grid row 1 and spans two rows, so it covers the
                // area of the hidden scroll view.
                Grid.SetRow(ColView1, 1);
                Grid.SetRowSpan(ColView1, 2);
            }
        }
        /// <summary>
        /// Incremented by each search; a reply is used only when its number is still the latest.
        /// </summary>
        int searchNumber;
        /// <summary>
        /// Fetches the matches and marks each one with AddToCart false when its MSID is already in
        /// the local cart, so its button can be hidden. A failure is swallowed.
        /// </summary>
        private async void GetSearchList(string Searched_Input)
        {
            // For example, typing "ab" quickly starts search 1 for "a" and search 2 for "ab". If
            // the reply for "a" arrives after search 2 has started, 1 is not 2, and that reply is
            // ignored.
            int search = ++searchNumber;
            try
            {
                ConstructedList_SearchList = new List<ItemList>();
                apiCall = new API_Call();

                // The input is URL-escaped because it is appended to the query string as
                // Searched_Input=.
                string searched = await apiCall.GetSingleRecord("HomePage", "GetSearchItems", "Searched_Input=" + Uri.EscapeDataString(Searched_Input));
                // An answer overtaken by a later keystroke's search is dropped.
                if (search != searchNumber)
                    return;
                List<ItemList> _searched_SKU = JsonConvert.DeserializeObject<List<ItemList>>(searched);
                ImageSource src_Img = null;
                foreach (var cat in _searched_SKU)
                {
                    // Each result asks the local cart store separately, so a result list of n
                    // items makes n cart lookups.
                    var check = DependencyService.Get<ISQLite>().GetCartInfo(cat.MSID);
                    bool addAllow = true;
                    if (check == null)
                    { addAllow = true; }
                    else
                    { addAllow = false; }

                    // Every result is expected to carry a base64 Image. The decode happens later,
                    // when the view asks for the stream, not inside this try block.
                    src_Img = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(cat.Image)));
                    ConstructedList_SearchList.Add
                        (
                            new ItemList
                            {
                                SID = cat.SID,
                                DSID = cat.DSID,
                                MSID = cat.MSID,
                                BCateID = cat.BCateID,
                                SCateID = cat.SCateID,
                                StockCode = cat.StockCode,
                                Src_Image = src_Img,
                                Name = cat.Name,
                                Price = cat.Price,
                                AddToCart = addAllow,
                                Image = cat.Image,
                                TypeName = cat.TypeName,
                                TypeNameValue = cat.TypeNameValue,
                                SubTypeName = cat.SubTypeName,
                                SubTypeNameValue = cat.SubTypeNameValue,
                                TypeNameTitle = cat.TypeName + " : " + cat.TypeNameValue,
                                SubTypeNameTitle = cat.SubTypeName + " : " + cat.SubTypeNameValue
                            }
                        );
                }
                // Set only after the whole list is built, so the view never binds a list that is
                // still being filled.
                ColView1.ItemsSource = ConstructedList_SearchList;
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Opens a new detail page for the tapped search result. The sender is the tapped
        /// StackLayout and its BindingContext is the ItemList row. Any exception is thrown again
        /// instead of being swallowed.
        /// </summary>
        private async void Goto_ItemDescription(object sender, EventArgs e)
        {
            try
            {
                var layout = (StackLayout)sender;
                ItemList cPopUp = (ItemList)layout.BindingContext;
                // The global must be set before the new page is constructed, because that
                // constructor starts GetRawData, which reads this value.
                Global_Variable.MSID_ItemDescription = cPopUp.MSID;


                await Navigation.PushAsync(new Views.ItemDescription());


            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Passes the tapped image's source through Global_Variable.ZoomingImageSource and then
        /// opens the zoom popup through Rg.Plugins.Popup.
        /// </summary>
        private async void ImageZooming_Tab(object sender, EventArgs e)
        {
            Global_Variable.ZoomingImageSource = ((Image)sender).Source;
            await PopupNavigation.Instance.PushAsync(new Views.ItemDescription_Popup());
        }
        #endregion
        /// <summary>
        /// Handles the add button on a search result row. It hides the button and sets the row's
        /// AddToCart to false before passing the row to UpdateDataInfoForCart, so it cannot be
        /// pressed twice for the same row.
        /// </summary>
        private void btSearchList_Clicked(object sender, EventArgs e)
        {
            var btn = (Button)sender;
            ItemList obj = (ItemList)btn.BindingContext;
            btn.IsVisible = false;
            obj.AddToCart = false;
            var sLine = obj;
            UpdateDataInfoForCart(sLine);
        }
    }
}
