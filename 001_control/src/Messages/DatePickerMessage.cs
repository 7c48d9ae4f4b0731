namespace Syncfusion.Maui.Chat
{
    using global::Microsoft.Maui.Controls;
    using Syncfusion.Maui.DataSource.Extensions;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
    using global::System.ComponentModel;
    using global::System.Linq;

    /// <summary>
    /// Represents the datepicker message.
    /// </summary>
    public class DatePickerMessage : TextMessage, IDatePickerMessage
    {
        /// <summary>
        /// The selected date message property.
        /// </summary>
        public static readonly BindableProperty SelectedDateProperty =
            BindableProperty.Create(nameof(SelectedDate), typeof(DateTime), typeof(DatePickerMessage), DateTime.Now, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the selected date in the date picker.
        /// </summary>
        public DateTime SelectedDate
        {
            // The DateTime.Now default is read once, when the type is initialized, so every
            // instance that never sets SelectedDate shows that same moment.
            get { return (DateTime)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        #region Internal Methods

        /// <summary>
        /// True only for messages that SfChat builds from date picker input.
        /// </summary>
        internal bool IsDatePickerInput { get; set; }
        #endregion
    }
}
