using Microsoft.Maui.Controls;
using Syncfusion.Maui.Chat.Helpers;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// Holds one button of a card; the card template handles its tap.
    /// </summary>
    public class CardButtonView : ContentView
    {
    }

    /// <summary>
    /// The buttons of a card, one <see cref="CardButtonView"/> per <see cref="Card.Buttons"/> item.
    /// </summary>
    public class CardButtonStack : SfStackLayout
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CardButtonStack"/> class.
        /// </summary>
        public CardButtonStack()
        {
            // Items come from the Buttons of the bound Card. The card template supplies the item
            // template.
            this.Spacing = 8;
            this.SetBinding(BindableLayout.ItemsSourceProperty, new Binding(nameof(Card.Buttons)));
        }
    }
}
