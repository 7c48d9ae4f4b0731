using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Chat.Helpers
{
    /// <summary>
    /// Represents a pre-styled image control to dynamically set the application theme to the child content view.
    /// </summary>
    internal class SfImage : Image
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SfImage"/> class.
        /// </summary>
        public SfImage()
        {
            // An explicit Style, even one with no setters, stops app implicit styles for the base
            // type from applying.
            this.Style = new Style(typeof(SfImage));
        }
    }
}
