namespace Syncfusion.Maui.Chat
{
    using global::Microsoft.Maui.Controls;
    using global::System;
    using global::System.Collections.Generic;
using global::System.Collections.ObjectModel;
    using global::System.ComponentModel;
    /// <summary>
    /// Represents the suggestions of the SfChat.
    /// </summary>
    public class ChatSuggestions : BindableObject
    {
        /// <summary>
        /// The items programmatic bindable property.
        /// </summary>
        public static readonly BindableProperty ItemsProperty =
            BindableProperty.Create(nameof(Items), typeof(IList<ISuggestion>), typeof(ChatSuggestions), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The orientation programmatic bindable property.
        /// </summary>
        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(SuggestionsOrientation), typeof(ChatSuggestions), SuggestionsOrientation.Horizontal, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The item spacing programmatic bindable property.
        /// </summary>
        public static readonly BindableProperty ItemSpacingProperty =
            BindableProperty.Create(nameof(ItemSpacing), typeof(double), typeof(ChatSuggestions), 4d, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Initializes a new instance of the <see cref="ChatSuggestions"/> class.
        /// </summary>
        public ChatSuggestions()
        {
            // Each suggestions object gets its own observable list, because ItemsProperty
            // registers no default and would otherwise be null. The setter still accepts null.
            this.Items = new ObservableCollection<ISuggestion>();
        }

        /// <summary>
        /// Gets or sets the items of the suggestions.
        /// </summary>
        public IList<ISuggestion>? Items
        {
            get
            {
                return (IList<ISuggestion>?)GetValue(ItemsProperty);
            }

            set
            {
                SetValue(ItemsProperty, value); 
            }
        }

        /// <summary>
        /// Gets or sets the orientation of the suggestions.
        /// </summary>
        public SuggestionsOrientation Orientation
        {
            get
            {
                // Returns SuggestionsOrientation.Horizontal until a value is set.
                return (SuggestionsOrientation)GetValue(OrientationProperty);
            }

            set
            {
                SetValue(OrientationProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the item spacing of the suggestions.
        /// </summary>
        public double ItemSpacing
        {
            get
            {
                // The default spacing is 4. No validateValue callback is registered, so negative
                // or NaN spacing is accepted unchanged.
                return (double)GetValue(ItemSpacingProperty);
            }

            set
            {
                SetValue(ItemSpacingProperty, value);
            }
        }
    }
}
