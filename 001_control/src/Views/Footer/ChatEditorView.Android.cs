using AndroidX.AppCompat.Widget;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Views;
using Microsoft.Maui.Platform;
using Android.Content;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using Application = Microsoft.Maui.Controls.Application;
using Android.Content.Res;
using Android.Graphics;
using static Android.App.ActionBar;
using Android.Text;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents a custom editor view for chat input with customized behavior.
    /// </summary>
    public partial class ChatEditorView
    {
        /// <summary>
        /// Hides the soft keyboard from the current window.
        /// </summary>
        internal void HideKeyboardFromWindow()
        {
            var nativeEditor = Handler?.PlatformView as TextView;
            var activity = nativeEditor?.Context?.GetActivity();
            if (activity != null)
            {
                InputMethodManager? inputMethodManager = (InputMethodManager?)activity.GetSystemService(Context.InputMethodService);
                if (inputMethodManager != null && activity.CurrentFocus != null)
                {
                    // A focused view is needed to supply the window token; with none, the keyboard
                    // is left as is.
                    inputMethodManager.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, 0);
                }
            }
        }

        /// <summary>
        /// Called when the handler associated with this view changes.
        /// </summary>
        protected override void OnHandlerChanged()
        {
            // Runs on every handler change, so the native editor of the new handler picks up the
            // current AllowMultilineInput setting.
            WireEvents();

            if (Handler?.PlatformView is AppCompatEditText appCompatEditText)
                appCompatEditText.BackgroundTintList = ColorStateList.ValueOf(Android.Graphics.Color.Transparent);
            base.OnHandlerChanged();
        }

        /// <summary>
        /// Wires event handlers for the editor view.
        /// </summary>
        private void WireEvents()
        {
            if (Handler?.PlatformView is TextView nativeEditor)
            {
                if (chat != null && !chat.AllowMultilineInput)
                {
                    // To set the "Send" action button
                    nativeEditor.ImeOptions = ImeAction.Send;
                    // The IME shows the Send key in place of Enter only for single-line input, so
                    // the two settings go together.
                    nativeEditor.SetSingleLine(true);
                    nativeEditor.EditorAction += ChatEditorView_EditorAction;
                }
                else
                {
                    nativeEditor.ImeOptions = ImeAction.None;
                    nativeEditor.SetSingleLine(false);
                    // Multiline input grows to at most 6 lines, and Enter inserts a newline
                    // instead of sending.
                    nativeEditor.SetMaxLines(6);
                    nativeEditor.EditorAction -= ChatEditorView_EditorAction;
                }
            }
        }

        /// <summary>
        /// Handles the editor action for the chat editor view.
        /// </summary>
        private void ChatEditorView_EditorAction(object? sender, TextView.EditorActionEventArgs e)
        {
            // The keyboard stays open when ShowKeyboardAlways is set; otherwise it is hidden and
            // focus is dropped.
            if (!chat.ShowKeyboardAlways)
            {
                this.HideKeyboardFromWindow();
                this.Unfocus();
            }

            // Empty or whitespace-only text is never sent.
            if (!string.IsNullOrWhiteSpace(this.Text))
                chat.RaiseSendButtonCommand(this.Text, null);
        }
    }
}
