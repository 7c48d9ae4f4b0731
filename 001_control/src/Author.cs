using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents an author that can be used in the chat interface.
    /// </summary>
    public class Author : BindableObject
    {
        /// <summary>
        /// Gets or sets the name of the author.
        /// </summary>
        public string Name
        {
            get
            {
                // Returns the null default from NameProperty until a name is set; the cast to
                // string passes null through.
                return (string)GetValue(NameProperty);
            }
            set
            {
                // Storing through NameProperty lets bindings on Name receive change notifications.
                SetValue(NameProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the avatar image of the author.
        /// </summary>
        public ImageSource Avatar
        {
            get
            {
                // Stays null until assigned because AvatarProperty is created with a null default.
                // Callers must allow for an author with no avatar.
                return (ImageSource)GetValue(AvatarProperty);
            }
            set
            {
                SetValue(AvatarProperty, value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Author"/> class.
        /// </summary>
        public Author()
        {
        }

        /// <summary>
        /// Identifies the <see cref="Name"/> property.
        /// </summary>
        /// <value>The identifier for the <see cref="Name"/> property.</value>
        public static readonly BindableProperty NameProperty = BindableProperty.Create(nameof(Name), typeof(string), typeof(Author), null);

        /// <summary>
        /// Identifies the <see cref="Avatar"/> property.
        /// </summary>
        /// <value>The identifier for the <see cref="Avatar"/> property.</value>
        public static readonly BindableProperty AvatarProperty = BindableProperty.Create(nameof(Avatar), typeof(ImageSource), typeof(Author), null);
    }
}
