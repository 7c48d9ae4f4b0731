using Microsoft.Maui.Controls;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents an outgoing message avatar view used to customize outgoing message avatar.
    /// </summary>
    public partial class OutgoingMessageAvatarView : ContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutgoingMessageAvatarView"/> class.
        /// </summary>
        public OutgoingMessageAvatarView()
        {
            // Only loads the XAML; unlike the other outgoing views, no style bindings are set
            // here.
            InitializeComponent();
        }
    }
}
