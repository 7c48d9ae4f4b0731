using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Chat.Helpers
{
    /// <summary>
    ///  Represents a pre-styled label control use to dynamically set the Application theme to the child content view.
    /// </summary>
    public class SfLabel : Label
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SfLabel"/> class.
        /// </summary>
        public SfLabel()
        {
            // An explicit Style, even one with no setters, stops app implicit styles for the base
            // type from applying.
            this.Style = new Style(typeof(SfLabel));
        }
    }
}
