using Syncfusion.Maui.Core;

using Colors = Microsoft.Maui.Graphics.Colors;
using Thickness = Microsoft.Maui.Thickness;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents a control that displays an avatar, which is a visual representation of a user or a profile.
    /// </summary>
    public class AvatarView : SfAvatarView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AvatarView"/> class.
        /// </summary>
        public AvatarView()
        {
            // Gives screen readers a spoken name for the avatar.
            SemanticProperties.SetDescription(this, "Avatar");
            // Transparent stroke and background leave no visible border or fill around the avatar
            // content.
            Stroke = Colors.Transparent;
            Background = Colors.Transparent;
        }
    }
}
