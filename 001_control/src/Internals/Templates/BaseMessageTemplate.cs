/*
 * Builds the shared layout of an incoming message row and restyles it whenever a chat is assigned.
 * The constructor puts the avatar in the first column, then author-and-timestamp over a hidden
 * message border in the second column, with a suggestions list below. Setting a non-null Chat runs
 * the virtual SetStyle, which binds each part's visibility and lets derived templates style their
 * own parts. Setting ActualMessageView places the given view in the message border, which stays
 * hidden until a derived template shows it.
 */
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Chat.Helpers;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// Base of the incoming message templates: the author's avatar beside the author name and timestamp,
    /// the message itself (<see cref="ActualMessageView"/>, given by the derived template) and the message's suggestions.
    /// </summary>
    public class BaseMessageTemplate : ContentView
    {
        /// <summary>
        /// Identifies the <see cref="Chat"/> bindable property; the template selector sets it on each template.
        /// </summary>
        public static readonly BindableProperty ChatProperty =
            BindableProperty.Create(nameof(Chat), typeof(SfChat), typeof(BaseMessageTemplate), null, propertyChanged: OnChatChanged);

        /// <summary>
        /// Identifies the <see cref="ActualMessageView"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ActualMessageViewProperty =
            BindableProperty.Create(nameof(ActualMessageView), typeof(View), typeof(BaseMessageTemplate), null, propertyChanged: OnActualMessageViewChanged);

        /// <summary>
        /// Internal so derived templates can show and style these parts in their SetStyle
        /// overrides; for example, each one sets actualMessageBorder.IsVisible.
        /// </summary>
        internal SfGrid mainGrid;
        internal SfGrid fullMessageView;
        internal SfStackLayout authorAndTimestampView;
        internal SfBorder actualMessageBorder;
        internal IncomingMessageAvatarView IncomingMessageAvatarView;
        internal IncomingMessageAuthorView IncomingMessageAuthorView;
        internal IncomingMessageTimestampView IncomingMessageTimestampView;
        internal SuggestionsListView suggestionView;

        public BaseMessageTemplate()
        {
            // Added in the base constructor, which runs before a derived template's
            // InitializeComponent, so the converter is already in Resources when that markup
            // loads.
            this.Resources.Add("TextMessageViewVisibilityConverter", new TextMessageViewVisibilityConverter());
            // Columns are avatar (Auto), message (Auto), then a Star column that takes the
            // leftover width, so the message column shrinks to its content and the row sits at the
            // left edge. Row 0 holds the avatar and message, and row 1 holds the suggestions.
            this.mainGrid = new SfGrid
            {
                Padding = new Thickness(16, 0, 16, 0),
                ColumnSpacing = 8,
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                },
            };

            // End alignment puts the avatar at the bottom of row 0, level with the end of the
            // message rather than with the author line.
            this.IncomingMessageAvatarView = new IncomingMessageAvatarView { VerticalOptions = LayoutOptions.End };
            this.IncomingMessageAuthorView = new IncomingMessageAuthorView();
            this.IncomingMessageTimestampView = new IncomingMessageTimestampView();
            this.authorAndTimestampView = new SfStackLayout { Orientation = StackOrientation.Horizontal, Spacing = 8, Margin = new Thickness(0, 0, 0, 4) };
            this.authorAndTimestampView.Children.Add(this.IncomingMessageAuthorView);
            this.authorAndTimestampView.Children.Add(this.IncomingMessageTimestampView);
            // Starts hidden, with no stroke or fill; derived templates set IsVisible in SetStyle,
            // and their inner borders carry the shape and background.
            this.actualMessageBorder = new SfBorder { StrokeThickness = 0, Stroke = Colors.Transparent, Background = Colors.Transparent, IsVisible = false };
            this.fullMessageView = new SfGrid
            {
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                },
            };
            this.fullMessageView.Children.Add(this.authorAndTimestampView);
            this.fullMessageView.Children.Add(this.actualMessageBorder);
            Grid.SetRow(this.actualMessageBorder, 1);
            this.suggestionView = new SuggestionsListView { Margin = new Thickness(0, 8, 0, 0) };

            this.mainGrid.Children.Add(this.IncomingMessageAvatarView);
            this.mainGrid.Children.Add(this.fullMessageView);
            this.mainGrid.Children.Add(this.suggestionView);
            Grid.SetColumn(this.fullMessageView, 1);
            // The suggestions go under the message in column 1, leaving row 1 of column 0 empty,
            // so they line up with the bubble and not with the avatar.
            Grid.SetRow(this.suggestionView, 1);
            Grid.SetColumn(this.suggestionView, 1);
            this.Content = this.mainGrid;
        }

        /// <summary>
        /// Gets or sets the chat that shows the message.
        /// </summary>
        public SfChat Chat
        {
            // TimestampFormatConverter finds this value by walking up from a timestamp view's
            // parents, so the incoming timestamp format comes from the chat set here.
            get { return (SfChat)this.GetValue(ChatProperty); }
            set { this.SetValue(ChatProperty, value); }
        }

        /// <summary>
        /// Gets or sets the view of the message itself.
        /// </summary>
        public View ActualMessageView
        {
            get { return (View)this.GetValue(ActualMessageViewProperty); }
            set { this.SetValue(ActualMessageViewProperty, value); }
        }

        /// <summary>
        /// Binds the parts to the chat's settings and styles; derived templates style their own message view.
        /// </summary>
        protected virtual void SetStyle()
        {
            // Each binding passes the bound message (path ".") as the value and this template as
            // the converter parameter, so the converter gets both the message and the template.
            this.IncomingMessageAvatarView.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", converter: new AvatarViewVisibilityConverter(), converterParameter: this));
            this.IncomingMessageAuthorView.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", converter: new AuthorNameVisibilityConverter(), converterParameter: this));
            this.IncomingMessageTimestampView.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", converter: new TimestampVisibilityConverter(), converterParameter: this));
            this.suggestionView.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", converter: new SuggestionViewVisibilityConverter(), converterParameter: this));
            this.IncomingMessageAuthorView.SetStyle(this.Chat);
            this.IncomingMessageTimestampView.SetStyle(this.Chat);
            this.suggestionView.DefineTemplateAndSetStyle(this.Chat);
        }

        private static void OnChatChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Only a non-null chat triggers styling, because SetStyle and its overrides read
            // this.Chat.ChatStyle; setting Chat back to null leaves the earlier bindings in place.
            if (newValue != null)
            {
                (bindable as BaseMessageTemplate).SetStyle();
            }
        }

        /// <summary>
        /// A null or non-View value empties the border.
        /// </summary>
        private static void OnActualMessageViewChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as BaseMessageTemplate).actualMessageBorder.Content = newValue as View;
        }
    }
}
