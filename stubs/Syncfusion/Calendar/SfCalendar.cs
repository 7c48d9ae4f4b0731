// Stands in for Syncfusion.Maui.Calendar's SfCalendar: a date is picked by typing it (yyyy-MM-dd) and confirming with the keyboard's send action.
using System.Globalization;

namespace Syncfusion.Maui.Calendar
{
    public enum CalendarView { Month, Year, Decade, Century }

    public enum CalendarSelectionMode { Single, Multiple, Range, MultiRange }

    public class CalendarSelectionChangedEventArgs : EventArgs
    {
        public object OldValue { get; set; }
        public object NewValue { get; set; }
    }

    public class SfCalendar : ContentView
    {
        public static readonly BindableProperty ViewProperty = BindableProperty.Create(nameof(View), typeof(CalendarView), typeof(SfCalendar), CalendarView.Month);
        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(SfCalendar), null,
            propertyChanged: (b, o, n) => ((SfCalendar)b).SelectionChanged?.Invoke(b, new CalendarSelectionChangedEventArgs { OldValue = o, NewValue = n }));

        /// <summary>
        /// Unlike Syncfusion's tappable month grid, this stub is a plain text entry. Text that does
        /// not match yyyy-MM-dd is ignored and the selection stays as it was.
        /// </summary>
        public SfCalendar()
        {
            var entry = new Entry { Placeholder = "yyyy-MM-dd" };
            entry.Completed += (s, e) =>
            {
                if (DateTime.TryParseExact(entry.Text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                    SelectedDate = date;
            };
            Content = entry;
        }

        public event EventHandler<CalendarSelectionChangedEventArgs> SelectionChanged;

        public CalendarView View { get => (CalendarView)GetValue(ViewProperty); set => SetValue(ViewProperty, value); }

        public DateTime? SelectedDate { get => (DateTime?)GetValue(SelectedDateProperty); set => SetValue(SelectedDateProperty, value); }

        public CalendarSelectionMode SelectionMode { get; set; }
    }
}
