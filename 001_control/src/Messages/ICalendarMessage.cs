using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Calendar;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the logic for containing the calendar message.
    /// </summary>
    public interface ICalendarMessage : ITextMessage, IMessage
    {
        /// <summary>
        /// Gets or sets the display mode of the calendar.
        /// </summary>
        public CalendarView DisplayMode { get; set; } 

        /// <summary>
        /// Gets or sets the selected date in the calendar.
        /// </summary>
        public DateTime SelectedDate { get; set; } 
    }
}
