namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Message shape options.
    /// </summary>
    public enum MessageShape
    {
        /// <summary>
        /// Specifies the shape of the message as Rectangle
        /// </summary>
        Rectangle,
        /// <summary>
        /// Specifies the shape of the message as RoundedRectangle
        /// </summary>
        RoundedRectangle,
        /// <summary>
        /// Specifies the shape of the message as TearDrop
        /// </summary>
        TearDrop,
        /// <summary>
        /// Specifies the shape of the message as TearDrop and flips its direction another side
        /// </summary>
        DualTearDrop,
    }
}
