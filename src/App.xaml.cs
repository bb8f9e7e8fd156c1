/*
 * Sets up the local SQLite store and the shell, then on start loads the saved login into
 * Global_Variable, starts a balance fetch and routes to the welcome, shop or login page. After
 * that, a 10-second timer polls the server for notifications. Each poll stores them in the local
 * database, reads the table back, clears it and raises each one as a local notification. Incoming
 * notification events are turned into a popup on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using FashionApp.SecurityPages;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace FashionApp
{
    public partial class App : Application
    {
        FashionApp.Classes.API_Call apiCall;
        FashionApp.Classes.DataWork dataWork;
        List<NotificationTable> _NotificationList;
        INotificationManager notificationManager;

        Global_Functions G_Functions = new Global_Functions();
        LoginInfo loginInfo;
        int polling;

        public App()
        {
            InitializeComponent();
            // The database must exist before OnStart reads the saved login from the same store.
            DependencyService.Get<ISQLite>().GetConnectionWithCreateDatabase();
            MainPage = new AppShell();

            apiCall = new Classes.API_Call();
            dataWork = new Classes.DataWork();

            notificationManager = DependencyService.Get<INotificationManager>();
            // When a notification arrives, all pending notifications are deleted before the popup
            // is shown for this one.
            notificationManager.NotificationReceived += (sender, eventArgs) =>
            {
                var evtData = (NotificationEventArgs)eventArgs;
                notificationManager.DeleteAllNotification();
                ShowNotification(evtData.Title, evtData.Message);
            };
        }

        protected override void OnStart()
        {
            try
            {
                loginInfo = DependencyService.Get<ISQLite>().GetLoginInfo();
                // With no saved login, both globals fall back to empty strings instead of null.
                Global_Variable.AccCode = loginInfo?.AccountCode ?? "";
                Global_Variable.User_QRCode = loginInfo?.QRCode ?? "";

                // GetAccountBalance is async void, so navigation below goes ahead while the
                // balance request is still running.
                G_Functions.GetAccountBalance();

                // Routing goes by the saved row: with none, the welcome page opens; with
                // KeepPassword equal to the exact string "True", the shop page opens; with any
                // other value, the login page opens.
                if (loginInfo == null)
                    Shell.Current.GoToAsync("//WelcomePage");
                else if (loginInfo.KeepPassword == "True")
                    Shell.Current.GoToAsync("//ShopPage");
                else
                    Shell.Current.GoToAsync("//LoginPage");

                Get_Notification_From_Server_And_Insert_Into_Local_DB_And_Local_Variable();
            } 
            catch { }
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
            Application.Current.Properties["OnStartValue"] = DateTime.Now.ToString();
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
            if (Application.Current.Properties.ContainsKey("OnStartValue"))
            {
                var temp = Application.Current.Properties["OnStartValue"];
            }
        }

        void Get_Notification_From_Server_And_Insert_Into_Local_DB_And_Local_Variable()
        {
            try
            {
                // Returning true from the callback keeps the timer firing every 10 seconds for the
                // life of the app.
                Device.StartTimer(TimeSpan.FromSeconds(10), () =>
                {
                    // A poll still waiting for the server keeps the next tick from starting another.
                    if (System.Threading.Interlocked.Exchange(ref polling, 1) == 1)
                        return true;
                    // ContinueWith runs whether the task finishes, returns early or throws, so
                    // polling is always reset to 0 and the next tick can poll again.
                    Task.Run(async () =>
                    {
                        List<NotificationTable> Notification_Datatable = new List<NotificationTable>();

                        apiCall = new Classes.API_Call();

                        // The request argument is the account code with a fixed suffix, encoded
                        // before it is sent; for example, "A12" becomes "A12_Notification_Data"
                        // before encoding.
                        string encrypted_Arguments = dataWork.Encode_Password(Global_Variable.AccCode + "_Notification_Data");
                        string jsonResult = "";

                        jsonResult = await apiCall.GetSingleRecord("Transaction", "Get_Notification_Data", "EncodedArguments=" + encrypted_Arguments);
                        // An empty reply ends this poll without touching the database or the list.
                        if (jsonResult == "") return;

                        Notification_Datatable = JsonConvert.DeserializeObject<List<NotificationTable>>(jsonResult);

                        DependencyService.Get<ISQLite>().InsertNotifications(Notification_Datatable);

                        // The whole table is read back after the insert, so the list also holds
                        // any rows still stored from earlier.
                        _NotificationList = DependencyService.Get<ISQLite>().GetAllNotifications();

                        SendNotifications();
                    }).ContinueWith(poll => polling = 0);

                    return true;
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Relies on _NotificationList having just been filled by the poll. The stored rows are
        /// deleted before sending, so each notification is raised once from this list.
        /// </summary>
        void SendNotifications()
        {
            DependencyService.Get<ISQLite>().DeleteAllNotifications();

            foreach (var d in _NotificationList)
            {
                string title = d.Message_Title;
                string message = d.Message_Content;
                DateTime? date = null;

                notificationManager.SendNotification(title, message, date);
            }
            // Any received notification triggers a fresh balance fetch.
            if (_NotificationList.Count > 0)
            {
                G_Functions.GetAccountBalance();
            }
        }

        void ShowNotification(string title, string message)
        {
            // Popup navigation touches the UI, so it is marshalled to the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                Global_Variable.Popup_Notification_Title = title;
                Global_Variable.Popup_Notification_Message = message;
                // The globals are updated even for an empty title, but the popup only opens when
                // the title is non-empty.
                if (!String.IsNullOrEmpty(title))
                {
                    var notification_popup = new Notification_Popup();
                    PopupNavigation.Instance.PushAsync(notification_popup, true);
                }
            });
        }
    }
}
