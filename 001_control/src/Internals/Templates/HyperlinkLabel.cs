using Microsoft.Maui.Controls;
using Syncfusion.Maui.Chat.Helpers;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// The underlined link of a hyperlink message.
    /// </summary>
    public class HyperlinkLabel : SfLabel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HyperlinkLabel"/> class.
        /// </summary>
        public HyperlinkLabel()
        {
            // The underline marks the text as a link. The semantic description lets screen readers
            // announce it as a hyperlink.
            this.TextDecorations = TextDecorations.Underline;
            SemanticProperties.SetDescription(this, "Hyperlink");
        }
    }
}
