// Stand-in for the CarouselView.FormsPlugin library (not served by any registry here): a carousel
// that shows the item at Position through ItemTemplate. Only the members the app sets or reads.
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public enum IndicatorsShape { Circle, Square }

    public enum CarouselViewOrientation { Horizontal, Vertical }

    /// <summary>Shows one item of ItemsSource at a time: the one at Position.</summary>
    public class CarouselViewControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl), null, propertyChanged: Refresh);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselViewControl), null, propertyChanged: Refresh);

        /// <summary>
        /// In this stub Position changes only when code sets it; nothing swipes, unlike the
        /// library's carousel.
        /// </summary>
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(
            nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay, propertyChanged: Refresh);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        /// <summary>
        /// These are plain stored values that nothing here reads, so no indicators, spacing or
        /// animation appear, unlike the library, which draws them.
        /// </summary>
        public bool ShowIndicators { get; set; }
        public IndicatorsShape IndicatorsShape { get; set; }
        public Color IndicatorsTintColor { get; set; }
        public Color CurrentPageIndicatorTintColor { get; set; }
        public CarouselViewOrientation Orientation { get; set; }
        public int InterPageSpacing { get; set; }
        public bool AnimateTransition { get; set; }

        static void Refresh(BindableObject bindable, object oldValue, object newValue)
        {
            var carousel = (CarouselViewControl)bindable;
            var item = carousel.ItemsSource?.Cast<object>().ElementAtOrDefault(carousel.Position);
            var template = carousel.ItemTemplate is DataTemplateSelector selector && item != null
                ? selector.SelectTemplate(item, carousel) : carousel.ItemTemplate;
            if (item == null || template == null)
            {
                carousel.Content = null;
                return;
            }
            var view = template.CreateContent() as View ?? (template.CreateContent() as ViewCell)?.View;
            if (view != null)
                view.BindingContext = item;
            carousel.Content = view;
        }
    }
}
