namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the suggestion type options.
    /// </summary>
    public enum SuggestionType
    {
        /// <summary>
        /// Specifies the suggestion type as Inline.
        /// </summary>
        Inline,
        /// <summary>
        /// Specifies the suggestion type as Outline.
        /// </summary>
        Outline
    }
}
