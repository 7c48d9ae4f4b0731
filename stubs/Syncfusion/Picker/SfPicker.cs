// Stands in for Syncfusion.Maui.Picker's date and time pickers: the pick is typed into an entry (yyyy-MM-dd or HH:mm) and confirmed with OK or dropped with Cancel.
using System.Globalization;

namespace Syncfusion.Maui.Picker
{
    public enum PickerTimeFormat { HH_mm, HH_mm_ss, hh_mm_tt, hh_mm_ss_tt, H_mm, h_mm_tt, Default }

    public class PickerFooterView { public double Height { get; set; } = 50; }

    public class PickerColumnHeaderView { public double Height { get; set; } = 40; }

    public class DatePickerSelectionChangedEventArgs : EventArgs
    {
        public DateTime? OldValue { get; set; }
        public DateTime? NewValue { get; set; }
    }

    public class TimePickerSelectionChangedEventArgs : EventArgs
    {
        public TimeSpan? OldValue { get; set; }
        public TimeSpan? NewValue { get; set; }
    }

    /// <summary>The common part: an entry for the value and the OK and Cancel buttons.</summary>
    public abstract class PickerBase : ContentView
    {
        protected readonly Entry Entry = new Entry();

        protected PickerBase(string placeholder)
        {
            Entry.Placeholder = placeholder;
            Entry.TextChanged += (s, e) => OnTextChanged(e.NewTextValue);
            var ok = new Button { Text = "OK" };
            ok.Clicked += (s, e) => OkButtonClicked?.Invoke(this, EventArgs.Empty);
            var cancel = new Button { Text = "Cancel" };
            cancel.Clicked += (s, e) => CancelButtonClicked?.Invoke(this, EventArgs.Empty);
            Content = new StackLayout { Children = { Entry, ok, cancel } };
        }

        public event EventHandler<EventArgs> OkButtonClicked;
        public event EventHandler<EventArgs> CancelButtonClicked;

        /// <summary>
        /// FooterView and ColumnHeaderView are stored but lay nothing out in this stub, unlike
        /// Syncfusion, which sizes its footer and column header from these heights.
        /// </summary>
        public PickerFooterView FooterView { get; set; } = new PickerFooterView();
        public PickerColumnHeaderView ColumnHeaderView { get; set; } = new PickerColumnHeaderView();

        protected abstract void OnTextChanged(string text);
    }

    public class SfDatePicker : PickerBase
    {
        DateTime? selectedDate = DateTime.Now.Date;

        public SfDatePicker() : base("yyyy-MM-dd") => Entry.Text = selectedDate?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        public event EventHandler<DatePickerSelectionChangedEventArgs> SelectionChanged;

        public DateTime? SelectedDate
        {
            get => selectedDate;
            set
            {
                if (selectedDate == value)
                    return;
                var old = selectedDate;
                selectedDate = value;
                SelectionChanged?.Invoke(this, new DatePickerSelectionChangedEventArgs { OldValue = old, NewValue = value });
            }
        }

        protected override void OnTextChanged(string text)
        {
            if (DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                SelectedDate = date;
        }
    }

    public class SfTimePicker : PickerBase
    {
        TimeSpan? selectedTime = DateTime.Now.TimeOfDay;

        public SfTimePicker() : base("HH:mm") => Entry.Text = selectedTime?.ToString(@"hh\:mm", CultureInfo.InvariantCulture);

        public event EventHandler<TimePickerSelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// Format is stored but never read here, so the entry always shows and accepts hours and
        /// minutes, unlike Syncfusion, where it sets the time columns shown.
        /// </summary>
        public PickerTimeFormat Format { get; set; }

        public TimeSpan? SelectedTime
        {
            get => selectedTime;
            set
            {
                if (selectedTime == value)
                    return;
                var old = selectedTime;
                selectedTime = value;
                SelectionChanged?.Invoke(this, new TimePickerSelectionChangedEventArgs { OldValue = old, NewValue = value });
            }
        }

        protected override void OnTextChanged(string text)
        {
            if (TimeSpan.TryParseExact(text, @"h\:mm", CultureInfo.InvariantCulture, out var time))
                SelectedTime = time;
        }
    }
}
