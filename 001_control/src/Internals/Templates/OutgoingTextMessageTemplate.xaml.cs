/*
 * Shows an outgoing text message in a rounded bubble styled from the chat.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// Represents the template of an outgoing text message.
    /// </summary>
    public partial class OutgoingTextMessageTemplate : OutgoingMessageTemplate
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutgoingTextMessageTemplate"/> class.
        /// </summary>
        public OutgoingTextMessageTemplate()
        {
            this.InitializeComponent();
        }

        protected override void SetStyle()
        {
            base.SetStyle();
            // Makes the base's hidden message border visible; until a chat is set, the bubble
            // stays hidden.
            this.outgoingActualMessageBorder.IsVisible = true;
            // The corner radius comes from the chat helper for the outgoing side, with 8 passed
            // in.
            this.outgoingtextMessageBorder.StrokeShape = new RoundRectangle() { CornerRadius = SfChatHelpers.GetBorderShape(this.Chat, "Outgoing", 8) };
            // The background is bound to the chat style only when the helper does not take it from
            // resources.
            if (!SfChatHelpers.ShouldApplyBackgroundFromResources(this.GetType().ToString()))
            {
                this.outgoingtextMessageBorder.SetBinding(VisualElement.BackgroundProperty, new Binding("OutgoingMessageBackground", source: this.Chat.ChatStyle));
            }

            this.OutgoingMessageTextView.SetStyle(this.Chat);
        }
    }
}
