namespace Syncfusion.Maui.Chat
{
    using global::Microsoft.Maui.Controls;
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
    using global::System.ComponentModel;
    /// <summary>
    /// Represents the model for card.
    /// </summary>
    public class Card : BindableObject, ICard
    {
        /// <summary>
        /// The title programmatic bindable property.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(Card), null, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The description programmatic bindable property.
        /// </summary>
        public static readonly BindableProperty DescriptionProperty =
            BindableProperty.Create(nameof(Description), typeof(string), typeof(Card), null, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The subtitle programmatic bindable property.
        /// </summary>
        public static readonly BindableProperty SubtitleProperty =
            BindableProperty.Create(nameof(Subtitle), typeof(string), typeof(Card), null, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The image programmatic bindable property.
        /// </summary>
        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create(nameof(Image), typeof(ImageSource), typeof(Card), null, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The buttons programmatic bindable property.
        /// </summary>
        public static readonly BindableProperty ButtonsProperty =
            BindableProperty.Create(nameof(Buttons), typeof(IList<CardButton>), typeof(Card), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Initializes a new instance of the <see cref="Card"/> class.
        /// </summary>
        public Card()
        {
            // A reference-type default passed to BindableProperty.Create would be one object
            // shared by every Card. Creating the collection here gives each card its own button
            // list. Buttons can still be replaced with null through the setter.
            this.Buttons = new ObservableCollection<CardButton>();
        }

        /// <summary>
        /// Gets or sets the title for the card.
        /// </summary>
        /// <value>Represents the title.</value>
        public string? Title
        {
            get
            {
                // The title defaults to null because TitleProperty is registered with a null
                // default.
                return (string?)GetValue(TitleProperty);
            }

            set
            {
                SetValue(TitleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the description for the card.
        /// </summary>
        /// <value>Represents the description string.</value>
        public string? Description
        {
            get
            {
                return (string?)GetValue(DescriptionProperty);
            }

            set
            {
                SetValue(DescriptionProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the subtitle for the card.
        /// </summary>
        /// <value>Represents the subtitle.</value>
        public string? Subtitle
        {
            get
            {
                // The subtitle defaults to null, like Title and Description.
                return (string?)GetValue(SubtitleProperty);

            }

            set
            {
                SetValue(SubtitleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the image for the card.
        /// </summary>
        /// <value>Represents the image.</value>
        public ImageSource? Image
        {
            get
            {
                // The image defaults to null, so a card may have no image.
                return (ImageSource?)GetValue(ImageProperty);
            }

            set
            {
                SetValue(ImageProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the buttons for the card.
        /// </summary>
        /// <value>Represents the buttons.</value>
        public IList<CardButton>? Buttons
        {
            get
            {
                return (IList<CardButton>?)GetValue(ButtonsProperty);
            }

            set
            {
                SetValue(ButtonsProperty, value);
            }
        }
    }
}
