namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the logic for containing the button inside the card.
    /// </summary>
    public interface ICardButton
    {
        /// <summary>
        /// Gets or sets the text to display on the button.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the value associated with the button.
        /// </summary>
        public string Value { get; set; } 
    }
}
