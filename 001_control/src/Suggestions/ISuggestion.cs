namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the logic for containing the suggestions for the chat items.
    /// </summary>
    public interface ISuggestion
    {
        /// <summary>
        /// Gets or sets the text content of the suggestion.
        /// </summary>
        public string Text { get; set; } 

        /// <summary>
        /// Gets or sets the image associated with the suggestion.
        /// </summary>
        public ImageSource? Image { get; set; } 
    }
}
