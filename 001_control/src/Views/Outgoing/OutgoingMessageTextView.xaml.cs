using Microsoft.Maui.Controls;
using Syncfusion.Maui.Chat.Helpers;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents an outgoing message text view used to customize the typed message text.
    /// </summary>
    public partial class OutgoingMessageTextView : ContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutgoingMessageTextView"/> class.
        /// </summary>
        public OutgoingMessageTextView()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Binds the message label to the ChatStyle instance current at call time; call again if
        /// chat.ChatStyle is replaced.
        /// </summary>
        internal void SetStyle(SfChat chat)
        {
            // Paths are plain strings, so renaming a ChatStyle property breaks the binding
            // silently.
            this.messageLabel.SetBinding(Label.TextColorProperty, new Binding("OutgoingMessageTextColor", source: chat.ChatStyle));
            this.messageLabel.SetBinding(Label.FontAttributesProperty, new Binding("OutgoingMessageFontAttributes", source: chat.ChatStyle));
            this.messageLabel.SetBinding(Label.FontSizeProperty, new Binding("OutgoingMessageFontSize", source: chat.ChatStyle));
            this.messageLabel.SetBinding(Label.FontFamilyProperty, new Binding("OutgoingMessageFontFamily", source: chat.ChatStyle));
        }
    }
}
