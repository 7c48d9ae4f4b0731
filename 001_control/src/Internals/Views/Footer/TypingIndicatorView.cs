/*
 * Builds the indicator row from a horizontal stack of overlapping avatars and a label, placed in a
 * two-column grid. The avatars bind to TypingIndicator.Authors and the label to
 * TypingIndicator.Text, both through the view's BindingContext. Colours and fonts bind to the
 * chat's ChatStyle, so they follow style changes live. After construction, visibility changes go
 * through ChangeTypingIndicatorViewVisibility, which also sets the height and scrolls the chat.
 */
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Chat.Helpers;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// The typing indicator shown below the last message: the typing authors' avatars and the indicator's text.
    /// </summary>
    public class TypingIndicatorView : ContentView
    {
        /// <summary>
        /// Kept so ChangeTypingIndicatorViewVisibility can read TypingIndicator and
        /// TypingIndicatorViewHeight and can call ScrollToBottom.
        /// </summary>
        private readonly SfChat chat;

        /// <summary>
        /// Initializes a new instance of the <see cref="TypingIndicatorView"/> class.
        /// </summary>
        /// <param name="chat">The chat that shows the indicator.</param>
        public TypingIndicatorView(SfChat chat)
        {
            this.chat = chat;
            // Starts hidden when ShowTypingIndicator is false; the height stays unset until
            // ChangeTypingIndicatorViewVisibility runs.
            this.IsVisible = chat.ShowTypingIndicator;
            // Spacing of -8 makes each 24-wide avatar overlap the previous one by 8, so three
            // authors take 24 + 16 + 16 = 56 units.
            var authors = new SfStackLayout { Orientation = StackOrientation.Horizontal, Spacing = -8, VerticalOptions = LayoutOptions.Center };
            // Has no explicit source, so it resolves against the inherited BindingContext; the
            // stack creates one avatar per author.
            authors.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("TypingIndicator.Authors"));
            BindableLayout.SetItemTemplate(authors, new DataTemplate(() =>
            {
                // CornerRadius 12 on a 24 by 24 view draws a full circle.
                var avatarView = new AvatarView { ContentType = Core.ContentType.Custom, HeightRequest = 24, WidthRequest = 24, CornerRadius = 12 };
                avatarView.SetBinding(Core.SfAvatarView.ImageSourceProperty, new Binding(nameof(Author.Avatar)));
                return avatarView;
            }));

            var label = new SfLabel { VerticalOptions = LayoutOptions.Center, CharacterSpacing = 0.25 };
            label.SetBinding(Label.TextProperty, new Binding("TypingIndicator.Text"));
            // Colour, font family, size and attributes come from ChatStyle, so restyling the chat
            // updates the label without rebuilding it.
            label.SetBinding(Label.TextColorProperty, new Binding("TypingIndicatorTextColor", source: chat.ChatStyle));
            label.SetBinding(Label.FontFamilyProperty, new Binding("TypingIndicatorFontFamily", source: chat.ChatStyle));
            label.SetBinding(Label.FontSizeProperty, new Binding("TypingIndicatorFontSize", source: chat.ChatStyle));
            label.SetBinding(Label.FontAttributesProperty, new Binding("TypingIndicatorFontAttributes", source: chat.ChatStyle));

            // The Auto column shrinks to the avatars' width, and the star column gives the label
            // the rest of the row.
            var grid = new SfGrid
            {
                Padding = new Thickness(16, 0, 16, 0),
                ColumnSpacing = 8,
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                },
            };
            grid.SetBinding(VisualElement.BackgroundProperty, new Binding("TypingIndicatorBackground", source: chat.ChatStyle));
            grid.Children.Add(authors);
            grid.Children.Add(label);
            // The authors stay in the default column 0, so only the label needs an explicit
            // column.
            Grid.SetColumn(label, 1);
            this.Content = grid;
            // Gives screen readers one fixed name for the whole row.
            SemanticProperties.SetDescription(this, "Typing indicator");
        }

        /// <summary>
        /// Shows or hides the indicator; it takes the chat's indicator height while shown and a typing indicator is set.
        /// </summary>
        internal void ChangeTypingIndicatorViewVisibility(bool visible)
        {
            this.IsVisible = visible;
            // The height collapses to 0 when the view is hidden and also when no TypingIndicator
            // is set, so a visible view with nothing to show takes no space.
            this.HeightRequest = visible && this.chat.TypingIndicator != null ? this.chat.TypingIndicatorViewHeight : 0d;
            if (visible)
            {
                // Scrolls so that the newly shown indicator below the last message is on screen.
                this.chat.ScrollToBottom();
            }
        }
    }
}
