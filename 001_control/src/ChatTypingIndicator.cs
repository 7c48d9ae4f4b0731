namespace Syncfusion.Maui.Chat
{
    using global::Microsoft.Maui.Controls;
    using global::System;
    using global::System.Collections.Generic;
    using Syncfusion.Maui.DataSource.Extensions;
    using global::System.Collections.ObjectModel;
        using global::System.ComponentModel;

    /// <summary>
    /// Represents the chat typing indicator.
    /// </summary>
    public class ChatTypingIndicator : BindableObject
    {
        /// <summary>
        /// The text programmatic bindable property.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(ChatTypingIndicator), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The authors programmatic bindable property.
        /// </summary>
        public static readonly BindableProperty AuthorsProperty =
            BindableProperty.Create(nameof(Authors), typeof(IList<Author>), typeof(ChatTypingIndicator), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The avatar view type programmatic bindable property.
        /// </summary>
        public static readonly BindableProperty AvatarViewTypeProperty =
            BindableProperty.Create(nameof(AvatarViewType), typeof(AvatarViewType), typeof(ChatTypingIndicator), AvatarViewType.Image, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Initializes a new instance of the <see cref="ChatTypingIndicator"/> class.
        /// </summary>
        public ChatTypingIndicator()
        {
            // Each indicator gets its own collection here because no default is given to
            // AuthorsProperty, so it would otherwise start as null. An ObservableCollection also
            // raises change notifications when authors are added or removed. Authors can still be
            // set to null later, so readers must allow for that.
            Authors = new ObservableCollection<Author>();
        }

        /// <summary>
        /// Gets or sets the content of the typing indicator.
        /// </summary>
        public string? Text
        {
            get
            {
                // No default value is registered for TextProperty, so this returns null until a
                // value is set or bound.
                return (string?)GetValue(TextProperty);
            }

            set
            {
                SetValue(TextProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the authors to be shown in the indicator.
        /// </summary>
        public IList<Author>? Authors
        {
            get
            {
                return (IList<Author>?)GetValue(AuthorsProperty);
            }

            set
            {
                SetValue(AuthorsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating how typing indicator avatar image should be shown.The default value is <see cref="AvatarViewType.Image"/>.
        /// </summary>
        /// <value>A value in <see cref="AvatarViewType"/>, the default value is <see cref="AvatarViewType.Image"/>.</value>
        public AvatarViewType AvatarViewType
        {
            get
            {
                // Returns AvatarViewType.Image until a value is set, because that is the default
                // registered on AvatarViewTypeProperty.
                return (AvatarViewType)this.GetValue(AvatarViewTypeProperty);
            }

            set
            {
                this.SetValue(AvatarViewTypeProperty, value);
            }
        }
    }
}
