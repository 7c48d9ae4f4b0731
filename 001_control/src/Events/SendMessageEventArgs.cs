namespace Syncfusion.Maui.Chat
{    
    /// <summary>
    /// Represents the event for the SfChat.
    /// </summary>
    public class SendMessageEventArgs
    {
        /// <summary>
        /// Gets the message. 
        /// </summary>
        public TextMessage Message { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether the event handled.
        /// If set to true, stops default behavior of sending message after executing the handler.
        /// </summary>
        public bool Handled { get; set; }
    }
}
