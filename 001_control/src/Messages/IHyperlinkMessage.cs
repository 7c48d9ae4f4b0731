using Microsoft.Maui.Controls.PlatformConfiguration;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the logic for containing the hyperlink message.
    /// </summary>
    public interface IHyperlinkMessage : ITextMessage, IMessage
    { 
        /// <summary>
        /// Gets or sets the URL associated with the hyperlink.
        /// </summary>
        public string Url { get; set; }
    }
}
