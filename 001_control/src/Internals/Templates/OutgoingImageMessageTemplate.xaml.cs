/*
 * Shows an outgoing image message and its text, reuses the incoming template's sizing rule, and
 * reports taps to the chat.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// Represents the template of an outgoing image message: the image, and its text below.
    /// </summary>
    public partial class OutgoingImageMessageTemplate : OutgoingMessageTemplate
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutgoingImageMessageTemplate"/> class.
        /// </summary>
        public OutgoingImageMessageTemplate()
        {
            this.InitializeComponent();
            SemanticProperties.SetDescription(this.messageImage, "Image");
            // Uses ImageMessageTemplate.SetImageSize, so outgoing images get the same 200 by 150
            // fallback as incoming ones.
            this.BindingContextChanged += (sender, e) => ImageMessageTemplate.SetImageSize(this.messageImage, this.BindingContext as IImageMessage);
        }

        protected override void SetStyle()
        {
            base.SetStyle();
            // The base template keeps this border hidden; it appears only once a chat is set and
            // this override runs.
            this.outgoingActualMessageBorder.IsVisible = true;
            this.outgoingImageMessageBorder.StrokeShape = new RoundRectangle() { CornerRadius = SfChatHelpers.GetBorderShape(this.Chat, "Outgoing", 8) };
            this.outgoingImageMessageBorder.SetBinding(Border.StrokeProperty, new Binding("OutgoingImageStroke", source: this.Chat.ChatStyle));
            // The background binding is skipped when the helper says backgrounds come from
            // resources.
            if (!SfChatHelpers.ShouldApplyBackgroundFromResources(this.GetType().ToString()))
            {
                this.outgoingImageMessageBorder.SetBinding(VisualElement.BackgroundProperty, new Binding("OutgoingMessageBackground", source: this.Chat.ChatStyle));
            }

            this.OutgoingMessageTextView.SetStyle(this.Chat);
        }

        private void OnImageTapped(object sender, TappedEventArgs e)
        {
            // Outgoing taps raise the same chat notification as incoming ones.
            this.Chat?.RaiseImageMessageTapped(this.BindingContext as IImageMessage);
        }
    }
}
