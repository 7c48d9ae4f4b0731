using Microsoft.Maui.Controls;
using Syncfusion.Maui.Chat.Helpers;
using Syncfusion.Maui.Chat.Internals;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents an outgoing message time stamp view used to customize the message time stamp.
    /// </summary>
    public partial class OutgoingMessageTimestampView : ContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutgoingMessageTimestampView"/> class.
        /// </summary>
        public OutgoingMessageTimestampView()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Binds the timestamp label to the ChatStyle instance current at call time, so later
        /// property changes flow through; call again if chat.ChatStyle is replaced.
        /// </summary>
        internal void SetStyle(SfChat chat)
        {
            // Paths are plain strings, so renaming a ChatStyle property breaks the binding
            // silently.
            this.timestampLabel.SetBinding(Label.TextColorProperty, new Binding("OutgoingMessageTimestampTextColor", source: chat.ChatStyle));
            this.timestampLabel.SetBinding(Label.FontAttributesProperty, new Binding("OutgoingMessageTimestampFontAttributes", source: chat.ChatStyle));
            this.timestampLabel.SetBinding(Label.FontSizeProperty, new Binding("OutgoingMessageTimestampFontSize", source: chat.ChatStyle));
            this.timestampLabel.SetBinding(Label.FontFamilyProperty, new Binding("OutgoingMessageTimestampFontFamily", source: chat.ChatStyle));
        }
    }
}
