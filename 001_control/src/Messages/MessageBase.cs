using Microsoft.Maui.Controls;
using System;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the base class for messages in the chat interface.
    /// </summary>
    public abstract class MessageBase : BindableObject, IMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageBase"/> class.
        /// </summary>
        public MessageBase()
        {
            // Gives each message its own ChatSuggestions instance. SuggestionsProperty defaults to
            // null, so without this a new message would have no Suggestions object to add to.
            Suggestions = new();
            // Stamps the creation time on each message. The DateTimeProperty default is
            // System.DateTime.Now evaluated once, when the static field is initialized, so without
            // this line every message would share that one value. The time is local, not UTC.
            DateTime = System.DateTime.Now;
        }

        /// <summary>
        /// Gets or sets the author of the message.
        /// </summary>
        public Author Author
        {
            get
            {
                return (Author)GetValue(AuthorProperty);
            }
            set
            {
                SetValue(AuthorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the date and time when the message was sent.
        /// </summary>
        public DateTime DateTime
        {
            get
            {
                return (DateTime)GetValue(DateTimeProperty);
            }
            set
            {
                SetValue(DateTimeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the data of the message.
        /// </summary>
        /// <value>The data.</value>
        public object Data
        {
            get
            {
                // There is no cast because Data accepts any object. Its default is null, since
                // DataProperty is created without a default value.
                return GetValue(DataProperty);
            }
            set
            {
                SetValue(DataProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the suggestions associated with the message.
        /// </summary>
        public ChatSuggestions Suggestions
        {
            get
            {
                // This can still be null if a caller assigns null; the constructor only sets the
                // starting value.
                return (ChatSuggestions)GetValue(SuggestionsProperty);
            }
            set
            {
                SetValue(SuggestionsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets whether to hide the suggestion view after selecting a suggestion.
        /// </summary>
        public bool IsSuggestionViewHiddenAfterSelection { get; set; }

        /// <summary>
        /// Gets or sets whether to hide the message content after selecting a suggestion.
        /// </summary>
        public bool IsMessageContentHiddenAfterSelection { get; set; }

        /// <summary>
        /// Gets or sets whether to hide the suggestion view and message content after a suggestion is selected.
        /// </summary>
        public bool HideAfterSelection
        {
            get
            {
                // The bindable default here is true. The two IsSuggestionViewHiddenAfterSelection
                // and IsMessageContentHiddenAfterSelection flags above are plain auto-properties
                // instead: they start false and raise no change notification.
                return (bool)GetValue(HideAfterSelectionProperty);
            }
            set
            {
                SetValue(HideAfterSelectionProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="Author"/> property.
        /// </summary>
        /// <value>The identifier for the <see cref="Author"/> property.</value>
        public static readonly BindableProperty AuthorProperty = BindableProperty.Create(nameof(Author), typeof(Author), typeof(MessageBase), null);

        /// <summary>
        /// Identifies the <see cref="DateTime"/> property.
        /// </summary>
        /// <value>The identifier for the <see cref="DateTime"/> property.</value>
        public static readonly BindableProperty DateTimeProperty = BindableProperty.Create(nameof(DateTime), typeof(DateTime), typeof(MessageBase), System.DateTime.Now);

        /// <summary>
        /// Identifies the <see cref="Data"/> property.
        /// </summary>
        /// <value>The identifier for the <see cref="Data"/> property.</value>
        public static readonly BindableProperty DataProperty = BindableProperty.Create(nameof(Data), typeof(object), typeof(MessageBase));

        /// <summary>
        ///  Identifies the <see cref="Suggestions"/> property.
        /// </summary>
        /// <value>The identifier for the <see cref="Suggestions"/> property.</value>
        public static readonly BindableProperty SuggestionsProperty = BindableProperty.Create(nameof(Suggestions), typeof(ChatSuggestions), typeof(MessageBase), null);


        /// <summary>
        /// Determines whether to hide the suggestion view and message content after a suggestion is selected.
        /// </summary>
        /// <value>
        /// It can be <c>false</c> to keep the suggestion view and message content visible after a suggestion is selected,
        /// or <c>true</c> to hide the suggestion view and message content.
        /// The default value is <c>true</c>.
        /// </value>
        /// <remarks>
        /// This property requires an identifier named <c>HideAfterSelectionProperty</c> to represent the bindable property of <see cref="HideAfterSelection"/> property.
        /// </remarks>
        public static readonly BindableProperty HideAfterSelectionProperty = BindableProperty.Create(nameof(HideAfterSelection), typeof(bool), typeof(MessageBase), true);
    }
}
