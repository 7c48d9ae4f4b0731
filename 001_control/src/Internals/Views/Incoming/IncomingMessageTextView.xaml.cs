using Microsoft.Maui.Controls;
using Syncfusion.Maui.Chat.Helpers;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// Represents an incoming message text view used to customize the typed message text.
    /// </summary>
    public partial class IncomingMessageTextView : ContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IncomingMessageTextView"/> class.
        /// </summary>
        public IncomingMessageTextView()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Binds the label's color and font to the chat's style, so later changes to those style
        /// values show at once; calling this again replaces the bindings.
        /// </summary>
        internal void SetStyle(SfChat chat)
        {
            this.messageLabel.SetBinding(Label.TextColorProperty, new Binding("IncomingMessageTextColor", source: chat.ChatStyle));
            this.messageLabel.SetBinding(Label.FontAttributesProperty, new Binding("IncomingMessageFontAttributes", source: chat.ChatStyle));
            this.messageLabel.SetBinding(Label.FontSizeProperty, new Binding("IncomingMessageFontSize", source: chat.ChatStyle));
            this.messageLabel.SetBinding(Label.FontFamilyProperty, new Binding("IncomingMessageFontFamily", source: chat.ChatStyle));
        }
    }
}
