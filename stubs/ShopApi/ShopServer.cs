// Stand-in for the app's API server: logins, balances, transaction keys, orders, transfers,
// top-ups, histories, notifications and the catalogue, held in memory from a seed file. Arguments
// and results travel in the app's own encoding (FashionApp.Classes.DataWork).
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using FashionApp.Classes;

namespace ShopApi
{
    public class Account
    {
        public string AccCode { get; set; }
        public string Password { get; set; }
        public string TxPassword { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public decimal Balance { get; set; }
        public List<decimal> Deposits { get; set; } = new();
        internal string TxKey;
        internal List<object> Orders = new(), Transfers = new(), WithDep = new(), Credits = new(), Notifications = new();
    }

    public class Size { public long MSID { get; set; } public string SubTypeNameValue { get; set; } public string Price { get; set; } }
    public class Variant { public long DSID { get; set; } public string TypeNameValue { get; set; } public int Pictures { get; set; } public List<Size> Sizes { get; set; } }
    public class Item
    {
        public long SID { get; set; }
        public long SCateID { get; set; }
        public string StockCode { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string TypeName { get; set; }
        public string SubTypeName { get; set; }
        public List<Variant> Variants { get; set; }
    }
    public class SmallCategory { public long SCateID { get; set; } public string Name { get; set; } }
    public class BigCategory { public long BCateID { get; set; } public string Heading { get; set; } public List<SmallCategory> Small { get; set; } }
    public class Banner { public string Heading { get; set; } public string Message { get; set; } public string Caption { get; set; } }
    public class Seed
    {
        public List<Account> Accounts { get; set; }
        public List<Banner> Banners { get; set; }
        public List<BigCategory> Categories { get; set; }
        public List<Item> Items { get; set; }
    }

    public class ShopServer
    {
        const string Done = "Successfull";
        readonly Seed data;
        readonly DataWork code = new DataWork();
        readonly object gate = new object();
        HttpListener listener;

        public ShopServer(string seedPath)
        {
            data = JsonSerializer.Deserialize<Seed>(File.ReadAllText(seedPath));
            var now = DateTime.Now;
            foreach (var account in data.Accounts)
                foreach (var amount in account.Deposits)
                    account.WithDep.Add(new { TransType = "Deposit", Amount = Money(amount), T_Date = now.ToString("yyyy-MM-dd"), T_Time = now.ToString("HH:mm:ss") });
        }

        public void Start(string prefix)
        {
            listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch { break; }
                    _ = Task.Run(() => Serve(context));
                }
            });
        }

        public void Stop() => listener?.Close();

        void Serve(HttpListenerContext context)
        {
            var segments = context.Request.Url.AbsolutePath.Trim('/').Split('/');
            var call = segments.Length >= 2 ? segments[^2] + "/" + segments[^1] : "";
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            string json;
            lock (gate)
            {
                try { json = JsonSerializer.Serialize(Answer(call, context.Request.QueryString, body)); }
                catch (Exception) { json = "[]"; }
            }
            var bytes = Encoding.UTF8.GetBytes(json);
            context.Response.StatusCode = json == "null" ? 404 : 200;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes);
            context.Response.Close();
        }

        /// <summary>The answer to one call; null for a call the server does not know.</summary>
        public object Answer(string call, System.Collections.Specialized.NameValueCollection query, string body)
        {
            string[] args = code.Decode_Password(query["EncodedArguments"] ?? "").Split('_');
            Account account = data.Accounts.FirstOrDefault(a => a.AccCode == args[0]);
            switch (call)
            {
                case "LoginInfo/VerifyLoginInfo":
                    if (account == null || args.Length < 2) return Array.Empty<object>();
                    bool right = string.Join("_", args.Skip(1)) == account.Password;
                    return new { account.AccCode, LoginPassword = "", VerificationResult = right ? "1" : "0", QRCode = right ? Png.QrCode(account.AccCode) : "" };
                case "LoginInfo/ChangePasswordByClient":
                    if (account == null || args.Length < 3) return Array.Empty<object>();
                    if (args[1] != account.Password)
                        return new { account.AccCode, VerificationResult = "2" };
                    account.Password = string.Join("_", args.Skip(2));
                    return new { account.AccCode, VerificationResult = "1" };
                case "Transaction/GetAccountBalance":
                    if (account == null) return Array.Empty<object>();
                    return new { VerificationResult = Encode(account.AccCode, Money(account.Balance)), SecurityKey = "" };
                case "Transaction/VerifyTransactionPassword":
                    if (account == null) return Array.Empty<object>();
                    if (string.Join("_", args.Skip(1)) != account.TxPassword)
                        return new { VerificationResult = Encode(account.AccCode, "0"), SecurityKey = Encode(account.AccCode, "") };
                    account.TxKey = Guid.NewGuid().ToString("N");
                    return new { VerificationResult = Encode(account.AccCode, "1"), SecurityKey = Encode(account.AccCode, account.TxKey) };
                case "Transaction/Verify_Receiver_AccountCode":
                    var receiver = args.Length > 1 ? data.Accounts.FirstOrDefault(a => a.AccCode == args[1]) : null;
                    bool found = receiver != null && receiver != account;
                    return new
                    {
                        VerificationResult = Encode(args[0], found ? "1" : "0"),
                        AccountName = Encode(args.ElementAtOrDefault(1), found ? receiver.Name : ""),
                        Phone1 = Encode(args.ElementAtOrDefault(1), found ? receiver.Phone : "")
                    };
                case "Transaction/Verify_And_Transfer_Cash_Amount":
                    return Transfer(JsonNode.Parse(body)[0]);
                case "Transaction/Verify_And_Transfer_Mobile_Credit_Amount":
                    return TopUp(JsonNode.Parse(body)[0]);
                case "Transaction/ReceiveAndSave_OrderList":
                    return Order(JsonNode.Parse(body).AsArray());
                case "Transaction/Get_Notification_Data":
                    if (account == null) return Array.Empty<object>();
                    var queued = account.Notifications.ToList();
                    account.Notifications.Clear();
                    return queued;
                case "Transaction/Get_History_Stock": return account?.Orders ?? new List<object>();
                case "Transaction/Get_History_Transfer": return account?.Transfers ?? new List<object>();
                case "Transaction/Get_History_WithDep": return account?.WithDep ?? new List<object>();
                case "Transaction/Get_History_Credit": return account?.Credits ?? new List<object>();
                case "HomePage/GetBanner":
                    return data.Banners.Select(b => new { b.Heading, b.Message, b.Caption, Image = Png.Placeholder });
                case "HomePage/GetCategoryItems":
                    return data.Categories.Where(c => c.BCateID.ToString() == query["BCateID"])
                        .SelectMany(c => c.Small.Select(s => new { c.BCateID, s.SCateID, c.Heading, s.Name, Image = Png.Placeholder }));
                case "HomePage/GetSmallCategoryItems":
                    return Rows(data.Items.Where(i => i.SCateID.ToString() == query["SCateID"]));
                case "HomePage/GetSearchItems":
                    var text = (query["Searched_Input"] ?? "").ToLowerInvariant();
                    return Rows(data.Items.Where(i => i.Name.ToLowerInvariant().Contains(text) || i.StockCode.ToLowerInvariant().Contains(text)));
                case "ItemDescription/Get_DataSetNo_1":
                    return ItemOf(query["MSID"]).Select(i => new { i.SID, i.Name, i.Description, i.StockCode, i.TypeName });
                case "ItemDescription/Get_DataSetNo_2":
                    return ItemOf(query["MSID"]).SelectMany(i => i.Variants.Select((v, n) => Pictures(v, new JsonObject
                    {
                        ["SN"] = n + 1, ["SID"] = i.SID, ["DSID"] = v.DSID, ["TypeNameValue"] = v.TypeNameValue, ["SubTypeName"] = i.SubTypeName
                    })));
                case "ItemDescription/Get_DataSetNo_3":
                    return ItemOf(query["MSID"]).SelectMany(i => i.Variants.SelectMany(v => v.Sizes.Select(s => new { s.MSID, v.DSID, i.SID, s.SubTypeNameValue, s.Price })));
                default:
                    return null;
            }
        }

        object Transfer(JsonNode request)
        {
            var sender = AccountOf(Decode(request, "Sender_AccCode"));
            var receiver = AccountOf(Decode(request, "Receiver_AccCode"));
            var result = Spend(sender, Decode(request, "SecurityKey"), Decode(request, "Amount"), out decimal amount);
            if (result == Done && (receiver == null || receiver == sender))
                result = "Unknown receiver";
            if (result == Done)
            {
                sender.Balance -= amount;
                receiver.Balance += amount;
                var entry = new { T_DateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), Sender_Info = sender.AccCode + " " + sender.Name, Receiver_Info = receiver.AccCode + " " + receiver.Name, Amount = Money(amount) };
                sender.Transfers.Add(entry);
                receiver.Transfers.Add(entry);
                Notify(sender, "Amount transferred", Money(amount) + " sent to " + receiver.AccCode + ". Balance: " + Money(sender.Balance));
                Notify(receiver, "Amount received", Money(amount) + " received from " + sender.AccCode + ". Balance: " + Money(receiver.Balance));
            }
            return new { AccCode = sender?.AccCode ?? "", ProcessingResult = result, Parameters = "" };
        }

        object TopUp(JsonNode request)
        {
            var key = Decode(request, "Security_Key");
            var account = AccountOf(key.Split('_')[0]);
            var result = Spend(account, key, Decode(request, "Amount"), out decimal amount);
            if (result == Done)
            {
                account.Balance -= amount;
                var number = Decode(request, "MobileNo") + " " + Decode(request, "NetworkName");
                account.Credits.Add(new { T_Date_Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), MobileNumber_NetworkType = number, Amount = Money(amount) });
                Notify(account, "Mobile credit", Money(amount) + " credit sent to " + number + ". Balance: " + Money(account.Balance));
            }
            return new { AccCode = account?.AccCode ?? "", ProcessingResult = result, Parameters = "" };
        }

        object Order(JsonArray lines)
        {
            if (lines.Count == 0)
                return new { AccCode = "", ProcessingResult = "Empty order" };
            var key = code.Decode_Password((string)lines[0]["SecurityKey"]);
            var account = AccountOf(key.Split('_')[0]);
            var sizes = data.Items.SelectMany(i => i.Variants.SelectMany(v => v.Sizes)).ToDictionary(s => s.MSID);
            decimal total = 0;
            int count = 0;
            foreach (var line in lines)
            {
                int quantity = (int)line["Quantity"];
                if (!sizes.TryGetValue((long)line["MSID"], out var size) || quantity <= 0)
                    return new { AccCode = account?.AccCode ?? "", ProcessingResult = "Unknown item" };
                total += decimal.Parse(size.Price, CultureInfo.InvariantCulture) * quantity;
                count += quantity;
            }
            var result = Spend(account, key, total.ToString(CultureInfo.InvariantCulture), out _);
            if (result == Done)
            {
                account.Balance -= total;
                var now = DateTime.Now;
                var orderId = (long)lines[0]["Client_Order_ID"];
                account.Orders.Add(new { Client_Order_ID = orderId, TotalNoOFItems = count, TotalAmount = Money(total), O_Date = now.ToString("yyyy-MM-dd"), O_Time = now.ToString("HH:mm:ss") });
                Notify(account, "Order received", "Order " + orderId + " of " + count + " items, " + Money(total) + ". Balance: " + Money(account.Balance));
            }
            return new { AccCode = account?.AccCode ?? "", ProcessingResult = result };
        }

        /// <summary>Checks the key ("AccCode_TxKey") and that the amount is above zero and within the balance.</summary>
        string Spend(Account account, string key, string amountText, out decimal amount)
        {
            amount = 0;
            if (account == null || account.TxKey == null || key != account.AccCode + "_" + account.TxKey)
                return "Invalid security key";
            if (!decimal.TryParse(amountText, NumberStyles.Number, CultureInfo.InvariantCulture, out amount) || amount <= 0)
                return "Invalid amount";
            return amount > account.Balance ? "Insufficient balance" : Done;
        }

        IEnumerable<object> Rows(IEnumerable<Item> items)
        {
            foreach (var i in items)
            {
                long bCateID = data.Categories.First(c => c.Small.Any(s => s.SCateID == i.SCateID)).BCateID;
                foreach (var v in i.Variants)
                    foreach (var s in v.Sizes)
                        yield return new
                        {
                            i.SID, v.DSID, s.MSID, BCateID = bCateID, i.SCateID, i.StockCode, i.Name, s.Price, Image = Png.Placeholder,
                            i.TypeName, v.TypeNameValue, i.SubTypeName, s.SubTypeNameValue
                        };
            }
        }

        IEnumerable<Item> ItemOf(string msid) => data.Items.Where(i => i.Variants.Any(v => v.Sizes.Any(s => s.MSID.ToString() == msid)));

        static JsonObject Pictures(Variant variant, JsonObject row)
        {
            for (int n = 1; n <= 8; n++)
            {
                row["Pic" + n] = n <= variant.Pictures ? Png.Placeholder : "";
                row["Pic" + n + "_Flag"] = n <= variant.Pictures;
            }
            return row;
        }

        Account AccountOf(string accCode) => data.Accounts.FirstOrDefault(a => a.AccCode == accCode);

        string Decode(JsonNode request, string field) => code.Decode_Password((string)request[field] ?? "");

        string Encode(string accCode, string value) => code.Encode_Password(accCode + "_" + value);

        static void Notify(Account account, string title, string message)
            => account.Notifications.Add(new { Message_Title = title, Message_Content = message });

        static string Money(decimal amount) => amount.ToString("0.00", CultureInfo.InvariantCulture);
    }
}
