using Microsoft.Maui.Controls;
using Syncfusion.Maui.Chat.Helpers;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// The send button: sends the typed text when tapped; disabled while the typing area holds only blanks.
    /// </summary>
    public class SendMessageView : SfBorder
    {
        private SfChat chat;

        /// <summary>
        /// Initializes a new instance of the <see cref="SendMessageView"/> class.
        /// </summary>
        public SendMessageView()
        {
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += this.OnSendMessageViewTapped;
            this.GestureRecognizers.Add(tapGesture);
        }

        internal void SetProperties(SfChat sfChat)
        {
            this.chat = sfChat;
        }

        private void OnSendMessageViewTapped(object sender, TappedEventArgs e)
        {
            var text = this.chat?.Editor?.Text;
            // Taps are ignored while the view is disabled, while no chat or editor is set, or
            // while the editor's text is null, empty or only whitespace.
            if (!this.IsEnabled || string.IsNullOrWhiteSpace(text))
            {
                return;
            }

            // The pressed background shows while the send command is raised; afterwards the
            // background goes back to its normal state.
            this.chat.FooterView.SetSendButtonBackground(false, true);
            this.chat.RaiseSendButtonCommand(text, null);
            this.chat.FooterView.SetSendButtonBackground();
        }
    }
}
