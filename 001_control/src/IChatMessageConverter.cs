using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Calendar;
using Syncfusion.Maui.DataSource;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents a chat message converter interface.
    /// </summary>
    public interface IChatMessageConverter
    {
        /// <summary>
        /// Converts a data message to a chat message.
        /// </summary>
        /// <param name="data">The data message.</param>
        /// <param name="chat">The chat object.</param>
        /// <returns>The converted chat message.</returns>
        IMessage ConvertToChatMessage(object data, SfChat chat);

        /// <summary>
        /// Converts a chat message to a data message.
        /// </summary>
        /// <param name="chatMessage">The chat message.</param>
        /// <param name="chat">The chat object.</param>
        /// <returns>The converted data message.</returns>
        object ConvertToData(object chatMessage, SfChat chat);
    }
}
