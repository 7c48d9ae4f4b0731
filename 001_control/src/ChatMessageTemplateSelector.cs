using Microsoft.Maui.Controls;
using Syncfusion.Maui.Chat.Internals;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Provides a custom DataTemplateSelector that chooses the appropriate data template for each message in the chat.
    /// </summary>
    public class ChatMessageTemplateSelector : DataTemplateSelector
    {
        #region Fields

        /// <summary>
        /// Holds the chat control instance for template binding.
        /// </summary>
        private SfChat chat;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ChatMessageTemplateSelector"/> class.
        /// </summary>
        /// <param name="chat">The chat control instance.</param>
        public ChatMessageTemplateSelector(SfChat chat)
        {
            // Every template is built once and reused on each call. The chat is set on each
            // template so the views it creates receive it. Outgoing templates use
            // OutgoingMessageTemplate.ChatProperty; the rest use BaseMessageTemplate.ChatProperty.
            this.chat = chat;

            // Initialize data templates for incoming and outgoing messages.
            OutgoingTextMessageTemplate = new DataTemplate(typeof(Internals.OutgoingTextMessageTemplate));
            OutgoingTextMessageTemplate.SetValue(OutgoingMessageTemplate.ChatProperty, this.chat);
            CalendarMessageTemplate = new DataTemplate(typeof(Internals.CalendarMessageTemplate));
            CalendarMessageTemplate.SetValue(BaseMessageTemplate.ChatProperty, this.chat);
            DateTimeMessageTemplate = new DataTemplate(typeof(Internals.DateTimeMessageTemplate));
            DateTimeMessageTemplate.SetValue(BaseMessageTemplate.ChatProperty, this.chat);
            TextMessageTemplate = new DataTemplate(typeof(Internals.TextMessageTemplate));
            TextMessageTemplate.SetValue(BaseMessageTemplate.ChatProperty, this.chat);
            TimePickerMessageTemplate = new DataTemplate(typeof(Internals.TimePickerMessageTemplate));
            TimePickerMessageTemplate.SetValue(BaseMessageTemplate.ChatProperty, this.chat);
            IncomingHyperlinkMessageTemplate = new DataTemplate(typeof(HyperlinkMessageTemplate));
            IncomingHyperlinkMessageTemplate.SetValue(BaseMessageTemplate.ChatProperty, this.chat);
            IncomingImageMessageTemplate = new DataTemplate(typeof(ImageMessageTemplate));
            IncomingImageMessageTemplate.SetValue(BaseMessageTemplate.ChatProperty, this.chat);
            CardMessageTemplate = new DataTemplate(typeof(Internals.CardMessageTemplate));
            CardMessageTemplate.SetValue(BaseMessageTemplate.ChatProperty, this.chat);
            OutgoingImageMessageTemplate = new DataTemplate(typeof(Internals.OutgoingImageMessageTemplate));
            OutgoingImageMessageTemplate.SetValue(OutgoingMessageTemplate.ChatProperty, this.chat);
            OutgoingHyperlinkMessageTemplate = new DataTemplate(typeof(Internals.OutgoingHyperlinkMessageTemplate));
            OutgoingHyperlinkMessageTemplate.SetValue(OutgoingMessageTemplate.ChatProperty, this.chat);
            IncomingDateTimeInputMessageTemplate = new DataTemplate(typeof(Internals.IncomingDateTimeInputMessageTemplate));
            IncomingDateTimeInputMessageTemplate.SetValue(BaseMessageTemplate.ChatProperty, this.chat);
            OutgoingDateTimeInputMessageTemplate = new DataTemplate(typeof(Internals.OutgoingDateTimeInputMessageTemplate));
            OutgoingDateTimeInputMessageTemplate.SetValue(OutgoingMessageTemplate.ChatProperty, this.chat);
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Gets or sets the template for outgoing text messages.
        /// </summary>
        private DataTemplate OutgoingTextMessageTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for calendar messages.
        /// </summary>
        private DataTemplate CalendarMessageTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for datetime messages.
        /// </summary>
        private DataTemplate DateTimeMessageTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for text messages.
        /// </summary>
        private DataTemplate TextMessageTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for timepicker messages.
        /// </summary>
        private DataTemplate TimePickerMessageTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for incoming hyperlink messages.
        /// </summary>
        private DataTemplate IncomingHyperlinkMessageTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for outgoing hyperlink messages.
        /// </summary>
        private DataTemplate OutgoingHyperlinkMessageTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for incoming image messages.
        /// </summary>
        private DataTemplate IncomingImageMessageTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for outgoing image messages.
        /// </summary>
        private DataTemplate OutgoingImageMessageTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for card messages.
        /// </summary>
        private DataTemplate CardMessageTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for incoming datetime messages.
        /// </summary>
        private DataTemplate IncomingDateTimeInputMessageTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for outgoing datetime messages.
        /// </summary>
        private DataTemplate OutgoingDateTimeInputMessageTemplate { get; set; }

        #endregion
        
        /// <summary>
        /// Selects the appropriate data template based on the message type and author.
        /// </summary>
        /// <param name="item">The message item.</param>
        /// <param name="container">The container bindable object.</param>
        /// <returns>The data template for the message.</returns>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Branches are tested in order and the first match wins. An item implementing several
            // message interfaces gets the earliest template, and ITextMessage is tested last as
            // the general case.
            if (item == null)
                return null;
            else if (item is ICalendarMessage)
            {
                // Input-mode calendar messages use the shared date-time input templates, split by
                // author. Otherwise one calendar template serves both sides.
                var calendar = item as CalendarMessage;
                if (calendar.IsCalendarInput)
                {
                    // Outgoing means Author equals chat.CurrentUser. An item that is not an
                    // ITextMessage compares as null, so it counts as outgoing only if CurrentUser
                    // is null.
                    if ((item as ITextMessage)?.Author == chat.CurrentUser)
                    {
                        return OutgoingDateTimeInputMessageTemplate;
                    }
                    else
                    {
                        return IncomingDateTimeInputMessageTemplate;
                    }
                }
                else
                    return CalendarMessageTemplate;
            }
            else if (item is IDatePickerMessage)
            {
                // Date pickers in input mode share the calendar's input templates.
                var datePicker = item as DatePickerMessage;
                if (datePicker.IsDatePickerInput)
                {
                    if ((item as ITextMessage)?.Author == chat.CurrentUser)
                    {
                        return OutgoingDateTimeInputMessageTemplate;
                    }
                    else
                    {
                        return IncomingDateTimeInputMessageTemplate;
                    }
                }
                else
                    return DateTimeMessageTemplate;
            }
            else if (item is ITimePickerMessage)
            {
                // Time pickers in input mode share the calendar's input templates.
                var timePicker = item as TimePickerMessage;
                if (timePicker.IsTimePickerInput)
                {
                    if ((item as ITextMessage)?.Author == chat.CurrentUser)
                    {
                        return OutgoingDateTimeInputMessageTemplate;
                    }
                    else
                    {
                        return IncomingDateTimeInputMessageTemplate;
                    }
                }
                else
                    return TimePickerMessageTemplate;
            }
            else if (item is IHyperlinkMessage)
            {
                var hyperlinkMessage = item as ITextMessage;
                if (hyperlinkMessage.Author == chat.CurrentUser)
                {
                    return OutgoingHyperlinkMessageTemplate;
                }
                else
                {
                    return IncomingHyperlinkMessageTemplate;
                }
            }
            else if (item is ICardMessage)
            {
                // Cards use one template regardless of author.
                return CardMessageTemplate;
            }
            else if (item is IImageMessage)
            {
                var imageMessage = item as ITextMessage;
                if (imageMessage.Author == chat.CurrentUser)
                {
                    return OutgoingImageMessageTemplate;
                }
                else
                {
                    return IncomingImageMessageTemplate;
                }
            }
            else if (item is ITextMessage)
            {
                var textmessage = item as ITextMessage;
                if (textmessage.Author == chat.CurrentUser)
                {
                    return OutgoingTextMessageTemplate;
                }
                else
                {
                    // Incoming text uses the plain text template.
                    return TextMessageTemplate;
                }
            }
            
            // Any other item becomes the template's content directly, so a view object can be
            // placed in the list as is. A new template is created on every such call.
            return new DataTemplate(() => item);
        }
    }
}
