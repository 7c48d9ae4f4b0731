using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// Represents the template of an incoming text message.
    /// </summary>
    public partial class TextMessageTemplate : BaseMessageTemplate
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextMessageTemplate"/> class.
        /// </summary>
        public TextMessageTemplate()
        {
            this.InitializeComponent();
        }

        protected override void SetStyle()
        {
            base.SetStyle();
            // The base border starts hidden; it is shown once this template's own bubble is
            // styled.
            this.actualMessageBorder.IsVisible = true;
            // The corners follow the chat's incoming border shape, unlike the outgoing templates.
            this.textMessageBorder.StrokeShape = new RoundRectangle() { CornerRadius = SfChatHelpers.GetBorderShape(this.Chat, "Incoming", 8) };
            // The background is bound only when the resources do not supply one for this template
            // type.
            if (!SfChatHelpers.ShouldApplyBackgroundFromResources(this.GetType().ToString()))
            {
                this.textMessageBorder.SetBinding(VisualElement.BackgroundProperty, new Binding("IncomingMessageBackground", source: this.Chat.ChatStyle));
            }

            this.IncomingMessageTextView.SetStyle(this.Chat);
        }
    }
}
