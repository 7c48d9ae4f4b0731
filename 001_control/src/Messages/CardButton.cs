namespace Syncfusion.Maui.Chat
{
    using global::Microsoft.Maui.Controls;
    using global::System;
    using global::System.ComponentModel;

    /// <summary>
    /// Represents model for card buttons.
    /// </summary>
    public class CardButton : BindableObject, ICardButton
    {
        /// <summary>
        /// The title programmatic bindable property.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(CardButton), null, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The value programmatic bindable property.
        /// </summary>
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(string), typeof(CardButton), null, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the title for the card button.
        /// </summary>
        /// <value>Represents the title.</value>
        public string Title
        {
            get
            {
                // Title is declared as non-nullable, but TitleProperty defaults to null. This
                // getter returns null until a title is set.
                return (string)GetValue(TitleProperty);
            }

            set
            {
                SetValue(TitleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the value for the card button.
        /// </summary>
        public string? Value
        {
            get
            {
                // The value defaults to null, so a button may carry no value.
                return (string?)GetValue(ValueProperty);
            }

            set
            {
                SetValue(ValueProperty, value);
            }
        }
    }
}
