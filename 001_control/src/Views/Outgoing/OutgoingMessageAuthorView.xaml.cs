using Microsoft.Maui.Controls;
using Syncfusion.Maui.Chat.Helpers;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents a message author view used to customize the message author.
    /// </summary>
    public partial class OutgoingMessageAuthorView : ContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutgoingMessageAuthorView"/> class.
        /// </summary>
        public OutgoingMessageAuthorView()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Binds the author label to the ChatStyle instance current at call time; call again if
        /// chat.ChatStyle is replaced.
        /// </summary>
        internal void SetStyle(SfChat chat)
        {
            // Paths are plain strings, so renaming a ChatStyle property breaks the binding
            // silently.
            this.authorNameLabel.SetBinding(Label.TextColorProperty, new Binding("OutgoingMessageAuthorTextColor", source: chat.ChatStyle));
            this.authorNameLabel.SetBinding(Label.FontAttributesProperty, new Binding("OutgoingMessageAuthorFontAttributes", source: chat.ChatStyle));
            this.authorNameLabel.SetBinding(Label.FontSizeProperty, new Binding("OutgoingMessageAuthorFontSize", source: chat.ChatStyle));
            this.authorNameLabel.SetBinding(Label.FontFamilyProperty, new Binding("OutgoingMessageAuthorFontFamily", source: chat.ChatStyle));
        }
    }
}
