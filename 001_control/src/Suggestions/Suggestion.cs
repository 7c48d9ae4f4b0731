using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents a suggestion that can be provided by the app in chat window.
    /// </summary>
    public class Suggestion : BindableObject, ISuggestion
    {
        /// <summary> 
        /// Initializes a new instance of the <see cref="Suggestion"/> class.
        /// </summary>
        /// <remarks>
        /// Initializes an instance of <see cref="Suggestion"/>.
        /// </remarks>
        public Suggestion() 
        {


        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Suggestion"/> class.
        /// </summary>
        /// <param name="text">Suggestion text to be shown.</param>
        /// <param name="image">Image to be shown along with the text.</param>
        public Suggestion(string text, ImageSource image)
        {
            // Both values go through the bindable setters, so passing null leaves that property at
            // its null default. The parameterless constructor leaves both null.
            Text = text;
            Image = image;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the suggestion text to be used in <see cref="SfChat"/>.
        /// </summary>
        public string Text
        {
            get
            {
                // Null when created with the parameterless constructor and never assigned.
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the suggestion image to be used in <see cref="SfChat"/>.
        /// </summary>
        public ImageSource Image
        {
            get
            {
                // The image is optional; null is the default from ImageProperty, so a suggestion
                // can show text only.
                return (ImageSource)GetValue(ImageProperty);
            }
            set
            {
                SetValue(ImageProperty, value);
            }
        }

        #endregion

        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="Image"/> property.
        /// </summary>
        /// <value>The identifier for the <see cref="Image"/> property.</value>
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(ImageSource), typeof(Suggestion), null);

        /// <summary>
        /// Identifies the <see cref="Text"/> property.
        /// </summary>
        /// <value>The identifier for the <see cref="Text"/> property.</value>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Suggestion), null);

        #endregion
    }
}
