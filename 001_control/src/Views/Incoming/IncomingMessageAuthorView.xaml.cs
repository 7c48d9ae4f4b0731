using Microsoft.Maui.Controls;
using Syncfusion.Maui.Chat.Helpers;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents a message author view used to customize the message author.
    /// </summary>
    public partial class IncomingMessageAuthorView : ContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IncomingMessageAuthorView"/> class.
        /// </summary>
        public IncomingMessageAuthorView()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Binds the author label's color, font attributes, size and family to the chat's
        /// ChatStyle, so later changes to those style properties reach the label without calling
        /// this again.
        /// </summary>
        internal void SetStyle(SfChat chat)
        {
            this.authorNameLabel.SetBinding(Label.TextColorProperty, new Binding("IncomingMessageAuthorTextColor", source: chat.ChatStyle));
            this.authorNameLabel.SetBinding(Label.FontAttributesProperty, new Binding("IncomingMessageAuthorFontAttributes", source: chat.ChatStyle));
            this.authorNameLabel.SetBinding(Label.FontSizeProperty, new Binding("IncomingMessageAuthorFontSize", source: chat.ChatStyle));
            this.authorNameLabel.SetBinding(Label.FontFamilyProperty, new Binding("IncomingMessageAuthorFontFamily", source: chat.ChatStyle));
        }
    }
}
