namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the logic for containing the text message.
    /// </summary>
    public interface ITextMessage : IMessage
    {
        /// <summary>
        /// Gets or sets the text of the message.
        /// </summary>
        public string Text { get; set; } 
    }
}
