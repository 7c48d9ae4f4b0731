/*
 * Builds the shared layout of an outgoing message row and restyles it whenever a chat is assigned.
 * A single-row grid has an empty Star column first, then author-and-timestamp over the message
 * border, then the avatar, so the row sits against the right edge. Setting a non-null Chat runs
 * the virtual SetStyle, which binds each part's visibility to the message and this template.
 * Setting OutgoingActualMessageView places the given view in the message border. There is no
 * suggestions list, and derived templates must show the border themselves.
 */
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Chat.Helpers;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// Base of the outgoing message templates: the author name and timestamp above the message
    /// (<see cref="OutgoingActualMessageView"/>, given by the derived template), and the current user's avatar beside it.
    /// </summary>
    public class OutgoingMessageTemplate : ContentView
    {
        /// <summary>
        /// Identifies the <see cref="Chat"/> bindable property; the template selector sets it on each template.
        /// </summary>
        public static readonly BindableProperty ChatProperty =
            BindableProperty.Create(nameof(Chat), typeof(SfChat), typeof(OutgoingMessageTemplate), null, propertyChanged: OnChatChanged);

        /// <summary>
        /// Identifies the <see cref="OutgoingActualMessageView"/> bindable property.
        /// </summary>
        public static readonly BindableProperty OutgoingActualMessageViewProperty =
            BindableProperty.Create(nameof(OutgoingActualMessageView), typeof(View), typeof(OutgoingMessageTemplate), null, propertyChanged: OnActualMessageViewChanged);

        /// <summary>
        /// Internal so derived outgoing templates can show and style these parts; each derived
        /// SetStyle sets outgoingActualMessageBorder.IsVisible.
        /// </summary>
        internal SfGrid mainGrid;
        internal SfGrid fullMessageView;
        internal SfStackLayout authorAndTimestampView;
        internal SfBorder outgoingActualMessageBorder;
        internal OutgoingMessageAvatarView OutgoingMessageAvatarView;
        internal OutgoingMessageAuthorView OutgoingMessageAuthorView;
        internal OutgoingMessageTimestampView OutgoingMessageTimestampView;

        public OutgoingMessageTemplate()
        {
            // Added in the base constructor, which runs before a derived template's
            // InitializeComponent, so the converter is in Resources when that markup loads.
            this.Resources.Add("TextMessageViewVisibilityConverter", new TextMessageViewVisibilityConverter());
            // With no RowDefinitions the grid has one row; the leading Star column takes all spare
            // width and pushes the message and avatar to the right.
            this.mainGrid = new SfGrid
            {
                Padding = new Thickness(16, 0, 16, 0),
                ColumnSpacing = 8,
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                },
            };

            this.OutgoingMessageAuthorView = new OutgoingMessageAuthorView();
            this.OutgoingMessageTimestampView = new OutgoingMessageTimestampView();
            // End alignment keeps the avatar at the bottom, beside the end of the message.
            this.OutgoingMessageAvatarView = new OutgoingMessageAvatarView { VerticalOptions = LayoutOptions.End };
            // The message column is Auto, so it is as wide as the wider of this header and the
            // bubble; End alignment on both puts the narrower one against the right edge.
            this.authorAndTimestampView = new SfStackLayout { Orientation = StackOrientation.Horizontal, Spacing = 8, HorizontalOptions = LayoutOptions.End, Margin = new Thickness(0, 0, 0, 4) };
            this.authorAndTimestampView.Children.Add(this.OutgoingMessageAuthorView);
            this.authorAndTimestampView.Children.Add(this.OutgoingMessageTimestampView);
            this.outgoingActualMessageBorder = new SfBorder { StrokeThickness = 0, Stroke = Colors.Transparent, Background = Colors.Transparent, IsVisible = false, HorizontalOptions = LayoutOptions.End };
            this.fullMessageView = new SfGrid
            {
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                },
            };
            this.fullMessageView.Children.Add(this.authorAndTimestampView);
            this.fullMessageView.Children.Add(this.outgoingActualMessageBorder);
            Grid.SetRow(this.outgoingActualMessageBorder, 1);

            this.mainGrid.Children.Add(this.fullMessageView);
            this.mainGrid.Children.Add(this.OutgoingMessageAvatarView);
            Grid.SetColumn(this.fullMessageView, 1);
            // Column 0 holds no child; it only absorbs spare width.
            Grid.SetColumn(this.OutgoingMessageAvatarView, 2);
            this.Content = this.mainGrid;
        }

        /// <summary>
        /// Gets or sets the chat that shows the message.
        /// </summary>
        public SfChat Chat
        {
            // TimestampFormatConverter reaches this value by walking up from the timestamp view's
            // parents, so the OutgoingMessageTimestampFormat of the chat set here decides the
            // timestamp text.
            get { return (SfChat)this.GetValue(ChatProperty); }
            set { this.SetValue(ChatProperty, value); }
        }

        /// <summary>
        /// Gets or sets the view of the message itself.
        /// </summary>
        public View OutgoingActualMessageView
        {
            get { return (View)this.GetValue(OutgoingActualMessageViewProperty); }
            set { this.SetValue(OutgoingActualMessageViewProperty, value); }
        }

        /// <summary>
        /// Binds the parts to the chat's settings and styles; derived templates style their own message view.
        /// </summary>
        protected virtual void SetStyle()
        {
            // The avatar uses an outgoing-specific converter, while the author and timestamp share
            // the incoming converters; each one gets the message as the value and this template as
            // the parameter.
            this.OutgoingMessageAvatarView.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", converter: new OutgoingAvatarViewVisibilityConverter(), converterParameter: this));
            this.OutgoingMessageAuthorView.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", converter: new AuthorNameVisibilityConverter(), converterParameter: this));
            this.OutgoingMessageTimestampView.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", converter: new TimestampVisibilityConverter(), converterParameter: this));
            this.OutgoingMessageAuthorView.SetStyle(this.Chat);
            this.OutgoingMessageTimestampView.SetStyle(this.Chat);
        }

        private static void OnChatChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Styling waits for a non-null chat because SetStyle overrides read
            // this.Chat.ChatStyle; clearing Chat keeps the old bindings.
            if (newValue != null)
            {
                (bindable as OutgoingMessageTemplate).SetStyle();
            }
        }

        /// <summary>
        /// A null or non-View value empties the border.
        /// </summary>
        private static void OnActualMessageViewChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as OutgoingMessageTemplate).outgoingActualMessageBorder.Content = newValue as View;
        }
    }
}
