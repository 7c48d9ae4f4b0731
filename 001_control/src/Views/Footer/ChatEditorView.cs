using Microsoft.Maui.Controls.Shapes;
#if ANDROID
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
#endif

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents a custom editor view for chat input with customized behavior.
    /// </summary>
    public partial class ChatEditorView : Editor
    {
        /// <summary>
        /// Represents a flag for entering the key press.
        /// </summary>
        private bool enterKeyPressed;

        /// <summary>
        /// Represents the chat control that owns this editor.
        /// </summary>
        private SfChat chat;
#if ANDROID

        //Represents a flag for old soft input mode.
        private WindowSoftInputModeAdjust oldSoftInputMode;

#endif

        /// <summary>
        /// Initializes a new instance of the <see cref="ChatEditorView"/> class.
        /// </summary>
        public ChatEditorView()
        {
            this.MinimumHeightRequest = 36;
            this.MaximumHeightRequest = 150;
            this.WireEditorEvents();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the enter key is pressed.
        /// </summary>
        internal bool EnterKeyPressed
        {
            get => this.enterKeyPressed;
            set => this.enterKeyPressed = value;
        }

        /// <summary>
        /// Sets the properties of the chat editor view based on the provided chat.
        /// </summary>
        /// <param name="sfChat">The chat containing the properties to set.</param>
        internal void SetProperty(SfChat sfChat)
        {
            chat = sfChat;
        }

        /// <summary>
        /// Wires events for the editor and entry views.
        /// </summary>
        private void WireEditorEvents()
        {
            // Editor Event Wired
            this.TextChanged += this.OnChatEditorViewTextChanged;
            this.Completed += this.OnChatEditorViewCompleted;
            this.Focused += this.ChatEditorView_Focused;
            this.Unfocused += this.ChatEditorView_Unfocused;
        }

        /// <summary>
        /// Handles the Completed event of the Editor control.
        /// </summary>
        private void OnChatEditorViewCompleted(object? sender, EventArgs e)
        {
            chat?.FooterView.OnEditorCompleted();
        }

        /// <summary>
        /// Handles the TextChanged event of the Editor control.
        /// </summary>
        private void OnChatEditorViewTextChanged(object? sender, TextChangedEventArgs e)
        {
            chat?.FooterView.OnEditorTextChanged();
        }

        /// <summary>
        /// Handles the unfocused event of the chat editor view.
        /// </summary>
        private void ChatEditorView_Unfocused(object? sender, FocusEventArgs e)
        {
            chat?.FooterView.SetEditorStroke();
#if ANDROID
            if (!chat.ShowKeyboardAlways || !chat.ShouldRetainFocusInEditor)
            {
                if (IPlatformApplication.Current?.Application is Microsoft.Maui.Controls.Application application)
                    Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(application.On<Microsoft.Maui.Controls.PlatformConfiguration.Android>(), this.oldSoftInputMode);
            }

            chat.ShouldRetainFocusInEditor = false;
#endif
        }

        /// <summary>
        /// Handles the focused event of the chat editor view.
        /// </summary>
        private void ChatEditorView_Focused(object? sender, FocusEventArgs e)
        {
            chat?.FooterView.SetEditorStroke();
#if ANDROID
            if (IPlatformApplication.Current?.Application is Microsoft.Maui.Controls.Application application)
            {
                this.oldSoftInputMode = Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific.Application.GetWindowSoftInputModeAdjust(application.On<Microsoft.Maui.Controls.PlatformConfiguration.Android>());
                Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(application.On<Microsoft.Maui.Controls.PlatformConfiguration.Android>(), WindowSoftInputModeAdjust.Resize);
            }
#endif
        }
    }
}
