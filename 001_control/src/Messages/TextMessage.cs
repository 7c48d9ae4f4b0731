using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents a text message in the chat interface extending a message base.
    /// </summary>
    public class TextMessage : MessageBase, ITextMessage
    {
        /// <summary>
        /// Gets or sets the text content of the message.
        /// </summary>
        public string Text
        {
            get
            {
                // Stays null until assigned because TextProperty defaults to null. ImageMessage
                // and TimePickerMessage inherit this text.
                return (string)GetValue(TextProperty);
            }
            set
            {
                // Storing through TextProperty lets bindings observe changes.
                SetValue(TextProperty, value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextMessage"/> class.
        /// </summary>
        public TextMessage()
        {
        }

        /// <summary>
        /// Identifies the <see cref="Text"/> property.
        /// </summary>
        /// <value>The identifier for the <see cref="Text"/> property.</value>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TextMessage), null);
    }
}
