using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// Represents the template of a date or time picked and sent by the current user: the pick, with a date or clock icon.
    /// </summary>
    public partial class OutgoingDateTimeInputMessageTemplate : OutgoingMessageTemplate
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutgoingDateTimeInputMessageTemplate"/> class.
        /// </summary>
        public OutgoingDateTimeInputMessageTemplate()
        {
            this.InitializeComponent();
            // The icon is re-picked on every binding context change, because the template may show
            // date or time messages.
            this.BindingContextChanged += (sender, e) => this.iconLabel.Text = GetIcon(this.BindingContext);
        }

        /// <summary>
        /// Time picker messages get the first glyph. Anything else, null included, gets the second.
        /// </summary>
        internal static string GetIcon(object message)
        {
            return message is ITimePickerMessage ? "\uE7A6" : "\uE71D";
        }

        protected override void SetStyle()
        {
            base.SetStyle();
            this.outgoingActualMessageBorder.IsVisible = true;
            this.outgoingtextMessageBorder.StrokeShape = new RoundRectangle() { CornerRadius = SfChatHelpers.GetBorderShape(this.Chat, "Outgoing", 8) };
            // The background binding is only set when the helper returns false for this template's
            // type name.
            if (!SfChatHelpers.ShouldApplyBackgroundFromResources(this.GetType().ToString()))
            {
                this.outgoingtextMessageBorder.SetBinding(VisualElement.BackgroundProperty, new Binding("OutgoingMessageBackground", source: this.Chat.ChatStyle));
            }

            // Radius 16 rounds the icon's backing border, matching the incoming template.
            this.iconBorder.StrokeShape = new RoundRectangle() { CornerRadius = 16 };
            this.iconBorder.SetBinding(VisualElement.BackgroundProperty, new Binding("DateTimeInputMessageIconBackground", source: this.Chat.ChatStyle));
            this.iconLabel.SetBinding(Label.TextColorProperty, new Binding("DateTimeInputMessageIconColor", source: this.Chat.ChatStyle));
            this.OutgoingMessageTextView.SetStyle(this.Chat);
        }
    }
}
