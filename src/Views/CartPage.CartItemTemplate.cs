/*
 * Builds the visual tree for one cart row in code: a bordered frame holding a horizontal row with
 * a tappable product image on the left and a column of bound product labels plus a quantity
 * control strip on the right. The image tap and the three buttons forward their events to handlers
 * on root, and each button's BindingContext is bound to the row's MSID. FindResource resolves the
 * bold font name first from root's resources and then from the application's. Every call to
 * LoadDataTemplate creates a fresh, independent set of views, so each displayed item gets its own
 * controls, bindings and handler subscriptions.
 */
namespace FashionApp.Views {
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    public partial class CartPage : ContentPage {
        private sealed partial class CartItemTemplateLoader {
            /// <summary>
            /// Creates all views up front, then configures them and attaches children from the
            /// innermost outward, returning outerFrame as the row's root. Bindings use relative
            /// paths, so they resolve against whatever item is later set as the row's
            /// BindingContext.
            /// </summary>
            internal object LoadDataTemplate() {
                var outerFrame = new Frame();
                var rowLayout = new StackLayout();
                var imageFrame = new Frame();
                var productImage = new Image();
                var detailTap = new TapGestureRecognizer();
                var detailsLayout = new StackLayout();
                var txtMSID = new Label();
                var stockCodeLabel = new Label();
                var nameLabel = new Label();
                var priceLabel = new Label();
                var priceText = new FormattedString();
                var priceCaptionSpan = new Span();
                var priceSeparatorSpan = new Span();
                var priceValueSpan = new Span();
                var typeLabel = new Label();
                var subTypeLabel = new Label();
                var controlsLayout = new StackLayout();
                var GridControl = new Grid();
                var removeLayout = new StackLayout();
                var removeButton = new Button();
                var decrementLayout = new StackLayout();
                var decrementButton = new Button();
                var quantityLayout = new StackLayout();
                var quantityLabel = new Label();
                var incrementLayout = new StackLayout();
                var incrementButton = new Button();

                // Each row gets its own name scope on outerFrame, so "txtMSID" and "GridControl"
                // can be registered in every row without clashing and found by name from inside
                // that row's tree.
                var nameScope = new NameScope();
                NameScope.SetNameScope(outerFrame, nameScope);
                ((INameScope)nameScope).RegisterName("txtMSID", txtMSID);
                // StyleId is filled with the registered name only when nothing has set it yet, so
                // an existing value is kept.
                if (txtMSID.StyleId == null) txtMSID.StyleId = "txtMSID";
                ((INameScope)nameScope).RegisterName("GridControl", GridControl);
                if (GridControl.StyleId == null) GridControl.StyleId = "GridControl";

                outerFrame.BorderColor = Color.LightGray;
                outerFrame.HasShadow = true;
                // A height request of -1 leaves the frame's height to be measured from its content
                // rather than fixed.
                outerFrame.HeightRequest = -1;

                rowLayout.Orientation = StackOrientation.Horizontal;
                rowLayout.Spacing = 0.0;
                rowLayout.VerticalOptions = LayoutOptions.Start;
                rowLayout.WidthRequest = 450.0;

                imageFrame.Padding = new Thickness(0);
                imageFrame.HasShadow = false;
                imageFrame.HorizontalOptions = LayoutOptions.Start;
                imageFrame.VerticalOptions = LayoutOptions.Start;
                imageFrame.CornerRadius = 10;
                imageFrame.HeightRequest = 90.0;
                imageFrame.WidthRequest = 140.0;

                // Aspect.Fill stretches the bound image to the whole 140 by 90 frame without
                // keeping its aspect ratio, so every row's picture has the same size.
                productImage.SetBinding(Image.SourceProperty, "Src_Image");
                productImage.Aspect = Aspect.Fill;
                productImage.HorizontalOptions = LayoutOptions.FillAndExpand;
                productImage.VerticalOptions = LayoutOptions.FillAndExpand;
                // The tap recognizer sits on the image only; taps on the labels or buttons do not
                // raise root.GotoDetial.
                detailTap.Tapped += root.GotoDetial;
                productImage.GestureRecognizers.Add(detailTap);
                imageFrame.Content = productImage;
                rowLayout.Children.Add(imageFrame);

                detailsLayout.Margin = new Thickness(10, 0, 0, 0);
                detailsLayout.WidthRequest = 310.0;

                txtMSID.SetBinding(Label.TextProperty, "MSID");
                // The MSID label is never shown; it holds the item's MSID inside the row's tree
                // under the registered name "txtMSID".
                txtMSID.IsVisible = false;
                detailsLayout.Children.Add(txtMSID);

                stockCodeLabel.SetBinding(Label.TextProperty, "StockCode");
                stockCodeLabel.FontSize = 10;
                stockCodeLabel.TextColor = Color.Navy;
                // FindResource returns null when "BoldFont" is missing, and the "as string" cast
                // also gives null when the resource is not a string, leaving the label on the
                // default font family.
                stockCodeLabel.FontFamily = FindResource("BoldFont") as string;
                stockCodeLabel.IsVisible = true;
                detailsLayout.Children.Add(stockCodeLabel);

                nameLabel.SetBinding(Label.TextProperty, "Name");
                nameLabel.TextColor = Color.Black;
                nameLabel.FontSize = 15;
                detailsLayout.Children.Add(nameLabel);

                priceLabel.Margin = new Thickness(0, -7, 0, 0);
                priceLabel.TextColor = Color.FromRgb(98, 21, 59);
                priceLabel.FontSize = 12;
                priceLabel.FontFamily = FindResource("BoldFont") as string;
                priceCaptionSpan.Text = "Price";
                priceText.Spans.Add(priceCaptionSpan);
                priceSeparatorSpan.Text = " : ";
                priceText.Spans.Add(priceSeparatorSpan);
                // Only the last span is bound, so the caption and separator stay fixed; a Price of
                // 250 shows as "Price : 250".
                priceValueSpan.SetBinding(Span.TextProperty, "Price");
                priceText.Spans.Add(priceValueSpan);
                priceLabel.FormattedText = priceText;
                detailsLayout.Children.Add(priceLabel);

                typeLabel.SetBinding(Label.TextProperty, "TypeNameTitle");
                typeLabel.FontSize = 10;
                typeLabel.TextColor = Color.Black;
                typeLabel.FontFamily = FindResource("BoldFont") as string;
                typeLabel.IsVisible = true;
                detailsLayout.Children.Add(typeLabel);

                subTypeLabel.SetBinding(Label.TextProperty, "SubTypeNameTitle");
                subTypeLabel.FontSize = 10;
                subTypeLabel.TextColor = Color.Black;
                subTypeLabel.FontFamily = FindResource("BoldFont") as string;
                subTypeLabel.IsVisible = true;
                detailsLayout.Children.Add(subTypeLabel);

                controlsLayout.Orientation = StackOrientation.Horizontal;
                controlsLayout.Margin = new Thickness(0, 0, 0, 0);

                GridControl.HorizontalOptions = LayoutOptions.FillAndExpand;
                GridControl.VerticalOptions = LayoutOptions.StartAndExpand;
                GridControl.ColumnSpacing = 0.0;
                // One star row and five equal star columns split the grid width into fifths; only
                // columns 0 to 3 receive content, so column 4 stays empty and narrows the space
                // the controls occupy.
                GridControl.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                GridControl.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                GridControl.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                GridControl.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                GridControl.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                GridControl.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                Grid.SetRow(removeLayout, 0);
                Grid.SetColumn(removeLayout, 0);
                removeLayout.Orientation = StackOrientation.Horizontal;
                // Binding the button's BindingContext to "MSID" replaces the inherited item with
                // just its MSID value, so btCancelOrder receives a sender whose BindingContext is
                // that MSID rather than the whole item.
                removeButton.SetBinding(BindableObject.BindingContextProperty, "MSID");
                removeButton.BorderRadius = 6;
                removeButton.HeightRequest = 25.0;
                removeButton.WidthRequest = 70.0;
                removeButton.TextColor = Color.White;
                removeButton.BackgroundColor = Color.Gold;
                removeButton.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button));
                removeButton.Text = "Remove";
                removeButton.FontAttributes = FontAttributes.Bold;
                removeButton.Padding = new Thickness(0, 0, 0, 0);
                // The handler is subscribed separately on each row's button, so one method serves
                // every row and tells rows apart only through the sender.
                removeButton.Clicked += root.btCancelOrder;
                removeLayout.Children.Add(removeButton);
                GridControl.Children.Add(removeLayout);

                Grid.SetRow(decrementLayout, 0);
                Grid.SetColumn(decrementLayout, 1);
                decrementLayout.Orientation = StackOrientation.Horizontal;
                decrementLayout.Margin = new Thickness(25, 0, 0, 0);
                // Like the remove button, this button's context is the MSID, so btDecrement sees
                // which item to change through the sender's BindingContext.
                decrementButton.SetBinding(BindableObject.BindingContextProperty, "MSID");
                decrementButton.Margin = new Thickness(0, 0);
                decrementButton.HeightRequest = 25.0;
                decrementButton.WidthRequest = 30.0;
                decrementButton.TextColor = Color.Black;
                decrementButton.BackgroundColor = Color.FromRgb(243, 205, 165);
                decrementButton.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button));
                decrementButton.Text = "-";
                decrementButton.FontAttributes = FontAttributes.Bold;
                decrementButton.Padding = new Thickness(0, 0, 0, 0);
                decrementButton.Clicked += root.btDecrement;
                decrementLayout.Children.Add(decrementButton);
                GridControl.Children.Add(decrementLayout);

                Grid.SetRow(quantityLayout, 0);
                Grid.SetColumn(quantityLayout, 2);
                quantityLayout.Orientation = StackOrientation.Horizontal;
                quantityLayout.Margin = new Thickness(5, 0, 0, 0);
                // The quantity is shown through a one-way display binding only; this label has no
                // handler, and changes must reach the bound Quantity for the number to update.
                quantityLabel.SetBinding(Label.TextProperty, "Quantity");
                quantityLabel.HeightRequest = 22.0;
                quantityLabel.WidthRequest = 30.0;
                quantityLabel.BackgroundColor = Color.White;
                quantityLabel.HorizontalTextAlignment = TextAlignment.Center;
                quantityLabel.VerticalTextAlignment = TextAlignment.Center;
                // The label's negative right margin together with the increment column's left
                // margin of -15 pulls the "+" button back toward the quantity box, offsetting the
                // 25-unit left margin that pushes "-" away from "Remove".
                quantityLabel.Margin = new Thickness(0, 0, -7, 0);
                quantityLabel.Padding = new Thickness(0, 0, 0, 0);
                quantityLayout.Children.Add(quantityLabel);
                GridControl.Children.Add(quantityLayout);

                Grid.SetRow(incrementLayout, 0);
                Grid.SetColumn(incrementLayout, 3);
                incrementLayout.Orientation = StackOrientation.Horizontal;
                incrementLayout.Margin = new Thickness(-15, 0, 0, 0);
                // Same MSID context as the other buttons, so btIncrement resolves its item from
                // the sender as well.
                incrementButton.SetBinding(BindableObject.BindingContextProperty, "MSID");
                incrementButton.Margin = new Thickness(0, 0);
                incrementButton.HeightRequest = 25.0;
                incrementButton.WidthRequest = 30.0;
                incrementButton.TextColor = Color.Black;
                incrementButton.BackgroundColor = Color.FromRgb(217, 241, 207);
                incrementButton.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button));
                incrementButton.Text = "+";
                incrementButton.FontAttributes = FontAttributes.Bold;
                incrementButton.Padding = new Thickness(0, 0, 0, 0);
                incrementButton.Clicked += root.btIncrement;
                incrementLayout.Children.Add(incrementButton);
                GridControl.Children.Add(incrementLayout);

                // The grid is nested in controlsLayout, which sits in the details column under the
                // labels, so the controls appear beneath the subtype line.
                controlsLayout.Children.Add(GridControl);
                detailsLayout.Children.Add(controlsLayout);
                rowLayout.Children.Add(detailsLayout);
                outerFrame.Content = rowLayout;
                // The frame is the single root of this row; returning it hands over the whole
                // tree, including the name scope set on it.
                return outerFrame;
            }

            /// <summary>
            /// Looks a key up first in root's resources and then in the application's resources,
            /// returning the first match or null. A key defined in both places resolves to root's
            /// value, and a null root, Application.Current or resource dictionary is skipped rather
            /// than throwing.
            /// </summary>
            private object FindResource(string key) {
                object value;
                if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out value))
                    return value;
                // Reached only when root has no entry for the key, so application-wide resources
                // act as the fallback.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                return null;
            }
        }
    }
}
