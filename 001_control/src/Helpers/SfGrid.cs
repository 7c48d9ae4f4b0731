using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Chat.Helpers
{
    /// <summary>
    /// Represents a pre-styled grid control use to dynamically set the application theme to its child content view.
    /// </summary>
    public class SfGrid : Grid
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SfGrid"/> class.
        /// </summary>
        public SfGrid() 
        {
            // An explicit Style, even one with no setters, stops app implicit styles for the base
            // type from applying.
            this.Style = new Style(typeof(SfGrid));
        }
    }
}
