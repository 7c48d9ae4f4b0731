/*
 * Shows an incoming chat message with an inline calendar and turns a picked date into a sent date
 * string. SetStyle binds the borders' brushes to the chat style, and binds the calendar's
 * visibility to the bound message's hidden-after-selection flag through an inverse converter. On
 * selection, the handler rebuilds the date text and passes it to the chat's send command; if that
 * returns false, it hides or removes the message and refreshes its row.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.Calendar;
using Syncfusion.Maui.Chat.Helpers;

namespace Syncfusion.Maui.Chat.Internals
{
    public partial class CalendarMessageTemplate : BaseMessageTemplate
    {
        public CalendarMessageTemplate()
        {
            InitializeComponent();
            SemanticProperties.SetDescription(calendarBorder, "Calendar");
        }

        protected override void SetStyle()
        {
            base.SetStyle();
            actualMessageBorder.IsVisible = true;
            textMessageBorder.StrokeShape = new RoundRectangle
            {
                CornerRadius = SfChatHelpers.GetBorderShape(Chat, "Incoming", 8)
            };
            // The incoming background is bound from the chat style only when the helper reports
            // that resources do not supply it for this template type.
            if (!SfChatHelpers.ShouldApplyBackgroundFromResources(GetType().ToString()))
            {
                textMessageBorder.SetBinding(VisualElement.BackgroundProperty, new Binding("IncomingMessageBackground", BindingMode.Default, null, null, null, Chat.ChatStyle));
            }

            IncomingMessageTextView.SetStyle(Chat);
            calendarBorder.StrokeThickness = 1;
            calendarBorder.StrokeShape = new RoundRectangle
            {
                CornerRadius = 28
            };
            calendarBorder.SetBinding(Border.StrokeProperty, new Binding("CalendarStroke", BindingMode.Default, null, null, null, Chat.ChatStyle));
            calendarBorder.SetBinding(VisualElement.BackgroundProperty, new Binding("CalendarBackground", BindingMode.Default, null, null, null, Chat.ChatStyle));
            // The source is the BindingContext held at this call, so setting the flag true hides
            // the calendar border.
            calendarBorder.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMessageContentHiddenAfterSelection", BindingMode.Default, new InverseBoolConverter(), null, null, BindingContext));
        }

        private void OnCalendarSelectionChanged(object sender, CalendarSelectionChangedEventArgs e)
        {
            if (BindingContext is CalendarMessage calendarMessage)
            {
                string separator = CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator;
                // With separator "/" and a value printing as "3/14/2024 12:00:00 AM", the parts
                // are "3", "14" and "2024 12:00:00 AM". A null value or fewer than three parts
                // ends the handler.
                string[] dateParts = e.NewValue?.ToString()?.Split(separator, StringSplitOptions.None);
                if (dateParts == null || dateParts.Length < 3)
                {
                    return;
                }

                // Only the first token of the third part is kept, which drops the time text and
                // yields "3/14/2024".
                string selectedDate = dateParts[0] + separator + dateParts[1] + separator + dateParts[2].Split(" ", StringSplitOptions.None)[0];
                // The local hide, remove and refresh steps run only when the command returns
                // false.
                if (!Chat.RaiseSendButtonCommand(selectedDate, "CalendarInputMessage"))
                {
                    calendarMessage.IsMessageContentHiddenAfterSelection = calendarMessage.HideAfterSelection;
                    if (calendarMessage.HideAfterSelection && string.IsNullOrEmpty(calendarMessage.Text))
                    {
                        // The message is removed only if it will be hidden and has no text left to
                        // show.
                        Chat.Messages.Remove(calendarMessage);
                    }

                    int index = Chat.ChatListView.DataSource.DisplayItems.IndexOf(calendarMessage);
                    Chat.ChatListView.RefreshItem(index, index, true);
                }
            }
        }
    }
}
