namespace Syncfusion.Maui.Chat
{
    using global::Microsoft.Maui.Controls;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Collections.ObjectModel;
    using global::System.Linq;
    using Syncfusion.Maui.Calendar;

    /// <summary>
    /// Represents the calendar message.
    /// </summary>
    public class CalendarMessage : TextMessage, ICalendarMessage
    {
        /// <summary>
        /// The calendar DisplayMode message property.
        /// </summary>
        public static readonly BindableProperty DisplayModeProperty =
            BindableProperty.Create(nameof(DisplayMode), typeof(CalendarView), typeof(CalendarMessage), CalendarView.Month, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The Selected date message property.
        /// </summary>
        public static readonly BindableProperty SelectedDateProperty =
            BindableProperty.Create(nameof(SelectedDate), typeof(DateTime), typeof(CalendarMessage), DateTime.Now, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets a value indicating the display mode of the calendar.
        /// The default value is <see cref="CalendarView.Month"/>.
        /// </summary>
        /// <value> One of the enumeration, indicating the display mode. </value>
        public CalendarView DisplayMode
        {
            // Returns CalendarView.Month until a value is set, because that is the registered
            // default.
            get { return (CalendarView)GetValue(DisplayModeProperty); }
            set { SetValue(DisplayModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the focused date in calendar.
        /// </summary>
        public DateTime SelectedDate
        {
            // The DateTime.Now default is evaluated once, when the static field is initialized. A
            // message never given a date therefore returns that moment, not its own creation time.
            get { return (DateTime)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        /// <summary>
        /// This is a plain CLR property, not bindable, so changing it raises no property-changed
        /// notification.
        /// </summary>
        internal bool IsCalendarInput { get; set; }
    }
}
