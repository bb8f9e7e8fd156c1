/*
 * Contract for a local SQLite store that creates its database on connection and holds employees,
 * one login record with a balance, cart rows keyed by MSID, and notifications.
 */
using System.Collections.Generic;
using SQLite;

namespace FashionApp
{
    public interface ISQLite
    {
        SQLiteConnection GetConnectionWithCreateDatabase();

        string GetLocalFileName();

        bool SaveEmployee(Employee employee);

        List<Employee> GetEmployees();

        bool UpdateEmployee(Employee employee);

        void DeleteEmployee(int Id);

        LoginInfo GetLoginInfo();

        bool InsertLoginInfo(LoginInfo loginInfo);

        bool UpdateLoginInfo(LoginInfo loginInfo);

        bool UpdateBalance(decimal Balance);

        decimal GetBalance();

        bool SignOut();

        /// <summary>
        /// Calling it without an argument passes an MSID of 0.
        /// </summary>
        CartTable GetCartInfo(long MSID = 0);

        List<CartTable> GetCartInfoList();

        bool UpdateOrInsertCartInfo(CartTable cartTable);

        bool DeleteSingleCart(long MSID = 0);

        bool DeleteALLCart();

        bool UpdateCartQuantity(CartTable cartTable);


        /// <summary>
        /// Takes a whole list at once and returns an int, unlike the other writes here, which
        /// return bool.
        /// </summary>
        int InsertNotifications(List<NotificationTable> _Table);
        List<NotificationTable> GetAllNotifications();
        bool DeleteSingleNotification(int NotificationID = 0);

        bool DeleteAllNotifications();

    }
}
