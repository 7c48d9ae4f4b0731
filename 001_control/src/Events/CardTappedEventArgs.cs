namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the event args provider for <see cref="SfChat.CardTapped"/> event.
    /// </summary>
    public class CardTappedEventArgs
    {
        /// <summary>
        /// Gets the <see cref="Card"/>.
        /// </summary>
        /// <value>The <see cref="Card"/>.</value>
        public Card Card { get; internal set; }

        /// <summary>
        /// Gets the <see cref="CardButton"/>.
        /// </summary>
        /// <value>The <see cref="CardButton"/>.</value>
        public CardButton Action { get; internal set; }

        /// <summary>
        /// Gets the <see cref="Message"/>.
        /// </summary>
        /// <value>The <see cref="Message"/>.</value>
        public ICardMessage Message { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether the event handled.
        /// If set to true, stops default behavior of sending message after executing the handler.
        /// </summary>
        public bool Handled { get; set; }
    }
}
