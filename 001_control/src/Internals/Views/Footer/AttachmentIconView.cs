using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// The attachment button: raises the chat's attachment command or event when tapped.
    /// </summary>
    public class AttachmentIconView : ContentView
    {
        private SfChat chat;

        /// <summary>
        /// Initializes a new instance of the <see cref="AttachmentIconView"/> class.
        /// </summary>
        public AttachmentIconView()
        {
            var tapGesture = new TapGestureRecognizer();
            // Taps before SetProperties do nothing, since the chat is still null.
            tapGesture.Tapped += (sender, e) => this.chat?.RaiseAttachmentButtonEventAndCommand();
            this.GestureRecognizers.Add(tapGesture);
        }

        internal void SetProperties(SfChat sfChat)
        {
            this.chat = sfChat;
            this.SetBinding(VisualElement.BackgroundProperty, new Binding("AttachmentBackground", source: sfChat.ChatStyle));
            // Sets the icon's non-hovered color; this is skipped while the chat has no footer view
            // yet.
            sfChat.FooterView?.SetAttachmentIconColor(false);
        }
    }
}
