namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Specifies the scroll position of the chat.
    /// </summary>
    public class ChatScrolledEventArgs : Microsoft.Maui.Controls.ScrolledEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChatScrolledEventArgs"/> class.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        public ChatScrolledEventArgs(double x, double y) : base(x, y)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether the chat is reached at top or not.
        /// </summary>
        /// <value><c>true</c> if the chat is reached at top; otherwise, <c>false</c>.</value>
        public bool IsTopReached { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the chat is reached at bottom or not.
        /// </summary>
        /// <value><c>true</c> if the chat is reached at bottom; otherwise, <c>false</c>.</value>
        public bool IsBottomReached { get; set; }
    }
}
