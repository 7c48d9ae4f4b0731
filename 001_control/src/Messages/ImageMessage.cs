using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents an image message in the chat interface extending a text message.
    /// </summary>
    public class ImageMessage : TextMessage, IImageMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageMessage"/> class.
        /// </summary>
        public ImageMessage()
        {
            // Assigns an explicit 0 by 0 size so each new message starts with a concrete Size
            // value. Otherwise it would depend on the null default passed to SizeProperty.
            Size=new(0,0);
        }

        /// <summary>
        ///  Gets or sets the size of the image message.
        /// </summary>
        public Size Size
        {
            get
            {
                // Unboxes the stored value to the Size struct. The constructor's assignment gives
                // every instance built through it a stored Size from the start.
                return (Size)GetValue(SizeProperty);
            }
            set
            {
                SetValue(SizeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the aspect of the image message.
        /// </summary>
        /// <value>
        /// The <see cref="Aspect"/> of the image.
        /// </value>
        public Microsoft.Maui.Aspect Aspect
        {
            get
            {
                return (Aspect)GetValue(AspectProperty);
            }
            set
            {
                SetValue(AspectProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the image source.
        /// </summary>
        public ImageSource Source
        {
            get
            {
                // Stays null until a source is assigned, because SourceProperty defaults to null.
                return (ImageSource)GetValue(SourceProperty);
            }
            set
            {
                SetValue(SourceProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="Size"/> property.
        /// </summary>
        /// <value>The identifier for the <see cref="Size"/> property.</value>
        public static readonly BindableProperty SizeProperty = BindableProperty.Create(nameof(Size), typeof(Size), typeof(ImageMessage), null);

        /// <summary>
        /// Identifies the <see cref="Aspect"/> property.
        /// </summary>
        /// <value>The identifier for the <see cref="Aspect"/> property.</value>
        public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(ImageMessage), null);


        /// <summary>
        /// Identifies the <see cref="Source"/> property.
        /// </summary>
        /// <value>The identifier for the <see cref="Source"/> property.</value>
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(ImageMessage), null);
    }
}
