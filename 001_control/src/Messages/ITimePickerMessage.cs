namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the logic for containing the time picker message.
    /// </summary>
    public interface ITimePickerMessage : ITextMessage, IMessage
    { 
        /// <summary>
        /// Gets or sets the selected time in the time picker.
        /// </summary>
        public TimeSpan SelectedTime { get; set; } 
    }
}
