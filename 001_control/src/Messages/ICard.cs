using System.ComponentModel;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the logic for containing the card content.
    /// </summary>
    public interface ICard
    {
        /// <summary>
        /// Gets or sets the title of the card.
        /// </summary>
        public string Title { get; set; } 

        /// <summary>
        /// Gets or sets the description of the card.
        /// </summary>
        public string Description { get; set; } 

        /// <summary>
        /// Gets or sets the subtitle of the card.
        /// </summary>
        public string Subtitle { get; set; } 

        /// <summary>
        /// Gets or sets the image associated with the card.
        /// </summary>
        public ImageSource Image { get; set; } 

        /// <summary>
        /// Gets or sets the buttons that are displayed inside the card.
        /// </summary>
        public IList<CardButton>? Buttons { get; set; }
    }
}
