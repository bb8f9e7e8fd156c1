/*
 * Extends the Xamarin.Forms Entry with two bindable properties, a background color and a text
 * margin, so pages, styles and bindings can set them like any built-in Entry property.
 */
namespace FashionApp
{
    using Xamarin.Forms;
    public class CustomEntry : Entry
    {
        #region Fields

        public static BindableProperty BackColorProperty =
            BindableProperty.Create(
            nameof(BackColor),
            typeof(Color),
            typeof(CustomEntry),
            Color.Transparent);

        /// <summary>
        /// Defaults to 10 on every side; the wrapper properties below cast what GetValue returns,
        /// so any value set must be a Thickness.
        /// </summary>
        public static BindableProperty TextMarginProperty =
            BindableProperty.Create(
            nameof(TextMargin),
            typeof(Thickness),
            typeof(CustomEntry),
            new Thickness(10, 10, 10, 10));

        public Color BackColor
        {
            get { return (Color)GetValue(BackColorProperty); }
            set { SetValue(BackColorProperty, value); }
        }

        public Thickness TextMargin
        {
            get { return (Thickness)GetValue(TextMarginProperty); }
            set { SetValue(TextMarginProperty, value); }
        }

        #endregion Fields
    }
}
