/*
 * Shows an incoming image message and its text, sizes the image from the message, and reports taps
 * to the chat.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// Represents the template of an incoming image message: the image, and its text below.
    /// </summary>
    public partial class ImageMessageTemplate : BaseMessageTemplate
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageMessageTemplate"/> class.
        /// </summary>
        public ImageMessageTemplate()
        {
            this.InitializeComponent();
            SemanticProperties.SetDescription(this.messageImage, "Image");
            // The image is sized again each time a new message is bound.
            this.BindingContextChanged += (sender, e) => SetImageSize(this.messageImage, this.BindingContext as IImageMessage);
        }

        /// <summary>
        /// Sizes the image from message.Size and falls back, per side, to 200 wide or 150 high when
        /// that side is zero or negative; for example, a size of (0, 300) gives 200 by 300. A null
        /// message leaves the earlier requests unchanged. The outgoing image template uses this
        /// too.
        /// </summary>
        internal static void SetImageSize(Image image, IImageMessage message)
        {
            if (message != null)
            {
                image.WidthRequest = message.Size.Width > 0 ? message.Size.Width : 200;
                image.HeightRequest = message.Size.Height > 0 ? message.Size.Height : 150;
            }
        }

        protected override void SetStyle()
        {
            base.SetStyle();
            this.actualMessageBorder.IsVisible = true;
            this.imageMessageBorder.StrokeShape = new RoundRectangle() { CornerRadius = SfChatHelpers.GetBorderShape(this.Chat, "Incoming", 8) };
            this.imageMessageBorder.SetBinding(Border.StrokeProperty, new Binding("IncomingImageStroke", source: this.Chat.ChatStyle));
            if (!SfChatHelpers.ShouldApplyBackgroundFromResources(this.GetType().ToString()))
            {
                this.imageMessageBorder.SetBinding(VisualElement.BackgroundProperty, new Binding("IncomingMessageBackground", source: this.Chat.ChatStyle));
            }

            this.IncomingMessageTextView.SetStyle(this.Chat);
        }

        private void OnImageTapped(object sender, TappedEventArgs e)
        {
            // Raises the chat's image-tapped notification with the bound message; nothing happens
            // when no chat is set.
            this.Chat?.RaiseImageMessageTapped(this.BindingContext as IImageMessage);
        }
    }
}
