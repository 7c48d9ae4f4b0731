using Microsoft.Maui.Controls;
using System;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents a time picker message in the SfChat control.
    /// </summary>
    public class TimePickerMessage : TextMessage, ITimePickerMessage
    {

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="TimePickerMessage"/> class.
        /// </summary>
        public TimePickerMessage()
        {
        }

        #endregion

        #region  Properties

        /// <summary>
        /// Gets or sets a value indicating the selected time in time picker message.
        /// </summary>
        public TimeSpan SelectedTime
        {
            // Reads TimeSpan.Zero until a time is set, so an unset picker and a chosen zero time
            // look the same.
            get { return (TimeSpan)GetValue(SelectedTimeProperty); }
            set { SetValue(SelectedTimeProperty, value); }
        }


        internal bool IsTimePickerInput
        {
            // This is a plain internal flag, not a bindable property. It starts false, and
            // changing it raises no property notification.
            get;
            set;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Identifies the <see cref="SelectedTime"/> bindable property.
        /// </summary>
        public static readonly BindableProperty SelectedTimeProperty =
        BindableProperty.Create(nameof(SelectedTime), typeof(TimeSpan), typeof(TimePickerMessage), TimeSpan.Zero);

        #endregion
    }
}
