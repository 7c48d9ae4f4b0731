namespace Syncfusion.Maui.Chat
{
    using global::Microsoft.Maui.Controls;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
        using global::System.ComponentModel;

    /// <summary>
    /// Represents the message model for card.
    /// </summary>
    public class CardMessage : TextMessage, ICardMessage
    {
        /// <summary>
        /// The cards programmatic bindable property.
        /// </summary>
        public static readonly BindableProperty CardsProperty =
            BindableProperty.Create(nameof(Cards), typeof(IList<Card>), typeof(CardMessage), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Initializes a new instance of the <see cref="CardMessage"/> class.
        /// </summary>
        public CardMessage()
        {
            // The collection is created per instance here, so message cards are never shared
            // between CardMessage objects. Cards may still be set to null afterwards.
            this.Cards = new ObservableCollection<Card>();
        }

        /// <summary>
        /// Gets or sets a <see cref="Card"/> template for message.
        /// </summary>
        /// <value> Defining template for message. </value>
        public IList<Card>? Cards
        {
            get
            {
                return (IList<Card>?)GetValue(CardsProperty);
            }

            set
            {
                SetValue(CardsProperty, value);
            }
        }
    }
}
