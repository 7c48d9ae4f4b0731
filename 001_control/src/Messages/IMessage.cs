using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Calendar;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the messages that has to be displayed in the chat control
    /// </summary>
    public interface IMessage
    {
        /// <summary>
        /// Gets or sets the author of the message.
        /// </summary>
        public Author Author { get; set; }

        /// <summary>
        /// Gets or sets the date and time the message was created.
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// Gets or sets the suggestions associated with this message.
        /// </summary>
        public ChatSuggestions? Suggestions { get; set; }

        /// <summary>
        /// Gets or sets the data associated with this message.
        /// </summary>
        public object? Data { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the suggestions are hidden after selection.
        /// </summary>
        public bool IsSuggestionViewHiddenAfterSelection { get; set; } 

        /// <summary>
        /// Gets or sets a value that indicates whether message content is hidden after selection.
        /// </summary>
        public bool IsMessageContentHiddenAfterSelection { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether this message is hidden after selection.
        /// </summary>
        public bool HideAfterSelection { get; set; }
    }
}
