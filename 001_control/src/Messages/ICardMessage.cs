using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the logic for containing the card message.
    /// </summary>
    public interface ICardMessage : ITextMessage, IMessage
    { 
        /// <summary>
        /// Gets or sets a list of cards associated with the message.
        /// </summary>
        public IList<Card>? Cards { get; set; } 
    }
}
