using System;
using System.Globalization;
using Xamarin.Forms;

namespace FashionApp.Classes
{
    /// <summary>Shows an item's "Add to Cart" button while AddToCart is true.</summary>
    public class Visibleconverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is bool visible && visible;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => value;
    }
}
