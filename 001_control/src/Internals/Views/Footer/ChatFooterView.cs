using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// Base of the view below the conversation: the typing area, the send button, the attachment button and the suggestions.
    /// </summary>
    public class ChatFooterView : ContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChatFooterView"/> class.
        /// </summary>
        /// <param name="chat">The chat the footer belongs to.</param>
        public ChatFooterView(SfChat chat)
        {
            this.Chat = chat;
        }

        internal SfChat Chat { get; }

        internal ChatEditorView TypingArea { get; set; }

        internal SendMessageView SendMessageView { get; set; }

        /// <summary>
        /// The hooks below do nothing here; a derived footer overrides the ones it needs.
        /// </summary>
        internal virtual void ChangeSuggestionListVisibility(bool visibility)
        {
        }

        internal virtual void SetMessageInputViewVisibility(bool newValue)
        {
        }

        internal virtual void SetStyle()
        {
        }

        internal virtual void SetAttachmentIconColor(bool isHovered)
        {
        }

        internal virtual void SetAutomationID()
        {
        }

        internal virtual void ChangeAttachmentButtonVisibility(bool visibility)
        {
        }

        internal virtual void LoadAttachmentTemplate(View view)
        {
        }

        internal virtual void SetSendButtonColor()
        {
        }

        internal virtual void SetEditorStroke()
        {
        }

        internal virtual void SetSendButtonBackground(bool isHovered = false, bool isPressed = false)
        {
        }

        internal virtual void OnEditorTextChanged()
        {
        }

        /// <summary>
        /// The keyboard's send action: sends the typed text when the input is single-line, as the send button does.
        /// </summary>
        internal virtual void OnEditorCompleted()
        {
            // With multiline input on, completing the editor sends nothing.
            if (this.Chat == null || this.TypingArea == null || this.Chat.AllowMultilineInput)
            {
                return;
            }

            // The keyboard stays up when ShowKeyboardAlways is set.
            if (!this.Chat.ShowKeyboardAlways)
            {
                this.TypingArea.HideKeyboardFromWindow();
                this.TypingArea.Unfocus();
            }

            // Blank text is not sent, though the keyboard has already been hidden.
            if (!string.IsNullOrWhiteSpace(this.TypingArea.Text))
            {
                this.Chat.RaiseSendButtonCommand(this.TypingArea.Text, null);
            }
        }
    }
}
