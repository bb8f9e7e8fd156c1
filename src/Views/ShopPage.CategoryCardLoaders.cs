/*
 * Builds, in code, the view tree for one category card on ShopPage: a shadowed,
 * light-gray-bordered frame holding a vertical stack with a rounded 200 by 160 image on top and a
 * text block under it. Two nested loader classes each expose LoadDataTemplate, which returns a
 * newly built cardFrame whose image and labels are bound by property name to whatever object
 * becomes that card's BindingContext. Both wire taps on the card to root.Goto_ItemDetail, so root
 * has to be assigned before the first call. The two builders differ only in that
 * CategoryCardTemplateLoader also registers cardFrame under a name and gives it a StyleId.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FashionApp.Views {
    public partial class ShopPage : global::Xamarin.Forms.ContentPage {
        
        private sealed partial class CategoryCardTemplateLoader {
            
            /// <summary>
            /// Nothing is cached between calls: each call creates its own controls, tap recognizer
            /// and name scope, and returns cardFrame as the root of that new tree.
            /// </summary>
            internal object LoadDataTemplate() {
                global::Xamarin.Forms.TapGestureRecognizer tapGesture = new global::Xamarin.Forms.TapGestureRecognizer();
                global::Xamarin.Forms.Image itemImage = new global::Xamarin.Forms.Image();
                global::Xamarin.Forms.Frame imageFrame = new global::Xamarin.Forms.Frame();
                global::Xamarin.Forms.Label idLabel = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Label nameLabel = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.StackLayout textLayout = new global::Xamarin.Forms.StackLayout();
                global::Xamarin.Forms.StackLayout cardLayout = new global::Xamarin.Forms.StackLayout();
                global::Xamarin.Forms.Frame cardFrame = new global::Xamarin.Forms.Frame();
                // A fresh NameScope per call keeps the registered names local to one card. A
                // single scope shared across cards would be asked to register the same names again
                // for every card after the first, which a scope does not allow.
                global::Xamarin.Forms.Internals.NameScope nameScope = new global::Xamarin.Forms.Internals.NameScope();
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(cardFrame, nameScope);
                ((global::Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("OkYar", cardFrame);
                // StyleId is filled with the registered name only when nothing has set it already,
                // so an existing StyleId is kept.
                if ((cardFrame.StyleId == null)) {
                    cardFrame.StyleId = "OkYar";
                }
                ((global::Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("txtSCateID", idLabel);
                if ((idLabel.StyleId == null)) {
                    idLabel.StyleId = "txtSCateID";
                }
                cardFrame.SetValue(global::Xamarin.Forms.Frame.BorderColorProperty, global::Xamarin.Forms.Color.LightGray);
                cardFrame.SetValue(global::Xamarin.Forms.Frame.HasShadowProperty, true);
                cardLayout.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Vertical);
                // Zero spacing puts the text block directly under the image frame with no gap.
                cardLayout.SetValue(global::Xamarin.Forms.StackLayout.SpacingProperty, 0.0);
                cardLayout.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
                // The 200 width matches imageFrame's width request below, so the text column lines
                // up with the image.
                cardLayout.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 200.0);
                // The handler is bound to the root instance while the card is built, so root must
                // already be set here or building the card fails at this step.
                tapGesture.Tapped += new global::System.EventHandler(root.Goto_ItemDetail);
                // The recognizer is attached to cardLayout, the frame's content, not to cardFrame
                // itself, so cardLayout is the view it reports taps for.
                cardLayout.GestureRecognizers.Add(tapGesture);
                // Zero padding removes the frame's default inner padding so the image runs to the
                // rounded edges.
                imageFrame.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0.0));
                imageFrame.SetValue(global::Xamarin.Forms.Frame.HasShadowProperty, false);
                imageFrame.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
                imageFrame.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
                // CornerRadius takes a float, hence 10f while the size requests below are doubles.
                imageFrame.SetValue(global::Xamarin.Forms.Frame.CornerRadiusProperty, 10f);
                imageFrame.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 160.0);
                imageFrame.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 200.0);
                // Bindings name a property path that is looked up on the card's BindingContext. If
                // the bound item has no Src_Image property, the image simply stays empty instead
                // of throwing.
                itemImage.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding("Src_Image"));
                // Aspect.Fill stretches the picture to exactly 200 by 160, so an image with
                // another ratio is distorted instead of cropped.
                itemImage.SetValue(global::Xamarin.Forms.Image.AspectProperty, global::Xamarin.Forms.Aspect.Fill);
                itemImage.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
                itemImage.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
                imageFrame.SetValue(global::Xamarin.Forms.ContentView.ContentProperty, itemImage);
                cardLayout.Children.Add(imageFrame);
                // Thickness(10, 0, 0, 0) is left, top, right, bottom, so only the left side gets a
                // 10-unit margin.
                textLayout.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(10.0, 0.0, 0.0, 0.0));
                textLayout.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
                // The ID label is bound but hidden. It keeps the item's SCateID on the card as
                // text, which can be looked up by the name txtSCateID in this card's scope without
                // being shown.
                idLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("SCateID"));
                idLabel.SetValue(global::Xamarin.Forms.VisualElement.IsVisibleProperty, false);
                textLayout.Children.Add(idLabel);
                // The name is the only visible text on the card, drawn black at size 15 under the
                // image.
                nameLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("Name"));
                nameLabel.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Black);
                nameLabel.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 15.0);
                textLayout.Children.Add(nameLabel);
                cardLayout.Children.Add(textLayout);
                cardFrame.SetValue(global::Xamarin.Forms.ContentView.ContentProperty, cardLayout);
                // The caller receives an object, but it is always the Frame built above, with the
                // whole card as its content.
                return cardFrame;
            }
        }
        
        private sealed class PlainCategoryCardTemplateLoader {
            
            internal object[] parentValues;
            
            /// <summary>
            /// The page whose Goto_ItemDetail receives taps on every card this loader builds; it
            /// must be set before LoadDataTemplate runs.
            /// </summary>
            internal ShopPage root;
            
            /// <summary>
            /// The constructor sets nothing, so parentValues and root stay null until assigned.
            /// </summary>
            public PlainCategoryCardTemplateLoader() {
            }
            
            /// <summary>
            /// Builds the same card as CategoryCardTemplateLoader.LoadDataTemplate, except that cardFrame is not registered
            /// under a name and gets no StyleId here.
            /// </summary>
            internal object LoadDataTemplate() {
                global::Xamarin.Forms.TapGestureRecognizer tapGesture = new global::Xamarin.Forms.TapGestureRecognizer();
                global::Xamarin.Forms.Image itemImage = new global::Xamarin.Forms.Image();
                global::Xamarin.Forms.Frame imageFrame = new global::Xamarin.Forms.Frame();
                global::Xamarin.Forms.Label idLabel = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Label nameLabel = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.StackLayout textLayout = new global::Xamarin.Forms.StackLayout();
                global::Xamarin.Forms.StackLayout cardLayout = new global::Xamarin.Forms.StackLayout();
                global::Xamarin.Forms.Frame cardFrame = new global::Xamarin.Forms.Frame();
                global::Xamarin.Forms.Internals.NameScope nameScope = new global::Xamarin.Forms.Internals.NameScope();
                // The scope is still attached to cardFrame, so names registered in it are looked
                // up through the card's root even though the frame itself has no name.
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(cardFrame, nameScope);
                ((global::Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("txtSCateID", idLabel);
                if ((idLabel.StyleId == null)) {
                    idLabel.StyleId = "txtSCateID";
                }
                cardFrame.SetValue(global::Xamarin.Forms.Frame.BorderColorProperty, global::Xamarin.Forms.Color.LightGray);
                cardFrame.SetValue(global::Xamarin.Forms.Frame.HasShadowProperty, true);
                cardLayout.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Vertical);
                cardLayout.SetValue(global::Xamarin.Forms.StackLayout.SpacingProperty, 0.0);
                cardLayout.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
                cardLayout.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 200.0);
                // As in the other builder, the handler is taken from root at build time, so a
                // missing root stops the card from being built here.
                tapGesture.Tapped += new global::System.EventHandler(root.Goto_ItemDetail);
                cardLayout.GestureRecognizers.Add(tapGesture);
                imageFrame.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0.0));
                imageFrame.SetValue(global::Xamarin.Forms.Frame.HasShadowProperty, false);
                imageFrame.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
                imageFrame.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
                imageFrame.SetValue(global::Xamarin.Forms.Frame.CornerRadiusProperty, 10f);
                imageFrame.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 160.0);
                imageFrame.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 200.0);
                itemImage.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding("Src_Image"));
                itemImage.SetValue(global::Xamarin.Forms.Image.AspectProperty, global::Xamarin.Forms.Aspect.Fill);
                itemImage.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
                itemImage.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
                imageFrame.SetValue(global::Xamarin.Forms.ContentView.ContentProperty, itemImage);
                cardLayout.Children.Add(imageFrame);
                textLayout.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(10.0, 0.0, 0.0, 0.0));
                textLayout.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
                // Same binding paths as the other builder: SCateID for the hidden label, Name and
                // Src_Image for the visible parts.
                idLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("SCateID"));
                idLabel.SetValue(global::Xamarin.Forms.VisualElement.IsVisibleProperty, false);
                textLayout.Children.Add(idLabel);
                nameLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("Name"));
                nameLabel.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Black);
                nameLabel.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 15.0);
                textLayout.Children.Add(nameLabel);
                cardLayout.Children.Add(textLayout);
                cardFrame.SetValue(global::Xamarin.Forms.ContentView.ContentProperty, cardLayout);
                // Each call returns a separate card tree, so one loader can serve any number of
                // items.
                return cardFrame;
            }
        }
        
        private sealed partial class cx {
            
            /// <summary>
            /// Declared with the same shape as the loaders' fields but not read by any code in this
            /// file.
            /// </summary>
            internal object[] parentValues;
            
            internal ShopPage root;
            
            /// <summary>
            /// The constructor sets nothing, so parentValues and root start out null.
            /// </summary>
            public cx() {
            }
        }
    }
}
