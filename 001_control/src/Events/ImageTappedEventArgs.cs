namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the event args provider for <see cref="SfChat.ImageTapped"/> event.
    /// </summary>
    public class ImageTappedEventArgs
    {
        /// <summary>
        /// Gets the <see cref="Message"/>.
        /// </summary>
        /// <value>The <see cref="Message"/>.</value>
        public IImageMessage Message { get; internal set; }
    }
}
