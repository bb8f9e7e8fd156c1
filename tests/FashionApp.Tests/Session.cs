extern alias shop;
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using FashionApp;
using FashionApp.Classes;
using FashionApp.Services;
using PhoneHost;
using shop::ShopApi;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FashionApp.Tests
{
    /// <summary>
    /// One use of the app as a user has it: a fresh API server on a free loopback port, a fresh
    /// local store (optionally with a saved login), and App started on the phone. The user's
    /// input goes in by the text of the screen's lines.
    /// </summary>
    public sealed class Session
    {
        static readonly string storeFolder = Path.Combine(Path.GetTempPath(), "fashionapp-tests-" + Environment.ProcessId);

        public ShopServer Server { get; private set; }
        public Phone Phone { get; private set; }
        public string Screen { get; private set; }

        public static Session Start(string savedLogin = null, string keepPassword = "True", bool serverUp = true)
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", storeFolder);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Servers of earlier sessions stay up: their apps' last requests still get answers.
            var server = new ShopServer(Path.Combine(AppContext.BaseDirectory, "seed.json"));
            server.Start($"http://127.0.0.1:{port}/");
            if (!serverUp)
                server.Stop();
            Environment.SetEnvironmentVariable("FASHIONAPP_API_BASE", $"http://127.0.0.1:{port}/api/");

            var store = new SQLiteService();
            store.SignOut();
            store.DeleteALLCart();
            store.DeleteAllNotifications();
            if (savedLogin != null)
                store.InsertLoginInfo(new LoginInfo { LoginID = 1, AccountCode = savedLogin, KeepPassword = keepPassword });
            // A new app process starts with nothing fetched yet.
            Global_Variable.AccCode = "";
            Global_Variable.AccountBalance = 0;

            var session = new Session { Server = server, address = $"http://127.0.0.1:{port}/", Phone = Phone.Start() };
            session.Screen = session.Phone.Screen();
            return session;
        }

        public static ISQLite Store => new SQLiteService();

        string address, reply;
        HttpListener broken;

        /// <summary>The bodies the app posted since the server broke, in order.</summary>
        public List<string> Posted { get; } = new List<string>();

        /// <summary>Stops the API server; a broken one at its address answers every call with the reply.</summary>
        public void ServerAnswers(string reply)
        {
            this.reply = reply;
            if (broken != null)
                return;
            Server.Stop();
            broken = new HttpListener();
            broken.Prefixes.Add(address);
            broken.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    var context = await broken.GetContextAsync();
                    var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    if (body != "")
                        lock (Posted)
                            Posted.Add(body);
                    context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(this.reply));
                    context.Response.Close();
                }
            });
        }

        /// <summary>Whether notification popups stay up; otherwise the user closes each as it comes.</summary>
        public bool KeepNotifications { get; set; }

        public string Do(string command)
        {
            Screen = Phone.Do(command);
            Assert.False(Screen.Contains("* app error"), "the app stopped on an error:\n" + Screen);
            while (!KeepNotifications && Page == "Notification_Popup (popup)")
                Screen = Phone.Do("tap " + Line("[OK]"));
            return Screen;
        }

        /// <summary>The texts of the screen's numbered lines, in order: line N is Lines[N - 1].</summary>
        public List<string> Lines => Screen.Split(Environment.NewLine)
            .Select(l => l.Split(". ", 2))
            .Where(p => p.Length == 2 && int.TryParse(p[0], out _))
            .Select(p => p[1])
            .ToList();

        /// <summary>The number of the first line that reads the text, or else starts with it.</summary>
        public int Line(string text)
        {
            var lines = Lines;
            int index = lines.IndexOf(text);
            if (index < 0)
                index = lines.FindIndex(l => l.StartsWith(text));
            Assert.True(index >= 0, "no line '" + text + "' on the screen:\n" + Screen);
            return index + 1;
        }

        public bool Shows(string text) => Screen.Split(Environment.NewLine).Any(l => l.EndsWith(". " + text) || l == text || l.StartsWith(text));

        public string Tap(string text) => Do("tap " + Line(text));

        public string Type(string entry, string text) => Do($"type {Line("[entry " + entry + "]")} {text}");

        public string Page => Screen.Split(Environment.NewLine).First(l => l.StartsWith("== ")).Substring(3);

        public void LogIn(string accCode, string password)
        {
            Type("txtAccountCode", accCode);
            Type("txtPassword", password);
            Tap("[Login]");
        }

        /// <summary>Answers the transaction-password popup.</summary>
        public void EnterSecurityCode(string password)
        {
            Assert.Equal("SecurityCode_Popup (popup)", Page);
            Type("txtPassword", password);
            Tap("[OK]");
        }

        /// <summary>The account's balance as the server holds it.</summary>
        public decimal ServerBalance(string accCode)
        {
            var code = new DataWork();
            var query = new NameValueCollection { ["EncodedArguments"] = code.Encode_Password(accCode + "_MyBalance") };
            var answer = JsonSerializer.Serialize(Server.Answer("Transaction/GetAccountBalance", query, ""));
            var result = code.Decode_Password(JsonDocument.Parse(answer).RootElement.GetProperty("VerificationResult").GetString());
            return decimal.Parse(result.Substring(result.IndexOf('_') + 1), System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
