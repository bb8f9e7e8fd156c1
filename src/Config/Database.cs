/*
 * Declares an empty Database class in the FashionApp configuration namespace.
 */
using FashionApp.Services;
using SQLite;

namespace FashionApp.Config
{
    public class Database
    {
        
    }
}
