/*
 * Builds the item template for the suggestion list and sends taps on its items to the chat.
 * DefineTemplateAndSetStyle stores the chat and sets a template that wraps each Suggestion's Image
 * and Text in a rounded border whose colors and fonts are bound to the chat's ChatStyle. When an
 * item is tapped, the handler checks the view's BindingContext to tell chat-level (Outline)
 * suggestions from message-level (Inline) ones. It raises the selection through the chat, then
 * either clears the chat's suggestions or removes and refreshes the owning message.
 * DefineTemplateAndSetStyle must run before items render, because the tap handler needs the stored
 * chat.
 */
using Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.Chat.Helpers;
using Syncfusion.Maui.Core;


namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// A class representing the SuggestionListView.
    /// </summary>
    public partial class SuggestionsListView : ScrollView
    {
        #region Fields

        /// <summary>
        /// These fields are overwritten each time the template builds an item, so they hold only
        /// the views of the most recently created item.
        /// </summary>
        SfBorder? suggestionItemBorder;

        SfAvatarView? image;

        SfGrid? suggestionItemView;

        #endregion

        #region Property

        /// <summary>
        /// Property to get the chat.
        /// </summary>
        private SfChat? chat;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SuggestionsListView"/> class.
        /// </summary>
        public SuggestionsListView()
        {
            this.InitializeComponent();
            SemanticProperties.SetDescription(this, "Suggestions");
        }

        #region Public Methods

        internal void DefineTemplateAndSetStyle(SfChat chat)
        {
            // Kept so that taps on inline suggestions can still reach the chat, since the
            // BindingContext there is a message and not the chat.
            this.chat = chat;

            suggestionsList.SetBinding(BackgroundProperty, new Binding(nameof(chat.ChatStyle.SuggestionListBackground), source: chat.ChatStyle));

            // The factory runs once per suggestion item, so every item gets its own border, grid,
            // avatar and label.
            var suggestionsDataTemplate = new DataTemplate(() =>
            {
#pragma warning disable CS8601
                suggestionItemBorder = new SfBorder
                {
                    StrokeShape = new RoundRectangle
                    {
                        CornerRadius = 49
                    }
                };

                suggestionItemView = new SfGrid
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(16, 6, 16, 6),
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition{ Width = GridLength.Auto },
                        new ColumnDefinition{ Width = GridLength.Star }
                    }
                };
#pragma warning restore CS8601


                // The avatar is fixed at 24 by 24 with no stroke or background, so only the bound
                // image shows, with 8 units of space before the text.
                image = new SfAvatarView
                {
                    Margin = new Thickness(0, 0, 8, 0),
                };
                image.SetBinding(SfAvatarView.ImageSourceProperty, new Binding(nameof(Suggestion.Image)));
                image.ContentType = ContentType.AvatarCharacter;
                image.WidthRequest = 24;
                image.HeightRequest = 24;
                image.StrokeThickness = 0;
                image.Stroke = Colors.Transparent;
                image.Background = Colors.Transparent;

                var label = new SfLabel()
                {
                    CharacterSpacing = 0.1,
                };

                label.SetBinding(Label.TextProperty, new Binding(nameof(Suggestion.Text)));
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.VerticalTextAlignment = TextAlignment.Center;
                label.VerticalOptions = LayoutOptions.Center;
                label.HorizontalOptions = LayoutOptions.Center;

                suggestionItemBorder?.SetBinding(Border.StrokeProperty, new Binding(nameof(chat.ChatStyle.SuggestionListItemStroke), source: chat.ChatStyle));
                // The "." binding passes the whole suggestion item to the converter, which decides
                // whether the avatar is shown.
                image.SetBinding(IsVisibleProperty, new Binding(".", converter: new SuggestionItemImageVisibilityConverter()));
                label.SetBinding(Label.TextColorProperty, new Binding(nameof(chat.ChatStyle.SuggestionListItemTextColor), source: chat.ChatStyle));
                label.SetBinding(Label.FontAttributesProperty, new Binding(nameof(chat.ChatStyle.SuggestionListItemFontAttributes), source: chat.ChatStyle));
                label.SetBinding(Label.FontSizeProperty, new Binding(nameof(chat.ChatStyle.SuggestionListItemFontSize), source: chat.ChatStyle));
                label.SetBinding(Label.FontFamilyProperty, new Binding(nameof(chat.ChatStyle.SuggestionListItemFontFamily), source: chat.ChatStyle));
                suggestionItemBorder?.SetBinding(VisualElement.BackgroundProperty, new Binding(nameof(chat.ChatStyle.SuggestionListItemBackground), source: chat.ChatStyle));

                suggestionItemView.Children.Add(image);
                suggestionItemView.Children.Add(label);

                // Column 0 is auto-sized for the avatar, and the star-sized column 1 gives the
                // label the rest of the width.
                Grid.SetColumn(image, 0);
                Grid.SetColumn(label, 1);

                if (suggestionItemBorder != null)
                {
                    suggestionItemBorder.Content = suggestionItemView;
                    // The recognizer sits on the border, so the whole pill responds to taps, and
                    // its sender is the border whose BindingContext is the tapped suggestion.
                    var tapGestureRecognizer = new TapGestureRecognizer();
                    tapGestureRecognizer.Tapped += this.OnSuggestionViewItemTapped;
                    suggestionItemBorder.GestureRecognizers.Add(tapGestureRecognizer);
                }


                // The border is always assigned above, so the null-forgiving return only quiets
                // the nullable check.
                return suggestionItemBorder!;
            });

            BindableLayout.SetItemTemplate(suggestionsList, suggestionsDataTemplate);
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Handles the suggestion tapped event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="TappedEventArgs"/> instance containing the event data.</param>
        private void OnSuggestionViewItemTapped(object? sender, TappedEventArgs e)
        {
            // This is the outline case: the view is bound to the chat itself, and the chat holds
            // at least one suggestion item.
            if (BindingContext is SfChat chat && chat.Suggestions != null && chat.Suggestions.Items.Count > 0)
            {
                // When the selection call returns true, setting Suggestions to null clears the
                // chat-level suggestion list.
                if (chat.RaiseSuggestionItemSelected(SuggestionType.Outline, (sender as SfBorder)?.BindingContext, null))
                {
                    chat.Suggestions = null;
                }
            }
            else if (this.chat != null && this.chat.RaiseSuggestionItemSelected(SuggestionType.Inline, (sender as SfBorder)?.BindingContext, BindingContext as MessageBase))
            {
                // This is the inline case: BindingContext is the message that owns the
                // suggestions. The message is removed only when it asks to hide after selection
                // and has no content left.
                var message = BindingContext as ITextMessage;
                if (message != null && message.HideAfterSelection && IsMessageEmpty(BindingContext))
                {
                    this.chat.Messages.Remove(message);
                }
                // After a possible removal, the message's position in the displayed items is
                // looked up, and that single row is refreshed.
                var index = this.chat.ChatListView.DataSource.DisplayItems.IndexOf(message);
                this.chat.ChatListView.RefreshItem(index, index, true);
            }
        }
        #endregion

        /// <summary>
        /// The specific message types are matched before TextMessage, so the TextMessage arm
        /// applies only to messages not matched above. For example, an ImageMessage with a Source
        /// and empty Text is not empty, while date picker, time picker and calendar messages never
        /// count as empty.
        /// </summary>
        private bool IsMessageEmpty(object message)
        {
            return message switch
            {
                CardMessage cardMessage => string.IsNullOrEmpty(cardMessage.Text) && (cardMessage.Cards == null || cardMessage.Cards.Count == 0),
                ImageMessage imageMessage => imageMessage.Source == null && string.IsNullOrEmpty(imageMessage.Text),
                HyperlinkMessage hyperlinkMessage => hyperlinkMessage.Url == null && string.IsNullOrEmpty(hyperlinkMessage.Text),
                DatePickerMessage or TimePickerMessage or CalendarMessage => false,
                TextMessage textMessage => string.IsNullOrEmpty(textMessage.Text),
                _ => false,
            };
        }

    }
}
