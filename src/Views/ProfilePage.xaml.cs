/*
 * Runs a product-browsing page: the constructor fills a list of seven sample products, and the
 * search box filters that list by name into the collection view. One tap handler fetches JSON from
 * a web service, strips a PNG data-URI prefix from its Image field, decodes the base64 and shows
 * the bytes in the image control. A second tap handler posts a small JSON object and, on a success
 * status, sets the static string in GlobalData. MyCollections builds a new three-item list each
 * time it is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using ZXing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.IO;



namespace FashionApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage
    {
        /// <summary>
        /// Set to a new empty Category before each request in the first tap handler, then replaced
        /// by the deserialized reply when the request succeeds.
        /// </summary>
        public Category std;
        /// <summary>
        /// Full, unfiltered product list that the search handler filters and shows again on an
        /// empty search.
        /// </summary>
        public IList<ProductData> Ilist { get; set; }

        public ProfilePage()
        {
            InitializeComponent();

            // Filled only here, so every search filters these seven items, each of which has a
            // non-null ProductName for the filter to lower-case.
            Ilist =         new List<ProductData>();

            Ilist.Add(new ProductData
            {
                ProductName = "Product 1",
                Description = "Food Item",
                ImageURL = "classic.png"
            });
            Ilist.Add(new ProductData
            {
                ProductName = "Product 2",
                Description = "Cosmatic Item",
                ImageURL = "womenCol.png"
            });
            Ilist.Add(new ProductData
            {
                ProductName = "Product 3",
                Description = "Medicine Item",
                ImageURL = "elegantCol.png"
            });
            Ilist.Add(new ProductData
            {
                ProductName = "Product 4",
                Description = "Wood Item",
                ImageURL = "floral.png"
            });
            Ilist.Add(new ProductData
            {
                ProductName = "Product 5",
                Description = "Shoe Item",
                ImageURL = "satchel.png"
            });
            Ilist.Add(new ProductData
            {
                ProductName = "Product 6",
                Description = "Cloth Item",
                ImageURL = "leatherBag.png"
            });
            Ilist.Add(new ProductData
            {
                ProductName = "Product 7",
                Description = "Industry Item",
                ImageURL = "floral.png"
            });


        }

   


        async private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                std = new Category();

                HttpClient client = new HttpClient();

              string url = "http://192.168.0.32/api/values/GetJsonData?_InputData=value2";

                // The whole URL, query string included, becomes the base address, so GetAsync("")
                // below requests exactly that address.
                client.BaseAddress = new Uri(url);


              HttpResponseMessage response = await client.GetAsync("");
      
              if (response.IsSuccessStatusCode)
              {
                  string responseData = response.Content.ReadAsStringAsync().Result;

              std = JsonConvert.DeserializeObject<Category>(responseData);

              // Removing the prefix leaves plain base64; a value without the prefix passes through
              // unchanged, and a null Image throws into the catch.
              string base64 = std.Image.Replace("data:image/png;base64,", "");

          
              byte[] imageAsBytes = System.Convert.FromBase64String(base64);

              // The factory opens a new MemoryStream over the same decoded bytes whenever the
              // image source asks for a stream.
              PlzImage.Source = ImageSource.FromStream(() => new MemoryStream(imageAsBytes));

              }
            }
            catch (Exception)
            {
                // An unreachable server, a reply without an image or bad base64 leaves the picture
                // as it was.
            }

        }

        async private void TapGestureRecognizer_Tapped2(object sender, EventArgs e)
        {
            // These fixed Title and Caption values are the only data the post sends.
            ReceivedDataModel data = new ReceivedDataModel
            {
                Title = "Agian I am Coming",
                Caption = "786_Start"
            };

            string streamToCompress = JsonConvert.SerializeObject(data);

            // The body is sent as UTF-8 text with a JSON content type.
            HttpContent content = new StringContent(streamToCompress, Encoding.UTF8, "application/json");
            HttpClient client = new HttpClient();

            string apiUrl = "http://172.17.160.1/api/values/PostJsonData2";

            client.BaseAddress = new Uri(apiUrl);

            // An empty relative URI posts to the base address set above.
            HttpResponseMessage response = await client.PostAsync("", content);
            if (response.IsSuccessStatusCode)
            {
                // Any other status leaves the shared string at its earlier value.
                GlobalData.CheckingGlobalData = "Sam Carter is Assigned";
            }

        }

      

       
        /// <summary>
        /// Each read calls GetCollections, so changes to a returned list are not kept between
        /// reads.
        /// </summary>
        public List<Category2> MyCollections => GetCollections();
        private List<Category2> GetCollections()
        {

            return new List<Category2>()
            {
                 new Category2{ Image="watches.png", Title="MEN'S WRISTWATCHES" },
                new Category2{ Image="minidress.png", Title="WOMEN'S MINI DRESSES" },
                 new Category2{ Image="coats.png", Title="WOMEN'S COATS" },
            };
        }

        private void Search1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Lower-cased once here so the filter compares lower-case text with lower-case names.
            string SearchText = Search1.Text.ToLower();

            // An empty search shows the full list again.
            if (SearchText == "")
            {
                ColView1.ItemsSource = Ilist;
                return;
            }

            // Both the product name and the search text are lower-cased, so matching ignores case;
            // "prod" matches "Product 3". Assigning ItemsSource here replaces the XAML binding to
            // Ilist, which an empty search sets again.
            IEnumerable<ProductData> Flist = Ilist.Where(c => c.ProductName.ToLower().Contains(SearchText));

            // Where is lazy, so the name test runs when the view enumerates Flist.
            ColView1.ItemsSource = Flist;


        }


     
    }



    public class ProductData
    {
        public string ImageURL { get; set; }
        public string ProductName { get; set; }
        public string Description { get; set; }

    }

    public static class GlobalData
    {
        /// <summary>
        /// Starts empty; the second tap handler is the only code here that writes it.
        /// </summary>
        public static string CheckingGlobalData = "";
    }
}
