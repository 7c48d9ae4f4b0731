namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the suggestions orientation options.
    /// </summary>
    public enum SuggestionsOrientation
    {
        /// <summary>
        /// Specifies the orientation of the suggestions as Vertical.
        /// </summary>
        Vertical,
        /// <summary>
        /// Specifies the orientation of the suggestions as Horizontal.
        /// </summary>
        Horizontal
    }
}
