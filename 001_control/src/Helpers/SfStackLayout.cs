using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Chat.Helpers
{
    /// <summary>
    /// Represents a pre-styled stack layout control use to dynamically set the application theme to its child content view.
    /// </summary>
    public class SfStackLayout : StackLayout
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SfStackLayout"/> class.
        /// </summary>
        public SfStackLayout() 
        {
            // An explicit Style, even one with no setters, stops app implicit styles for the base
            // type from applying here.
            this.Style = new Style(typeof(SfStackLayout));
        }
    } 
}
