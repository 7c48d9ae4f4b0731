using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Chat.Helpers
{
    /// <summary>
    /// Represents a pre-styled border control to dynamically set the application theme to its child content view.
    /// </summary>
    public class SfBorder : Border
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SfBorder"/> class.
        /// </summary>
        public SfBorder()
        {
            // An explicit Style, even one with no setters, stops app implicit styles for the base
            // type from applying.
            this.Style = new Style(typeof(SfBorder));
        }
    }
}
