namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the avatar view type options.
    /// </summary>
    public enum AvatarViewType
    {
        /// <summary>
        /// Specifies the avatar view type as Image.
        /// </summary>
        Image,
        /// <summary>
        /// Specifies the avatar view type as Text.
        /// </summary>
        Text
    }
}
