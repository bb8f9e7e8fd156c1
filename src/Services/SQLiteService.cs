/*
 * Keeps one lazily opened sqlite-net connection to FashionApp.db3 and offers row operations on the
 * saved login, the cart, notifications and employees. Every member reaches the file through Db,
 * which opens the connection and creates the tables on first use, so callers need no setup call
 * first. The Dependency attribute registers the class with Xamarin's DependencyService. Cart
 * writes copy the OrderID of an existing cart row, so one cart keeps one order number until it is
 * emptied.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite;
using Xamarin.Forms;

[assembly: Dependency(typeof(FashionApp.Services.SQLiteService))]

namespace FashionApp.Services
{
    /// <summary>The local store: one sqlite-net file in the app's local data folder.</summary>
    public class SQLiteService : ISQLite
    {
        /// <summary>
        /// Null until the first Db access, then reused for every later call on this instance.
        /// </summary>
        SQLiteConnection connection;

        public string GetLocalFileName()
        {
            // SpecialFolderOption.Create makes the folder if it does not exist yet, so the path is
            // usable on first run.
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            return Path.Combine(folder, "FashionApp.db3");
        }

        public SQLiteConnection GetConnectionWithCreateDatabase()
        {
            if (connection == null)
            {
                connection = new SQLiteConnection(GetLocalFileName());
                // CreateTable leaves an existing table and its rows in place, so reopening the
                // file keeps saved data.
                connection.CreateTable<LoginInfo>();
                connection.CreateTable<CartTable>();
                connection.CreateTable<NotificationTable>();
                connection.CreateTable<Employee>();
            }
            return connection;
        }

        SQLiteConnection Db => GetConnectionWithCreateDatabase();

        public bool SaveEmployee(Employee employee) => Db.Insert(employee) > 0;

        public List<Employee> GetEmployees() => Db.Table<Employee>().ToList();

        public bool UpdateEmployee(Employee employee) => Db.Update(employee) > 0;

        public void DeleteEmployee(int Id) => Db.Delete<Employee>(Id);

        public LoginInfo GetLoginInfo() => Db.Table<LoginInfo>().FirstOrDefault();

        /// <summary>
        /// InsertOrReplace matches on the LoginID primary key, so saving a login with the same ID
        /// overwrites that row instead of adding one.
        /// </summary>
        public bool InsertLoginInfo(LoginInfo loginInfo) => Db.InsertOrReplace(loginInfo) > 0;

        public bool UpdateLoginInfo(LoginInfo loginInfo) => Db.Update(loginInfo) > 0;

        /// <summary>
        /// Returns false when no login is saved; otherwise the balance is changed on the first
        /// login row and written back by its primary key.
        /// </summary>
        public bool UpdateBalance(decimal Balance)
        {
            var login = GetLoginInfo();
            if (login == null)
                return false;
            login.Balance = Balance;
            return UpdateLoginInfo(login);
        }

        /// <summary>
        /// Gives 0 when no login is saved, as after SignOut.
        /// </summary>
        public decimal GetBalance() => GetLoginInfo()?.Balance ?? 0;

        public bool SignOut()
        {
            Db.DeleteAll<LoginInfo>();
            // True only if the table is empty after the delete.
            return GetLoginInfo() == null;
        }

        /// <summary>
        /// Looks up by the MSID primary key and gives null when that size is not in the cart; the
        /// default looks up MSID 0.
        /// </summary>
        public CartTable GetCartInfo(long MSID = 0) => Db.Find<CartTable>(MSID);

        public List<CartTable> GetCartInfoList() => Db.Table<CartTable>().ToList();

        /// <summary>Writes the row by MSID; a row joins the order of the cart, or starts a new order.</summary>
        public bool UpdateOrInsertCartInfo(CartTable cartTable)
        {
            var first = Db.Table<CartTable>().FirstOrDefault();
            // The first row found supplies the OrderID, so a second item joins the first item's
            // order; on an empty cart the ID is the whole seconds in DateTime.Now.Ticks. Replacing
            // the only row finds that row itself and keeps its ID.
            cartTable.OrderID = first?.OrderID ?? DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
            return Db.InsertOrReplace(cartTable) > 0;
        }

        public bool DeleteSingleCart(long MSID = 0) => Db.Delete<CartTable>(MSID) > 0;

        public bool DeleteALLCart()
        {
            Db.DeleteAll<CartTable>();
            return true;
        }

        /// <summary>
        /// Changes only Quantity, leaving OrderID and the rest untouched; false when no row has
        /// that MSID.
        /// </summary>
        public bool UpdateCartQuantity(CartTable cartTable)
            => Db.Execute("UPDATE CartTable SET Quantity = ? WHERE MSID = ?", cartTable.Quantity, cartTable.MSID) > 0;

        /// <summary>
        /// Returns the number of rows inserted; AutoIncrement gives each row its NotificationID.
        /// </summary>
        public int InsertNotifications(List<NotificationTable> _Table) => Db.InsertAll(_Table);

        public List<NotificationTable> GetAllNotifications() => Db.Table<NotificationTable>().ToList();

        public bool DeleteSingleNotification(int NotificationID = 0) => Db.Delete<NotificationTable>(NotificationID) > 0;

        public bool DeleteAllNotifications()
        {
            Db.DeleteAll<NotificationTable>();
            return true;
        }
    }
}
