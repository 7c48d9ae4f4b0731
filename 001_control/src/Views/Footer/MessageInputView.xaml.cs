/*
 * Builds the chat footer's typing area: a text editor, a send button, an attachment button and a
 * suggestion list, all styled from the chat's ChatStyle. The constructor hands the editor and send
 * button to the base class as TypingArea and SendMessageView, then styles everything once through
 * SetStyle. Editor text decides whether the send button is enabled. The send color, background and
 * editor stroke setters all branch on that enabled state, so it must be updated before they run.
 */
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Chat.Internals;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the MessageInput view inside the bottomview of the Chat control.
    /// </summary>
    public partial class MessageInputView : ChatFooterView
    {
        /// <summary>
        /// Initializes a instance for <see cref="MessageInputView"/> class.
        /// </summary>
        /// <param name="chat"><see cref="SfChat"/>.</param>
        public MessageInputView(SfChat chat) : base(chat)
        {
            this.InitializeComponent();
            // Both base properties are assigned before SetStyle runs, because SetStyle and the
            // color helpers it calls read SendMessageView.
            this.TypingArea = this.chatEditorView;
            this.SendMessageView = this.sendMessageView;
            this.BindingContext = this.Chat;
            this.suggestionView.BindingContext = chat;
            this.SetStyle();
            this.chatEditorView.Placeholder = SfChatResources.GetLocalizedString("Type Message");
            SemanticProperties.SetDescription(this.AttachmentIcon, "Attachment Button");
            SemanticProperties.SetHint(this.AttachmentIcon, "Double tap to activate");
            SemanticProperties.SetDescription(this.SendIcon, "Send Button");
        }

        /// <inheritdoc/>
        internal override void ChangeSuggestionListVisibility(bool visibility)
        {
            this.suggestionView.IsVisible = visibility;
            // The typing indicator is hidden only when suggestions become visible and the chat
            // shows an indicator, so the two never appear together. Hiding the suggestions does
            // not bring the indicator back here.
            if (visibility && this.Chat.ShowTypingIndicator)
            {
                this.Chat?.TypingIndicatorView.ChangeTypingIndicatorViewVisibility(false);
            }
        }

        /// <inheritdoc/>
        internal override void SetMessageInputViewVisibility(bool newValue)
        {
            this.typingAreaGrid.IsVisible = newValue;
        }

        /// <inheritdoc/>
        internal override void SetStyle()
        {
            this.chatEditorView.SetProperty(this.Chat);
            // These bindings take ChatStyle as their source, so later changes to the named style
            // properties reach the views without calling SetStyle again. The ChatStyle object
            // itself is captured when the binding is created.
            this.typingAreaGrid.SetBinding(VisualElement.BackgroundProperty, new Binding("MessageInputViewBackground", BindingMode.Default, null, null, null, this.Chat?.ChatStyle));
            // Stroke, icon colors and send background are assigned directly rather than bound, so
            // they change only when their setters run again, as OnEditorTextChanged and the hover
            // and press handlers do.
            this.SetEditorStroke();
            this.typingAreaView.SetBinding(VisualElement.BackgroundProperty, new Binding("EditorBackground", BindingMode.Default, null, null, null, this.Chat?.ChatStyle));
            this.chatEditorView.SetBinding(Editor.TextColorProperty, new Binding("EditorTextColor", BindingMode.Default, null, null, null, this.Chat?.ChatStyle));
            this.chatEditorView.SetBinding(Editor.PlaceholderColorProperty, new Binding("EditorPlaceholderTextColor", BindingMode.Default, null, null, null, this.Chat?.ChatStyle));
            this.chatEditorView.SetBinding(Editor.FontAttributesProperty, new Binding("EditorFontAttributes", BindingMode.Default, null, null, null, this.Chat?.ChatStyle));
            this.chatEditorView.SetBinding(Editor.FontSizeProperty, new Binding("EditorFontSize", BindingMode.Default, null, null, null, this.Chat?.ChatStyle));
            this.chatEditorView.SetBinding(Editor.FontFamilyProperty, new Binding("EditorFontFamily", BindingMode.Default, null, null, null, this.Chat?.ChatStyle));
            
            this.SendMessageView.SetProperties(this.Chat);
            this.AttachmentIcon.Text = "\uE785";
            this.AttachmentIcon.FontFamily = "MauiMaterialAssets";
            this.AttachmentIcon.FontSize = 24;
            this.AttachmentIconView.SetProperties(this.Chat);
            this.SendIcon.Text = "\uE784";
            this.SendIcon.FontFamily = "MauiMaterialAssets";
            this.SendIcon.FontSize = 24;
            this.SetSendButtonColor();
            this.SetSendButtonBackground();
            this.suggestionView.DefineTemplateAndSetStyle(this.Chat);
        }

        /// <inheritdoc/>
        internal override void SetAttachmentIconColor(bool isHovered)
        {
            // The hovered color applies only while the pointer is over the icon. Any other call
            // restores the normal attachment color.
            if(isHovered)
            {
                this.AttachmentIcon.TextColor = this.Chat.ChatStyle.HoveredAttachmentButtonColor;
            }
            else
            {
                this.AttachmentIcon.TextColor = this.Chat.ChatStyle.AttachmentButtonColor;
            }
        }

        /// <inheritdoc/>
        internal override void SetAutomationID()
        {
            // Clearing first drops any earlier value or binding before the ID is rebuilt from the
            // chat's own ID. For example, a chat with AutomationId "Chat1" gives "Chat1
            // MessageEditor".
            this.chatEditorView.ClearValue(AutomationIdProperty);
            this.chatEditorView.AutomationId = this.Chat.AutomationId + " MessageEditor";
            this.SendMessageView.ClearValue(AutomationIdProperty);
            this.SendMessageView.AutomationId = this.Chat.AutomationId + " SendMessage";
            this.AttachmentButtonContentView.ClearValue(AutomationIdProperty);
            this.AttachmentButtonContentView.AutomationId = this.Chat.AutomationId + " AttachmentButton";
        }

        /// <inheritdoc/>
        internal override void ChangeAttachmentButtonVisibility(bool visibility)
        {
            this.AttachmentButtonContentView.IsVisible = visibility;
        }

        /// <inheritdoc/>
        internal override void LoadAttachmentTemplate(View view)
        {
            this.AttachmentButtonContentView.Content = view;
        }

        /// <inheritdoc/>
        internal override void SetSendButtonColor()
        {
            if (this.SendMessageView.IsEnabled)
            {
                this.SendIcon.TextColor = this.Chat.ChatStyle.SendButtonColor;
            }
            else
            {
                this.SendIcon.TextColor = this.Chat.ChatStyle.DisabledSendButtonColor;
            }
        }

        /// <inheritdoc/>
        internal override void SetEditorStroke()
        {
            // The focused stroke is chosen whenever sending is enabled, which means the editor
            // holds non-whitespace text. It does not depend on whether the editor actually has
            // focus.
            if(this.SendMessageView.IsEnabled)
            {
                this.typingAreaView.Stroke = this.Chat.ChatStyle.FocusedEditorStroke;
            }
            else
            {
                this.typingAreaView.Stroke = this.Chat.ChatStyle.EditorStroke;
            }
        }

        /// <inheritdoc/>
        internal override void SetSendButtonBackground(bool isHovered = false, bool isPressed = false)
        {
            if (this.SendMessageView.IsEnabled)
            {
                // The plain background is set first and then overridden. If both flags are true,
                // hover wins over pressed. When sending is disabled, both flags are ignored and
                // the disabled background is used.
                this.SendMessageView.Background = this.Chat.ChatStyle.SendButtonBackground;
                if(isHovered)
                {
                    this.SendMessageView.Background = this.Chat.ChatStyle.HoveredSendButtonBackground;
                }
                else if(isPressed)
                {
                    this.SendMessageView.Background = this.Chat.ChatStyle.PressedSendButtonBackground;
                }
            }
            else
            {
                this.SendMessageView.Background = this.Chat.ChatStyle.DisabledSendButtonBackground;
            }
            
        }

        internal override void OnEditorTextChanged()
        {
            // Whitespace-only text such as "   " counts as empty, so the send button stays
            // disabled and the border stays at thickness 1. Any visible character enables sending
            // and thickens the border to 2.
            if (!string.IsNullOrWhiteSpace(this.chatEditorView.Text))
            {
                this.SendMessageView.IsEnabled = true;
                this.typingAreaView.StrokeThickness = 2;
                SemanticProperties.SetHint(this.SendIcon, "Double tap to send message");
            }
            else
            {
                this.SendMessageView.IsEnabled = false;
                this.typingAreaView.StrokeThickness = 1;
                // The spoken hint is removed while sending is disabled, so screen readers do not
                // offer an action that cannot run.
                SemanticProperties.SetHint(this.SendIcon, null);
            }
            // These three run after IsEnabled changes because each reads
            // SendMessageView.IsEnabled. Calling them earlier would style the button and stroke
            // for the previous state.
            this.SetSendButtonColor();
            this.SetSendButtonBackground();
            this.SetEditorStroke();
        }
    }
}
