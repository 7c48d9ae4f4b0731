using System.ComponentModel;
using System.Resources;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Holds the resource manager used for the chat's localized strings.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class ChatResourceManager
    {
        /// <summary>
        /// Gets or sets the manager.
        /// </summary>
        /// <value>The manager.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static ResourceManager? Manager { get; set; }
    }
}
