using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Media;
using Syncfusion.Maui.Chat.Helpers;
using Syncfusion.Maui.Picker;
using System;
using System.Diagnostics.CodeAnalysis;
using Syncfusion.Maui.Calendar;
using Syncfusion.Maui.Popup;
using Label = Syncfusion.Maui.Chat.Helpers.SfLabel;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// Represents a template for displaying date and time messages in a chat interface.
    /// </summary>
    public partial class DateTimeMessageTemplate : BaseMessageTemplate
    {
        /// <summary>
        /// The currently selected date for the message.
        /// </summary>
        private DateTime selectedDate;

        /// <summary>
        /// The popup used for displaying the date picker.
        /// </summary>
        private SfPopup datePickerPopup;

        /// <summary>
        /// The date picker control for selecting a date.
        /// </summary>
        private SfDatePicker datePicker;

        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeMessageTemplate"/> class.
        /// </summary>
        public DateTimeMessageTemplate()
        {
            // InitializeDatePicker must run after InitializeComponent, because it reads
            // datePickerTextField, which only exists once the XAML is loaded.
            this.InitializeComponent();
            InitializeDatePicker();
        }

        /// <summary>
        /// Sets the visual style of the message template based on the chat theme.
        /// </summary>
        protected override void SetStyle()
        {
            base.SetStyle();
            this.actualMessageBorder.IsVisible = true;

            this.textMessageBorder.StrokeShape = new RoundRectangle()
            {
                CornerRadius = SfChatHelpers.GetBorderShape(Chat, "Incoming", 8d)
            };

            if (!SfChatHelpers.ShouldApplyBackgroundFromResources(this.GetType().ToString()))
            {
                this.textMessageContainer.SetBinding(VisualElement.BackgroundProperty,
                    new Binding("IncomingMessageBackground", source: this.Chat.ChatStyle));
            }

            this.datePickerTextField.Text = SfChatResources.GetLocalizedString("Choose Date");

            this.IncomingMessageTextView.SetStyle(this.Chat);

            this.datePickerBorder.StrokeShape = new RoundRectangle()
            {
                CornerRadius = 49
            };

            this.datePickerBorder.StrokeThickness = 1;
            this.datePickerBorder.HorizontalOptions = LayoutOptions.Center;

            this.datePickerimage.SetBinding(Label.TextColorProperty,
                new Binding("DatePickerIconColor", source: this.Chat.ChatStyle));

            this.datePickerTextField.SetBinding(Label.TextColorProperty,
                new Binding("DatePickerTextColor", source: this.Chat.ChatStyle));

            this.showDatePicker.SetBinding(VisualElement.BackgroundProperty,
                new Binding("DatePickerBackground", source: this.Chat.ChatStyle));

            this.datePickerBorder.SetBinding(Border.StrokeProperty,
                new Binding("DatePickerStroke", source: this.Chat.ChatStyle));

            // The source is the binding context at the time SetStyle runs. The picker button hides
            // once that message's IsMessageContentHiddenAfterSelection turns true.
            this.datePickerBorder.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsMessageContentHiddenAfterSelection", converter: new InverseBoolConverter(), source: this.BindingContext));
        }

        /// <summary>
        /// Handles the click event to show the date picker popup.
        /// </summary>
        private void OnShowDatePickerClicked(object sender, TappedEventArgs e)
        {
            // Seeds selectedDate with the picker's current value, so pressing OK with no new
            // selection sends that date. It requires SelectedDate to be non-null.
            selectedDate = this.datePicker.SelectedDate!.Value;
            // The same popup and picker instance are reused on every opening.
            this.datePickerPopup.IsOpen = true;
        }

        /// <summary>
        /// Handles the OK button click event of the date picker.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void DatePicker_OkButtonClicked(object sender, EventArgs e)
        {
            // Get the DatePickerMessage from the binding context
            var message = this.BindingContext as DatePickerMessage;

            // Raise the send button command with the selected date formatted as a string
            if (!Chat.RaiseSendButtonCommand(new DateTime(selectedDate.Ticks).ToString($"dd MMMM yyyy"), "DatePickerInputMessage"))
            {
                // Update message visibility and trigger necessary updates
                message!.IsMessageContentHiddenAfterSelection = message!.HideAfterSelection;

                // If content is hidden and text is empty, remove the message
                if (message!.HideAfterSelection && string.IsNullOrEmpty(message.Text))
                    this.Chat.Messages.Remove(message!);

                // Refresh the specified message view to reflect the changes
                int index = this.Chat.ChatListView!.DataSource.DisplayItems.IndexOf(message!);
                // Start and end index are the same, so only this message's row is refreshed. The
                // popup is closed after this whether or not the send command took the date.
                this.Chat.ChatListView.RefreshItem(index, index, true);
            }


            // Close the date picker popup after selection
            this.datePickerPopup.IsOpen = false;
        }

        /// <summary>
        /// Handles the cancel button click event of the date picker.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void DatePicker_CancelButtonClicked(object sender, EventArgs e)
        {
            // Cancel only closes the popup. The next opening reseeds selectedDate from the picker.
            this.datePickerPopup.IsOpen = false;
        }

        /// <summary>
        /// Handles the date picker selection change event to capture the selected date.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments containing new and old selected dates.</param>
        private void DatePicker_SelectionChanged(object sender, DatePickerSelectionChangedEventArgs e)
        {
            // Records every change, so OK sends the last date scrolled to. NewValue is assumed to
            // be non-null.
            selectedDate = e.NewValue!.Value;
        }

        /// <summary>
        /// Initializes the date picker control with custom events and popup configuration.
        /// </summary>
        private void InitializeDatePicker()
        {
            this.datePicker = new SfDatePicker();
            // The popup content is a fixed 280 by 320 picker, with a 72-high footer for the OK and
            // Cancel buttons.
            this.datePicker.HeightRequest = 320;
            this.datePicker.WidthRequest = 280;
            this.datePicker.FooterView.Height = 72;
            // Handlers are attached once, for the lifetime of this template's picker.
            this.datePicker.OkButtonClicked += DatePicker_OkButtonClicked;
            this.datePicker.CancelButtonClicked += DatePicker_CancelButtonClicked;
            this.datePicker.SelectionChanged += DatePicker_SelectionChanged;
            // Height 0 hides the column header row.
            this.datePicker.ColumnHeaderView.Height = 0;

            // Get the Popup from the SfChatHelpers
            var label = (DeviceInfo.Platform != DevicePlatform.Android && DeviceInfo.Platform != DevicePlatform.iOS) ? this.datePickerTextField : null;

            // On Android and iOS null is passed. On every other platform the text field label is
            // handed to GetPickerPopup.
            this.datePickerPopup = SfChatHelpers.GetPickerPopup(label);

            // Add date picker inside the popup
            this.datePickerPopup.ContentTemplate = new DataTemplate(() =>
            {
                // The template returns the same picker every time rather than a new one, so its
                // selection and handlers carry over between openings.
                return this.datePicker;
            });
        }
    }
}
