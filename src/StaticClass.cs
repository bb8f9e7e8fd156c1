/*
 * Holds one app-wide SQLite connection in a static field, opened on the file path that the
 * platform's ISQLite service returns.
 */
using FashionApp.Services;
using SQLite;
using Xamarin.Forms;

namespace FashionApp
{
    public static class StaticClass
    {
        /// <summary>
        /// The connection opens when StaticClass is first used, and every caller shares this one
        /// instance.
        /// </summary>
        public static SQLiteConnection db_app = new SQLiteConnection(DependencyService.Get<ISQLite>().GetLocalFileName());
    }
}
