using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// Represents the template of a date or time picked and sent by another author: the pick, with a date or clock icon.
    /// </summary>
    public partial class IncomingDateTimeInputMessageTemplate : BaseMessageTemplate
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IncomingDateTimeInputMessageTemplate"/> class.
        /// </summary>
        public IncomingDateTimeInputMessageTemplate()
        {
            this.InitializeComponent();
            // Reuses the outgoing template's GetIcon, so both directions show the same glyph for
            // the same message type.
            this.BindingContextChanged += (sender, e) => this.iconLabel.Text = OutgoingDateTimeInputMessageTemplate.GetIcon(this.BindingContext);
        }

        protected override void SetStyle()
        {
            base.SetStyle();
            this.actualMessageBorder.IsVisible = true;
            this.textMessageBorder.StrokeShape = new RoundRectangle() { CornerRadius = SfChatHelpers.GetBorderShape(this.Chat, "Incoming", 8) };
            // The background binding is only set when the helper returns false for this template's
            // type name.
            if (!SfChatHelpers.ShouldApplyBackgroundFromResources(this.GetType().ToString()))
            {
                this.textMessageBorder.SetBinding(VisualElement.BackgroundProperty, new Binding("IncomingMessageBackground", source: this.Chat.ChatStyle));
            }

            // Radius 16 rounds the icon's backing border.
            this.iconBorder.StrokeShape = new RoundRectangle() { CornerRadius = 16 };
            this.iconBorder.SetBinding(VisualElement.BackgroundProperty, new Binding("DateTimeInputMessageIconBackground", source: this.Chat.ChatStyle));
            this.iconLabel.SetBinding(Label.TextColorProperty, new Binding("DateTimeInputMessageIconColor", source: this.Chat.ChatStyle));
            this.IncomingMessageTextView.SetStyle(this.Chat);
        }
    }
}
