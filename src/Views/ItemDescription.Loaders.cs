/*
 * Declares the page's element fields and four loaders whose LoadDataTemplate serves as a
 * DataTemplate factory. Every time the carousel or a list needs an item view it calls the loader,
 * which calls back into the page through root to build a new card. root must therefore be set
 * before a template first creates content.
 */
using CarouselView.FormsPlugin.Abstractions;
using Xamarin.Forms;

namespace FashionApp.Views
{
    /// <summary>
    /// The elements InitializeComponent (ItemDescription.InitializeComponent.cs) builds, and the template loaders it
    /// hands to the carousel and lists; each loader builds its card with the page's own builder.
    /// </summary>
    public partial class ItemDescription : ContentPage
    {
        private Grid GridControl;
        private Image MainImage;
        private CustomEntry Search1;
        private ScrollView cnSrollView;
        private CarouselViewControl cvItemDescription;
        private ScrollView Sub_Stock_Images;
        private StackLayout lsSubList;
        private Label lbName;
        private Label lbStockCode;
        private Label lbPrice;
        private ScrollView Sub_Stock_Options;
        /// <summary>
        /// Spans are parts of a formatted label, not views of their own.
        /// </summary>
        private Span lbSize;
        private Span lbSizeValue;
        private StackLayout lsMicroList;
        private Button btAddToCart;
        private Label lbDescription;
        private CollectionView ColView1;

        private sealed class CarouselItemTemplateLoader
        {
            internal object[] parentValues;
            internal ItemDescription root;

            /// <summary>
            /// Builds a new template from the page on each call and returns that template's
            /// content, so each carousel item gets its own view tree.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateItemImageTemplate().CreateContent();
        }

        private sealed class SubListItemTemplateLoader
        {
            internal object[] parentValues;
            internal ItemDescription root;

            internal object LoadDataTemplate() => root.CreateSubListTemplate().CreateContent();
        }

        private sealed class MicroListItemTemplateLoader
        {
            internal object[] parentValues;
            internal ItemDescription root;

            /// <summary>
            /// The micro list's cards come from the sub-type template, not the sub-list one.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateSubTypeTemplate().CreateContent();
        }

        private sealed class SearchItemTemplateLoader
        {
            internal object[] parentValues;
            internal ItemDescription root;

            /// <summary>
            /// Unlike the other three, returns the page's built item directly, without
            /// CreateContent, so that method must return the view itself.
            /// </summary>
            internal object LoadDataTemplate() => root.LoadItemTemplate();
        }
    }
}
