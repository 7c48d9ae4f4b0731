using Microsoft.Maui.Controls;
using Syncfusion.Maui.Chat.Helpers;
using Syncfusion.Maui.Chat.Internals;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents an incoming message time stamp view used to customize the message time stamp.
    /// </summary>
    public partial class IncomingMessageTimestampView : ContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IncomingMessageTimestampView"/> class.
        /// </summary>
        public IncomingMessageTimestampView()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Binds the timestamp label's color, font attributes, size and family to the chat's
        /// ChatStyle. The paths are plain strings, so a renamed style property leaves the label at
        /// its default.
        /// </summary>
        internal void SetStyle(SfChat chat)
        {
            this.timestampLabel.SetBinding(Label.TextColorProperty, new Binding("IncomingMessageTimestampTextColor", source: chat.ChatStyle));
            this.timestampLabel.SetBinding(Label.FontAttributesProperty, new Binding("IncomingMessageTimestampFontAttributes", source: chat.ChatStyle));
            this.timestampLabel.SetBinding(Label.FontSizeProperty, new Binding("IncomingMessageTimestampFontSize", source: chat.ChatStyle));
            this.timestampLabel.SetBinding(Label.FontFamilyProperty, new Binding("IncomingMessageTimestampFontFamily", source: chat.ChatStyle));
        }
    }
}
