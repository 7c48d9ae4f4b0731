namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the event args provider for the <see cref="SfChat"/> message interacted event.
    /// </summary>
    public class MessageInteractedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageInteractedEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="position">The position.</param>
        public MessageInteractedEventArgs(IMessage message, Microsoft.Maui.Graphics.Point position)
        {
            // The message is stored as given, without a null check, so handlers receive whatever
            // the raiser passed in. Message has no setter, so it is fixed at construction.
            // Handlers cannot point the event at a different message. The tapped, double-tapped
            // and long-pressed args add no members of their own and carry only this pair.
            this.Message = message;
            // Point is a struct, so the args keep their own copy of the position. Later changes to
            // the caller's variable do not reach handlers. Like Message, Position is read-only
            // after construction.
            this.Position = position;
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        /// <value>The message.</value>
        public IMessage Message { get; }

        /// <summary>
        /// Gets the position.
        /// </summary>
        /// <value>The position.</value>
        public Microsoft.Maui.Graphics.Point Position { get; }
    }

    #region pointer events

    /// <summary>
    /// Represents the event args provider for <see cref="SfChat.MessageTapped"/> event.
    /// </summary>
    public class MessageTappedEventArgs : MessageInteractedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageTappedEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="position">The position.</param>
        public MessageTappedEventArgs(IMessage message, Microsoft.Maui.Graphics.Point position) : base(message, position)
        {

        }
    }

    /// <summary>
    /// Represents the event args provider for <see cref="SfChat.MessageDoubleTapped"/> event. 
    /// </summary>
    public class MessageDoubleTappedEventArgs : MessageInteractedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageDoubleTappedEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="position">The position.</param>
        public MessageDoubleTappedEventArgs(IMessage message, Microsoft.Maui.Graphics.Point position) : base(message, position)
        {
        }
    }

    /// <summary>
    /// Represents the event provider for <see cref="SfChat.MessageLongPressed"/> event.
    /// </summary>
    public class MessageLongPressedEventArgs : MessageInteractedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageLongPressedEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="position">The position.</param>
        public MessageLongPressedEventArgs(IMessage message, Microsoft.Maui.Graphics.Point position) : base(message, position)
        {
        }
    }

    /// <summary>
    /// Represents the event argument for the <see cref="SfChat.MessageSwipeStarted"/>, <see cref="SfChat.MessageSwipeEnded"/>
    /// and <see cref="SfChat.MessageSwiping"/> event.
    /// </summary>
    public class MessageSwipeEventArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageSwipeEventArgs"/> class.
        /// </summary>
        /// <param name="message">Gets the swiped message.</param>
        /// <param name="swipeDirection">Gets the direction of the swipe.</param>
        public MessageSwipeEventArgs(IMessage message, Microsoft.Maui.SwipeDirection swipeDirection)
        {
            // Unlike MessageInteractedEventArgs, Message here has an internal setter. Code in this
            // assembly can therefore update an existing instance, but handlers cannot. The message
            // is not null-checked.
            this.Message = message;
            // SwipeDirection also has an internal setter. In the derived swipe args, only Handled
            // and Cancel are writable by handlers. SwipeOffSet, like this property, can be set
            // only inside the assembly.
            this.SwipeDirection = swipeDirection;
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        /// <value>The message.</value>
        public IMessage Message { get; internal set; }

        /// <summary>
        /// Gets the direction of the swipe.
        /// </summary>
        /// <value>The direction of the swipe.</value>
        public Microsoft.Maui.SwipeDirection SwipeDirection { get; internal set; }
    }

    /// <summary>
    /// Represents the message swiping event args provider for <see cref="SfChat.MessageSwiping"/> event.
    /// </summary>
    public class MessageSwipingEventArgs : MessageSwipeEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageSwipingEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="swipeDirection">The swipe direction.</param>
        public MessageSwipingEventArgs(IMessage message, Microsoft.Maui.SwipeDirection swipeDirection) : base(message, swipeDirection)
        {
        }

        /// <summary>
        /// Gets or sets the swipe height.
        /// </summary>
        /// <value>The height of the swipe.</value>
        public double SwipeOffSet { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether the event handled.
        /// </summary>
        public bool Handled { get; set; }
    }

    /// <summary>
    /// Represents the message swipe started event args provider for <see cref="MessageSwipeStartedEventArgs"/> event.
    /// </summary>
    public class MessageSwipeStartedEventArgs : MessageSwipeEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageSwipeStartedEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="swipeDirection">The swipe direction.</param>
        public MessageSwipeStartedEventArgs(IMessage message, Microsoft.Maui.SwipeDirection swipeDirection) : base(message, swipeDirection)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether the event should be canceled or not.
        /// </summary>
        /// <value><c>true</c> if the event is canceled; otherwise, <c>false</c>.</value>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Represents the message swipe ended event args provider for <see cref="MessageSwipeEndedEventArgs"/> event.
    /// </summary>
    public class MessageSwipeEndedEventArgs : MessageSwipeEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageSwipeEndedEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="swipeDirection">The swipe direction.</param>
        public MessageSwipeEndedEventArgs(IMessage message, Microsoft.Maui.SwipeDirection swipeDirection) : base(message, swipeDirection)
        {
        }

        /// <summary>
        /// Gets or sets the swipe height.
        /// </summary>
        /// <value>The height of the swipe.</value>
        public double SwipeOffSet { get; internal set; }
    }

    #endregion
}
