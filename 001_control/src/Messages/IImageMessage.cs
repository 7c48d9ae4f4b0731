using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the logic for containing the image message.
    /// </summary>
    public interface IImageMessage : ITextMessage, IMessage
    {
        /// <summary>
        /// Gets or sets the size of the image.
        /// </summary>
        public Size Size { get; set; } 

        /// <summary>
        /// Gets or sets the aspect ratio of the image when it is displayed on screen.
        /// </summary>
        public Aspect Aspect { get; set; } 

        /// <summary>
        /// Gets or sets the source of the image.
        /// </summary>
        public ImageSource Source { get; set; } 
    }
}
