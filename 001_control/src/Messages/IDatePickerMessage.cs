namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the logic for containing the date picker message.
    /// </summary>
    public interface IDatePickerMessage : ITextMessage, IMessage
    { 
        /// <summary>
        /// Gets or sets the selected date in the date picker.
        /// </summary>
        public DateTime SelectedDate { get; set; }
    }
}
