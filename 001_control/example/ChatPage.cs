/*
 * Builds a page whose only content is an SfChat, set up in code, with its data and commands bound
 * to the view model passed in. The view model becomes the page's BindingContext, so each
 * SetBinding path resolves against it and the chat follows its property changes. Gesture and
 * button events are handled here only to rewrite the page title, so each interaction shows up
 * there.
 */
using Syncfusion.Maui.Chat;
using Syncfusion.Maui.ListView;

namespace ChatExample
{
    /// <summary>
    /// A page with one SfChat bound to the example's conversation; taps, long presses and swipes are reported in the title.
    /// </summary>
    public class ChatPage : ContentPage
    {
        public ChatPage(ChatViewModel viewModel)
        {
            this.Title = "Chat example";
            this.BindingContext = viewModel;
            this.Chat = new SfChat
            {
                ShowTimeBreak = true,
                ShowOutgoingMessageAvatar = true,
                ShowOutgoingMessageAuthorName = true,
                AllowSwiping = true,
                LoadMoreBehavior = LoadMoreOption.Auto,
                ShowAttachmentButton = true,
                AllowMultilineInput = false,
            };
            // Each path is a view model property name taken with nameof, so renaming a property
            // there keeps these bindings in step.
            this.Chat.SetBinding(SfChat.CurrentUserProperty, new Binding(nameof(ChatViewModel.CurrentUser)));
            this.Chat.SetBinding(SfChat.MessagesProperty, new Binding(nameof(ChatViewModel.Messages)));
            this.Chat.SetBinding(SfChat.SuggestionsProperty, new Binding(nameof(ChatViewModel.Suggestions)));
            this.Chat.SetBinding(SfChat.TypingIndicatorProperty, new Binding(nameof(ChatViewModel.TypingIndicator)));
            this.Chat.SetBinding(SfChat.ShowTypingIndicatorProperty, new Binding(nameof(ChatViewModel.ShowTypingIndicator)));
            this.Chat.SetBinding(SfChat.SendMessageCommandProperty, new Binding(nameof(ChatViewModel.SendMessageCommand)));
            this.Chat.SetBinding(SfChat.LoadMoreCommandProperty, new Binding(nameof(ChatViewModel.LoadMoreCommand)));
            this.Chat.SetBinding(SfChat.IsLazyLoadingProperty, new Binding(nameof(ChatViewModel.IsLazyLoading)));
            this.Chat.EndSwipeTemplate = new DataTemplate(() => new Label { Text = "Swiped" });
            // Only text messages carry Text through this cast. For a card or other kind the
            // as-cast yields null and the title ends after the colon, e.g. "Tapped: ".
            this.Chat.MessageTapped += (s, e) => this.Title = $"Tapped: {(e.Message as ITextMessage)?.Text}";
            this.Chat.MessageLongPressed += (s, e) => this.Title = $"Long-pressed: {(e.Message as ITextMessage)?.Text}";
            this.Chat.MessageDoubleTapped += (s, e) => this.Title = $"Double-tapped: {(e.Message as ITextMessage)?.Text}";
            this.Chat.SwipeEnded += (s, e) => this.Title = $"Swiped: {(e.Message as ITextMessage)?.Text}";
            this.Chat.AttachmentButtonClicked += (s, e) => this.Title = "Attachment button clicked";
            // Reads Text without a cast, unlike the handlers above.
            this.Chat.ImageTapped += (s, e) => this.Title = $"Image tapped: {e.Message.Text}";
            this.Content = this.Chat;
        }

        /// <summary>
        /// Getter-only: set once in the constructor and exposed so code outside the page can reach
        /// the control.
        /// </summary>
        public SfChat Chat { get; }
    }
}
