/*
 * Shows an incoming chat message whose "Choose Time" button opens a popup that hosts a time
 * picker. The constructor builds the picker and the popup before any tap or button handler can use
 * them. The time the user picks is tracked in a field, updated on each selection change. Pressing
 * OK formats that time as text and passes it to the chat's send command. When that call returns
 * false, the template updates the message's hidden state and refreshes its row.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using Syncfusion.Maui.Chat.Helpers;
using Syncfusion.Maui.Picker;
using Syncfusion.Maui.Popup;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// Represents the time picker message template, which displays a time picker view in messages.
    /// </summary>
    public partial class TimePickerMessageTemplate : BaseMessageTemplate
    {
        /// <summary>
        /// Helps to store the selected time.
        /// </summary>
        private TimeSpan selectedTime;

        /// <summary>
        /// Created in InitializeTimePicker during construction, so the null-forgiving uses in the
        /// handlers depend on the constructor having run.
        /// </summary>
        private SfPopup? timePickerPopup;

        /// <summary>
        /// Assigned in InitializeTimePicker rather than at declaration; it is the one picker reused
        /// for every opening of the popup.
        /// </summary>
        private SfTimePicker timePicker;

        /// <summary>
        /// Constructor of the TimePickerMessageTemplate class.
        /// </summary>
        public TimePickerMessageTemplate()
        {
            InitializeComponent();
            // Must follow InitializeComponent because the popup is given timePickerTextField,
            // which the XAML creates.
            this.InitializeTimePicker();
        }

        /// <inheritdoc/>
        protected override void SetStyle()
        {
            base.SetStyle();
            this.actualMessageBorder.IsVisible = true;
            this.textMessageBorder.StrokeShape = new RoundRectangle() { CornerRadius = SfChatHelpers.GetBorderShape(this.Chat, "Incoming", 8) };

            if (!SfChatHelpers.ShouldApplyBackgroundFromResources(this.GetType().ToString()))
            {
                this.textMessageContainer.SetBinding(SfGrid.BackgroundProperty, new Binding("IncomingMessageBackground") { Source = this.Chat.ChatStyle });
            }

            this.timePickerTextField.Text = SfChatResources.GetLocalizedString("Choose Time");
            this.IncomingMessageTextView.SetStyle(this.Chat);

            this.timePickerBorder.StrokeShape = new RoundRectangle() { CornerRadius = 49 };
            this.timePickerBorder.StrokeThickness = 1;
            this.timePickerBorder.HorizontalOptions = LayoutOptions.Center;

            this.timePickerimage.SetBinding(SfLabel.TextColorProperty, new Binding("TimePickerIconColor") { Source = this.Chat.ChatStyle });
            this.timePickerTextField.SetBinding(SfLabel.TextColorProperty, new Binding("TimePickerTextColor") { Source = this.Chat.ChatStyle });
            this.showTimePicker.SetBinding(SfGrid.BackgroundProperty, new Binding("TimePickerBackground") { Source = this.Chat.ChatStyle });
            this.timePickerBorder.SetBinding(Border.StrokeProperty, new Binding("TimePickerStroke") { Source = this.Chat.ChatStyle });
            // The inverse converter hides the button border once
            // IsMessageContentHiddenAfterSelection becomes true, with the binding context captured
            // when SetStyle runs as the source.
            this.timePickerBorder.SetBinding(SfBorder.IsVisibleProperty, new Binding("IsMessageContentHiddenAfterSelection", BindingMode.Default, new InverseBoolConverter(), null, null, this.BindingContext));
        }

        private void OnShowTimePickerClicked(object sender, TappedEventArgs e)
        {
            // Seeds selectedTime from the picker's current value, so pressing OK without moving
            // the wheels still sends the shown time.
            this.selectedTime = this.timePicker.SelectedTime.Value;
            this.timePickerPopup!.IsOpen = true;
        }

        private void TimePicker_OkButtonClicked(object? sender, EventArgs e)
        {
            var messageBindingContext = this.BindingContext as TimePickerMessage;
            // The TimeSpan becomes ticks from DateTime.MinValue and only the time is formatted;
            // for example, 14:05 gives "2:05 PM", with the AM/PM marker fixed by the invariant
            // culture.
            string outgoingCaption = new DateTime(this.selectedTime.Ticks).ToString("h:mm tt", CultureInfo.InvariantCulture);
            // The message state is updated here only when the send command call returns false.
            if (!this.Chat.RaiseSendButtonCommand(outgoingCaption, "TimePickerInputMessage"))
            {
                messageBindingContext!.IsMessageContentHiddenAfterSelection = messageBindingContext.HideAfterSelection;
                // A message that should hide after selection and has no text would be left empty,
                // so it is removed from the chat.
                if (messageBindingContext.HideAfterSelection && string.IsNullOrEmpty(messageBindingContext.Text))
                {
                    this.Chat.Messages.Remove(messageBindingContext);
                }
                var index = this.Chat.ChatListView!.DataSource.DisplayItems.IndexOf(messageBindingContext!);
                this.Chat.ChatListView.RefreshItem(index, index, true);
            }

            // The popup closes whichever branch ran above.
            this.timePickerPopup!.IsOpen = false;
        }

        private void TimePicker_CancelButtonClicked(object? sender, EventArgs e)
        {
            this.timePickerPopup!.IsOpen = false;
        }

        private void TimePicker_SelectionChanged(object? sender, TimePickerSelectionChangedEventArgs e)
        {
            // Keeps selectedTime in step with the wheels so the OK handler sends the latest
            // choice.
            this.selectedTime = e.NewValue!.Value;
        }

        private void InitializeTimePicker()
        {
            this.timePicker = new SfTimePicker();
            this.timePicker.HeightRequest = 320;
            this.timePicker.WidthRequest = 280;
            this.timePicker.Format = PickerTimeFormat.hh_mm_tt;
            this.timePicker.FooterView.Height = 72;
            this.timePicker.OkButtonClicked += this.TimePicker_OkButtonClicked;
            this.timePicker.CancelButtonClicked += this.TimePicker_CancelButtonClicked;
            this.timePicker.SelectionChanged += this.TimePicker_SelectionChanged;
            // A height of zero collapses the column header row of the picker.
            this.timePicker.ColumnHeaderView.Height = 0;

            // On Android and iOS no label is passed to GetPickerPopup; other platforms pass the
            // text field.
            var label = DeviceInfo.Platform == DevicePlatform.Android || DeviceInfo.Platform == DevicePlatform.iOS ? null : this.timePickerTextField;
            this.timePickerPopup = SfChatHelpers.GetPickerPopup(label);

            // The template returns the same picker instance each time, so its selection and event
            // handlers carry over between openings.
            this.timePickerPopup.ContentTemplate = new DataTemplate(() =>
            {
                return this.timePicker;
            });
        }
    }
}
