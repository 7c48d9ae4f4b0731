namespace Syncfusion.Maui.Chat
{
    using global::Microsoft.Maui.Controls;

    using global::System;
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
        using global::System.ComponentModel;

    /// <summary>
    /// Represents the model for an hyperlink message.
    /// </summary>
    public class HyperlinkMessage : TextMessage, IHyperlinkMessage
    {
        #region Members
        /// <summary>
        /// The url programmatic bindable property.
        /// </summary> 
        public static readonly BindableProperty UrlProperty =
            BindableProperty.Create(nameof(Url), typeof(string), typeof(HyperlinkMessage), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Initializes a new instance of the <see cref="HyperlinkMessage"/> class.
        /// </summary>
        public HyperlinkMessage()
        {
        }

        /// <summary>
        /// Gets or sets the url for the hyperlink message.
        /// </summary>
        /// <value>Represents the location url.</value>
        public string? Url
        {
            get
            {
                // No default is registered, so Url is null until set. The string is stored as
                // given, and nothing here checks that it is a well-formed address.
                return (string?)GetValue(UrlProperty);
            }

            set
            {
                SetValue(UrlProperty, value);
            }
        }
        #endregion
    }
}
