namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the event args provider for <see cref="SuggestionItemSelectedEventArgs"/> event.
    /// </summary>
    public class SuggestionItemSelectedEventArgs
    {
        /// <summary>
        /// Gets the selected item.
        /// </summary>
        /// <value>The selected item.</value>
        public object SelectedItem { get; internal set; }

        /// <summary>
        /// Gets the message.
        /// </summary>
        /// <value>The message.</value>
        public MessageBase Message { get; internal set; }

        /// <summary>
        /// Gets or sets the value that indicates whether the suggestions be hidden after selection.
        /// </summary>
        /// <value>The hide after selection.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Naming", "CA1720:Identifier contains type name", Justification = "<Pending>")]
        public bool HideAfterSelection { get; set; }

        /// <summary>
        /// Gets the type of the suggestion.
        /// </summary>
        /// <value>The type of the suggestion.</value>
        public SuggestionType SuggestionType { get; internal set; }

        /// <summary>
        /// Gets or sets a value that determines whether to cancel the selected item being sent as new message
        /// </summary>
        /// <value><c>true</c> to cancel sending the selected item as a new message; otherwise, <c>false</c>.</value>
        public bool CancelSendMessage { get; set; }
    }
}
