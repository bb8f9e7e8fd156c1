/*
 * Sends requests to a web API and returns the response body as text: each call builds a URL from
 * the base address, controller and method, uses a new HttpClient, and turns any non-success status
 * or exception into an empty string.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace FashionApp.Classes
{
    public class API_Call
    {
        /// <summary>
        /// Taken from the environment when the instance is created; segments are appended to it
        /// directly, so the value needs its trailing slash.
        /// </summary>
        public string IP = Environment.GetEnvironmentVariable("FASHIONAPP_API_BASE") ?? "https://app.shop.example/api/";
        public async Task<string> GetSingleRecord(string Controller = "", string Method = "", string  PararmeterString = "")
        {
            string content = "";
             
            try
            {
                HttpClient client = new HttpClient();
                
                // Controller "Items", Method "List" and "id=5" give IP + "Items/List?id=5"; the
                // parameter string is added exactly as given, without encoding.
                string url = IP + Controller + "/" + Method + "?" + PararmeterString;
                client.BaseAddress = new Uri(@url);
               
                HttpResponseMessage response = await client.GetAsync("");
                if (response.IsSuccessStatusCode)
                {
                    content = response.Content.ReadAsStringAsync().Result;//json returned                    
                }
            }
            catch (Exception ex)
            {
                content = "";

            }
            return content;



        }
        public async Task<string> PostData(string Controller = "", string Method = "",  string json = "")
        {
            string ReturnContent="";
            try
            {
                var httpContent = new StringContent(json, Encoding.UTF8, "application/json");
                HttpClient client = new HttpClient();
                string url = IP + Controller + "/" + Method;
                client.BaseAddress = new Uri(@url);
               
                // Posting to an empty relative URI sends the JSON body to the base address itself.
                HttpResponseMessage response = await client.PostAsync("",httpContent ); 

                if (response.IsSuccessStatusCode)
                {
                    ReturnContent = response.Content.ReadAsStringAsync().Result;//json returned                    
                }
            }
            catch (Exception ex)
            {
                ReturnContent = "";

            }
            return ReturnContent;
        }
    }
}
