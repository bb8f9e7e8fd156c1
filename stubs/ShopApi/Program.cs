// Stand-in for the app's API server: serves every call the app makes, on its own data.
// Usage: ShopApi http://127.0.0.1:5055/ [seed.json]
var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5055/";
var seed = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "seed.json");
var server = new ShopApi.ShopServer(seed);
server.Start(prefix);
Console.WriteLine("ShopApi listening on " + prefix);
var stop = new ManualResetEventSlim();
Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
stop.Wait();
server.Stop();
