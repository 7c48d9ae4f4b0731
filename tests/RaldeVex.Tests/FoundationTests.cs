using Syncfusion.Maui.Chat;
using Syncfusion.Maui.Chat.Helpers;
using Xunit;

namespace RaldeVex.Tests
{
    /// <summary>A view of the chat control built from its own XAML, with its bindings live.</summary>
    public class FoundationTests
    {
        [Fact]
        public void OutgoingTextViewShowsTheMessageAndFollowsItsChanges()
        {
            var message = new TextMessage { Text = "Which strain helps me sleep?" };
            var view = new OutgoingMessageTextView { BindingContext = message };

            var label = view.FindByName<SfLabel>("messageLabel");
            Assert.Same(label, view.Content);
            Assert.Equal("Which strain helps me sleep?", label.Text);

            message.Text = "And for pain?";
            Assert.Equal("And for pain?", label.Text);

            view.BindingContext = new TextMessage { Text = "Thanks" };
            Assert.Equal("Thanks", label.Text);
        }
    }
}
