/*
 * Builds the card view for one subcategory entry on the shop page. Each card is a bordered Frame
 * around a vertical stack holding a rounded 200 by 160 image and a text block. The card's content
 * comes from bindings on its BindingContext: Src_Image feeds the image, Name feeds the visible
 * label and SCateID feeds a hidden label. A tap on the stack raises Goto_ItemDetail. Each card
 * gets its own name scope holding the hidden label, so a lookup of "txtSCateID" finds the label
 * inside that card.
 */
namespace FashionApp.Views {
    using Xamarin.Forms;

    public partial class ShopPage : ContentPage {

        private View CreateSubCategoryItem() {
            var tapGesture = new TapGestureRecognizer();
            // Every call creates a new recognizer, so each card has its own handler hookup that
            // points at the same page method.
            tapGesture.Tapped += Goto_ItemDetail;

            var image = new Image {
                Aspect = Aspect.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Bindings here are only property paths. They take effect once the card gets a
            // BindingContext, so the view can be built before any data exists.
            image.SetBinding(Image.SourceProperty, "Src_Image");

            var imageFrame = new Frame {
                Padding = new Thickness(0),
                HasShadow = false,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                CornerRadius = 10f,
                HeightRequest = 160,
                WidthRequest = 200,
                Content = image
            };

            // This label is never shown. It exists so the subcategory ID travels with the card
            // through data binding, and it is reachable by name through the card's scope.
            var txtSCateID = new Label {
                StyleId = "txtSCateID",
                IsVisible = false
            };
            txtSCateID.SetBinding(Label.TextProperty, "SCateID");

            var nameLabel = new Label {
                TextColor = Color.Black,
                FontSize = 15
            };
            nameLabel.SetBinding(Label.TextProperty, "Name");

            var textStack = new StackLayout {
                Margin = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Center
            };
            textStack.Children.Add(txtSCateID);
            textStack.Children.Add(nameLabel);

            var cardStack = new StackLayout {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 200
            };
            // The recognizer sits on the inner stack, not on the outer frame, so a tap on the
            // image or on the text counts, but a tap on the frame's padding does not.
            cardStack.GestureRecognizers.Add(tapGesture);
            cardStack.Children.Add(imageFrame);
            cardStack.Children.Add(textStack);

            var card = new Frame {
                BorderColor = Color.LightGray,
                HasShadow = true,
                Content = cardStack
            };

            // Every card gets a new scope, so each card can register the same name "txtSCateID"
            // without mixing up its label with another card's label.
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(card, nameScope);
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("txtSCateID", txtSCateID);

            return card;
        }

        /// <summary>
        /// Builds exactly the same tree, sizes and bindings as CreateSubCategoryItem, so a change
        /// to either layout has to be made in both to keep the cards alike.
        /// </summary>
        private View CreateSubCategoryItemAlternate() {
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += Goto_ItemDetail;

            var image = new Image {
                Aspect = Aspect.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            image.SetBinding(Image.SourceProperty, "Src_Image");

            var imageFrame = new Frame {
                Padding = new Thickness(0),
                HasShadow = false,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                CornerRadius = 10f,
                HeightRequest = 160,
                WidthRequest = 200,
                Content = image
            };

            var txtSCateID = new Label {
                StyleId = "txtSCateID",
                IsVisible = false
            };
            txtSCateID.SetBinding(Label.TextProperty, "SCateID");

            var nameLabel = new Label {
                TextColor = Color.Black,
                FontSize = 15
            };
            nameLabel.SetBinding(Label.TextProperty, "Name");

            var textStack = new StackLayout {
                Margin = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Center
            };
            textStack.Children.Add(txtSCateID);
            textStack.Children.Add(nameLabel);

            var cardStack = new StackLayout {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 200
            };
            cardStack.GestureRecognizers.Add(tapGesture);
            cardStack.Children.Add(imageFrame);
            cardStack.Children.Add(textStack);

            var card = new Frame {
                BorderColor = Color.LightGray,
                HasShadow = true,
                Content = cardStack
            };

            // As in the first method, this scope is private to this card, so the name lookup finds
            // this card's hidden ID label.
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(card, nameScope);
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("txtSCateID", txtSCateID);

            return card;
        }
    }
}
