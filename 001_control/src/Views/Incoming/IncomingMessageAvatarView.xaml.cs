using Microsoft.Maui.Controls;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents an incoming message avatar view used to customize incoming message avatar.
    /// </summary>
    public partial class IncomingMessageAvatarView : ContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IncomingMessageAvatarView"/> class.
        /// </summary>
        public IncomingMessageAvatarView()
        {
            // Unlike the author and timestamp views, this view takes no styling from the chat.
            InitializeComponent();
        }
    }
}
