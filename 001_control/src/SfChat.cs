using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Chat.Helpers;
using Syncfusion.Maui.Chat.Internals;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Core.Localization;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.Themes;
using SfGrid = Syncfusion.Maui.Chat.Helpers.SfGrid;

namespace Syncfusion.Maui.Chat
{
    using Syncfusion.Maui.DataSource;

    /// <summary>
    /// Represents a Syncfusion ChatView which enables the users to engage in a conversation from an application using a rich user interface.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The <see cref="SfChat"/> control displays a conversation UI with support for messages, avatars, timestamps, grouping,
    /// attachments, input views, suggestions, and multiple content types such as text, image, card, location, typing indicator,
    /// date/time picker messages and calendar input. Use <see cref="SfChat.Messages"/> or <see cref="SfChat.ItemsSource"/> to provide data.
    /// </para>
    /// <para>
    /// <b>Property ownership:</b>
    /// Sender-specific properties are prefixed with <c>Outgoing</c>, receiver-specific properties are prefixed with <c>Incoming</c>,
    /// and global properties apply to all messages.
    /// </para>
    /// <para>
    /// <b>Assigning messages collection and managing individual messages:</b>
    /// <see cref="SfChat.Messages"/> is a <see cref="System.Collections.Generic.IList{T}" /> of
    /// <see cref="Syncfusion.Maui.Chat.IMessage"/>. You can add or remove messages dynamically.
    /// </para>
    /// <para>
    /// <b>Managing Time breaks</b>
    /// <list type="table">
    /// <item>
    /// <term><b>Enabling or disabling time breaks</b></term>
    /// <description>Use the <see cref="SfChat.ShowTimeBreak"/> property to show or hide time breaks.</description>
    /// </item>
    /// <item>
    /// <term><b>Customize time break appearance using <see cref="SfChat.TimeBreakTemplate"/></b></term>
    /// <description>Use the <see cref="SfChat.TimeBreakTemplate"/> property to customize the time break in chat.</description>
    /// </item>
    /// <item>
    /// <term><b>Customizing date time format</b></term>
    /// <description>Control the time format using the <see cref="SfChat.OutgoingMessageTimestampFormat"/> and <see cref="SfChat.IncomingMessageTimestampFormat"/> string format properties.</description>
    /// </item>
    /// </list>
    /// </para>
    /// <para>
    /// <b>Managing attachment button</b>
    /// <list type="table">
    /// <item>
    /// <term><b>Display or hide attachment button</b></term>
    /// <description>Use the <see cref="SfChat.ShowAttachmentButton"/> property to display or hide attachment button.</description>
    /// </item>
    /// <item>
    /// <term><b>Set attachment template</b></term>
    /// <description>Use the <see cref="SfChat.AttachmentButtonTemplate"/> property to customize the attachment button.</description>
    /// </item>
    /// <item>
    /// <term><b>Set command parameter</b></term>
    /// <description>Use the <see cref="SfChat.AttachmentButtonCommandParameter"/> property to set the command parameter.</description>
    /// </item>
    /// <item>
    /// <term><b>Handling the attachment button clicked event</b></term>
    /// <description>Use the <see cref="SfChat.AttachmentButtonClicked"/> event to handle attachment button click.</description>
    /// </item>
    /// </list>
    /// </para>
    /// <para>
    /// <b>Lazy loading or load more support:</b>
    /// Implement <c>LoadMoreCommand</c> and provide <c>LoadMoreCommandParameter</c> to run async code to fetch historic messages.
    /// Use <c>IsLazyLoading</c> to manually manage the async operation or remove the <c>LoadMoreCommandParameter</c> to handle automatically.
    /// Refer to <see cref="SfChat.LoadMoreBehavior"/> to modify the lazy loading position in chat UI.
    /// </para>
    /// <para>
    /// <b>Managing <see cref="SfChat.TypingIndicatorViewHeight"/></b>
    /// <list type="table">
    /// <item>
    /// <term><b>Displaying or hiding typing indicator</b></term>
    /// <description>Use the <see cref="SfChat.ShowTypingIndicator"/> property to display or hide typing indicator.</description>
    /// </item>
    /// <item>
    /// <term><b>Setting typing indicator</b></term>
    /// <description>Use the <see cref="SfChat.TypingIndicator"/> property to assign typing indicator data.</description>
    /// </item>
    /// </list>
    /// </para>
    /// <para>
    /// <b>Managing <see cref="SfChat.ShowKeyboardAlways"/> in message input view</b>
    /// <list type="table">
    /// <item>
    /// <term><b>Changing input view visibility</b></term>
    /// <description>Use the <see cref="SfChat.ShowMessageInputView"/>  property to control the visibility of the message input view.</description>
    /// </item>
    /// </list>
    /// </para>
    /// </remarks>
    public class SfChat : SfContentView, IParentThemeElement, IThemeElement, ITouchListener
    {
        #region Internal Fields

        /// <summary>
        /// The data source that underlying ItemsSource.
        /// </summary>
        internal DataSource dataSource;

        /// <summary>
        /// Indicates whether DataSource is changing.
        /// </summary>
        internal bool isItemsSourceChanging;

        #endregion

        #region Private Fields

        private Grid mainGrid;
        /// <summary>
        /// Holds the scroll offset worked out when a lazy load ends, so OnLoadMoreBehaviorChanged
        /// can restore the position when the behavior returns to None.
        /// </summary>
        private double currentScrollY;

        #endregion

        #region Fields

        internal bool currentlyDisposing = false;

        #endregion

        #region BindableProperty

        /// <summary>
        /// Identifies the <see cref="SfChat.Messages"/> dependency property, backing the <see cref="Messages"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to get or sets the chat messages.</value>
        /// <remarks>
        /// The <see cref="SfChat.Messages"/> collection contains set of conversations based on authors.
        /// </remarks>
        public static readonly BindableProperty MessagesProperty =
            BindableProperty.Create(nameof(Messages), typeof(IList<object>), typeof(SfChat), null, BindingMode.TwoWay, propertyChanged: OnMessagesCollectionChanged, coerceValue: null);

        /// <summary>
        /// Identifies the <see cref="SfChat.ItemsSource"/> dependency property, backing the <see cref="ItemsSource"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to get or set the view model data.</value>
        /// <remarks>
        /// Use the <see cref="SfChat.ItemsSource"/> to display a collection of view models. Optionally, use the
        /// <see cref="IChatMessageConverter"/> to convert ItemsSource to chat messages using custom logic.
        /// </remarks>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfChat), null, BindingMode.TwoWay, propertyChanged: OnItemsSourceChanged, coerceValue: null);

        /// <summary>
        /// Identifies the <see cref="SfChat.ItemsSourceConverter"/> dependency property, backing the <see cref="ItemsSourceConverter"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to get or set the converter with custom logic.</value>
        /// <remarks>
        /// The <see cref="SfChat.ItemsSourceConverter"/> is use to convert ItemsSource to chat messages using custom logic.
        /// </remarks>
        public static readonly BindableProperty ItemsSourceConverterProperty =
            BindableProperty.Create(nameof(ItemsSourceConverter), typeof(IChatMessageConverter), typeof(SfChat), null, BindingMode.TwoWay, propertyChanged: OnItemsSourceConverterChanged, coerceValue: null);

        /// <summary>
        /// Identifies the <see cref="SfChat.CurrentUser"/> dependency property, backing the <see cref="CurrentUser"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to get or sets the current user.</value> 
        public static readonly BindableProperty CurrentUserProperty =
            BindableProperty.Create(nameof(CurrentUser), typeof(Author), typeof(SfChat), defaultValue: null, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="SfChat.MessageTemplate"/> dependency property, backing the <see cref="MessageTemplate"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to get or sets the chat item message template.</value>
        /// <remarks>
        /// DataTemplates are a powerful way to customize chat messages in various views. DataTemplates provide control over chat item behavior
        /// and can be used to create complex layouts for individual message items.
        /// </remarks>
        /// <example>
        /// Create a new DataTemplate resource and set it to the SfChat's ItemTemplate property.
        /// <code lang="XAML">
        /// <![CDATA[
        /// <chat:SfChat.MessageTemplate>
        ///     <DataTemplate x:Key="itemTemplate">
        ///         <Frame BackgroundColor="White" Style="{StaticResource DefaultMessageFrameStyle}">
        ///             <Label Text="{Binding Data.Text}" />
        ///         </Frame>
        ///     </DataTemplate>
        /// </chat:SfChat.MessageTemplate>
        /// ]]>
        /// </code>
        /// </example>
        public static readonly BindableProperty MessageTemplateProperty =
            BindableProperty.Create(nameof(MessageTemplate), typeof(DataTemplate), typeof(SfChat), defaultValue: null, BindingMode.TwoWay, propertyChanged: OnMessageTemplateChanged);

        /// <summary>
        /// Identifies the <see cref="SfChat.Suggestions"/> dependency property, backing the <see cref="Suggestions"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to get or sets the suggestions that will appear on the suggestion view.</value>
        public static readonly BindableProperty SuggestionsProperty =
            BindableProperty.Create(nameof(Suggestions), typeof(ChatSuggestions), typeof(SfChat), defaultValue: null, BindingMode.TwoWay, propertyChanged: OnSuggestionsChanged);

        /// <summary>
        /// Identifies the <see cref="SfChat.ShowIncomingMessageTimestamp"/> dependency property, backing the <see cref="ShowIncomingMessageTimestamp"/> property.
        /// </summary>
        /// <value> A read-write bindable property that uses to show or hide the received message timestamp.</value>
        /// <example>
        /// Sample accessing the property from xaml:
        /// <code lang="XAML">
        /// <![CDATA[
        ///     <chat:SfChat ShowIncomingMessageTimestamp="False"/>
        /// ]]>
        /// </code>
        /// </example>
        /// <example>
        /// Sample for accessing it from cs file:
        /// <code lang="C#">
        /// <![CDATA[
        ///     this.chat.ShowIncomingMessageTimestamp = true;
        /// ]]>
        /// </code>
        /// </example>
        public static readonly BindableProperty ShowIncomingMessageTimestampProperty =
            BindableProperty.Create(nameof(ShowIncomingMessageTimestamp), typeof(bool), typeof(SfChat), true, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="SfChat.ShowOutgoingMessageTimestamp"/> dependency property, backing the <see cref="ShowOutgoingMessageTimestamp"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to show or hide the sent message timestamp.</value>
        /// <example>
        /// Sample accessing the property from xaml:
        /// <code lang="XAML">
        /// <![CDATA[
        ///     <chat:SfChat ShowOutgoingMessageTimestamp="False"/>
        /// ]]>
        /// </code>
        /// </example>
        /// <example>
        /// Sample for accessing it from cs file:
        /// <code lang="C#">
        /// <![CDATA[
        ///     this.chat.ShowOutgoingMessageTimestamp = true;
        /// ]]>
        /// </code>
        /// </example>
        public static readonly BindableProperty ShowOutgoingMessageTimestampProperty =
            BindableProperty.Create(nameof(ShowOutgoingMessageTimestamp), typeof(bool), typeof(SfChat), true, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="SfChat.ShowIncomingMessageAvatar"/> dependency property, backing the <see cref="ShowIncomingMessageAvatar"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to show or hide the received message avatar.</value>
        /// <remarks>
        /// To check whether the received message avatar is visible or not.
        /// </remarks>
        /// <example>
        /// Sample accessing the property from xaml:
        /// <code lang="XAML">
        /// <![CDATA[
        ///     <chat:SfChat ShowIncomingMessageAvatar="False"/>
        /// ]]>
        /// </code>
        /// </example>
        /// <example>
        /// Sample for accessing it from cs file:
        /// <code lang="C#">
        /// <![CDATA[
        ///    this.chat.ShowIncomingMessageAvatar = true;
        /// ]]>
        /// </code>
        /// </example>
        public static readonly BindableProperty ShowIncomingMessageAvatarProperty =
            BindableProperty.Create(nameof(ShowIncomingMessageAvatar), typeof(bool), typeof(SfChat), true, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="SfChat.CanAutoScrollToBottom"/> dependency property, backing the <see cref="CanAutoScrollToBottom"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to scroll the chat to bottom when the new message added to the <see cref="Messages"/>.</value>
        public static readonly BindableProperty CanAutoScrollToBottomProperty =
            BindableProperty.Create(nameof(CanAutoScrollToBottom), typeof(bool), typeof(SfChat), true, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="SfChat.AllowMultilineInput"/> dependency property, backing the <see cref="AllowMultilineInput"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to get or sets value whether the multiline input is enabled or not.</value>
        public static readonly BindableProperty AllowMultilineInputProperty =
            BindableProperty.Create(nameof(AllowMultilineInput), typeof(bool), typeof(SfChat), true, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="SfChat.ShowIncomingMessageAuthorName"/> dependency property, backing the <see cref="ShowIncomingMessageAuthorName"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to show or hide the received author's name.</value>
        /// <example>
        /// Sample accessing the property from xaml:
        /// <code lang="XAML">
        /// <![CDATA[
        ///    <chat:SfChat ShowIncomingMessageAuthorName="False"/>
        /// ]]>
        /// </code>
        /// </example>
        /// <example>
        /// Sample for accessing it from cs file:
        /// <code lang="C#">
        /// <![CDATA[
        ///     this.chat.ShowIncomingMessageAuthorName = true;
        /// ]]>
        /// </code>
        /// </example>
        public static readonly BindableProperty ShowIncomingMessageAuthorNameProperty =
            BindableProperty.Create(nameof(ShowIncomingMessageAuthorName), typeof(bool), typeof(SfChat), true, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="SfChat.IncomingMessageTimestampFormat"/> dependency property, backing the <see cref="IncomingMessageTimestampFormat"/> property.
        /// </summary>
        /// <value> A read-write bindable property that uses to change the timestamp format of the received messages.</value>
        /// <example>
        /// Sample accessing the property from xaml:
        /// <code lang="XAML">
        /// <![CDATA[
        ///     <chat:SfChat IncomingMessageTimestampFormat="HH:mm"/>
        /// ]]>
        /// </code>
        /// </example>
        /// <example>
        /// Sample for accessing it from cs file:
        /// <code lang="C#">
        /// <![CDATA[
        ///     this.chat.IncomingMessageTimestampFormat = "HH:mm";
        /// ]]>
        /// </code>
        /// </example>
        public static readonly BindableProperty IncomingMessageTimestampFormatProperty =
            BindableProperty.Create(nameof(IncomingMessageTimestampFormat), typeof(string), typeof(SfChat), "MM/dd/yyyy : h:mm tt", BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="SfChat.ShowAttachmentButton"/> dependency property, backing the <see cref="ShowAttachmentButton"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to indicates whether attachment button is shown or hidden.</value>
        public static readonly BindableProperty ShowAttachmentButtonProperty =
            BindableProperty.Create(nameof(ShowAttachmentButton), typeof(bool), typeof(SfChat), false, BindingMode.TwoWay, propertyChanged: OnShowAttachmentButtonChanged);

        /// <summary>
        /// Identifies the <see cref="SfChat.OutgoingMessageTimestampFormat"/> dependency property, backing the <see cref="OutgoingMessageTimestampFormat"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to change the timestamp format of the sent messages.</value>
        /// <example>
        /// Sample accessing the property from xaml:
        /// <code lang="XAML">
        /// <![CDATA[
        ///     <chat:SfChat OutgoingMessageTimestampFormat="HH:mm"/>
        /// ]]>
        /// </code>
        /// </example>
        /// <example>
        /// Sample for accessing it from cs file:
        /// <code lang="C#">
        /// <![CDATA[
        ///     this.chat.OutgoingMessageTimestampFormat = "HH:mm";
        /// ]]>
        /// </code>
        /// </example>
        public static readonly BindableProperty OutgoingMessageTimestampFormatProperty =
            BindableProperty.Create(nameof(OutgoingMessageTimestampFormat), typeof(string), typeof(SfChat), "MM/dd/yyyy : h:mm tt", BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="SfChat.ShowTimeBreak"/> dependency property, backing the <see cref="ShowTimeBreak"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to show or hide the time breaks.</value>
        public static readonly BindableProperty ShowTimeBreakProperty =
            BindableProperty.Create(nameof(ShowTimeBreak), typeof(bool), typeof(SfChat), false, BindingMode.TwoWay, propertyChanged: OnShowTimeBreakChanged);

        /// <summary>
        /// Identifies the <see cref="SfChat.TimeBreakTemplate"/> dependency property, backing the <see cref="TimeBreakTemplate"/> property.
        /// </summary>
        /// <value>A read-write bindable property that sets the UI for the time break interval between different times.</value>
        public static readonly BindableProperty TimeBreakTemplateProperty =
           BindableProperty.Create(nameof(TimeBreakTemplate), typeof(DataTemplate), typeof(SfChat), defaultValue: null, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="SfChat.AttachmentButtonTemplate"/> dependency property, backing the <see cref="AttachmentButtonTemplate"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to set the UI for the attachment.</value>
        public static readonly BindableProperty AttachmentButtonTemplateProperty =
           BindableProperty.Create(nameof(AttachmentButtonTemplate), typeof(DataTemplate), typeof(SfChat), defaultValue: null, BindingMode.TwoWay, propertyChanged: OnAttachmentTemplateChanged);

        /// <summary>
        /// Identifies the <see cref="SfChat.AttachmentButtonCommandParameter"/> dependency property, backing the <see cref="AttachmentButtonCommandParameter"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to set the command parameter.</value>
        public static readonly BindableProperty AttachmentButtonCommandParameterProperty =
          BindableProperty.Create(nameof(AttachmentButtonCommandParameter), typeof(object), typeof(SfChat), defaultValue: null, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="SfChat.StickyTimeBreak"/> dependency property, backing the <see cref="StickyTimeBreak"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to Sticky the time breaks.</value>
        public static readonly BindableProperty StickyTimeBreakProperty =
            BindableProperty.Create(nameof(StickyTimeBreak), typeof(bool), typeof(SfChat), true, BindingMode.TwoWay, propertyChanged: OnStickyTimeBreakChanged);

        /// <summary>
        /// Identifies the <see cref="SfChat.ShowTypingIndicator"/> dependency property, backing the <see cref="ShowTypingIndicator"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to show or hide the typing indicator view.</value>
        public static readonly BindableProperty ShowTypingIndicatorProperty =
            BindableProperty.Create(nameof(ShowTypingIndicator), typeof(bool), typeof(SfChat), false, BindingMode.TwoWay, propertyChanged: OnShowTypingIndicatorChanged);

        /// <summary>
        /// Identifies the <see cref="SfChat.TypingIndicator"/> dependency property, backing the <see cref="TypingIndicator"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to initialize the typing indicator.</value>
        public static readonly BindableProperty TypingIndicatorProperty =
            BindableProperty.Create(nameof(TypingIndicator), typeof(ChatTypingIndicator), typeof(SfChat), defaultValue: null, BindingMode.TwoWay, propertyChanged: OnTypingIndicatorChanged);

        /// <summary>
        /// Identifies the <see cref="SfChat.ShowMessageInputView"/> dependency property, backing the <see cref="ShowMessageInputView"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to show or hide the message input view.</value>
        public static readonly BindableProperty ShowMessageInputViewProperty =
            BindableProperty.Create(nameof(ShowMessageInputView), typeof(bool), typeof(SfChat), true, BindingMode.TwoWay, propertyChanged: OnShowMessageInputViewChanged);

        /// <summary>
        /// Identifies the <see cref="SfChat.SendMessageCommand"/> dependency property, backing the <see cref="SendMessageCommand"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to execute the command when send button is tapped.</value>
        /// <example>
        /// Sample accessing the property from xaml:
        /// <code lang="XAML">
        /// <![CDATA[
        ///    <chat:SfChat SendMessageCommand="sendMessageCommand"/>
        /// ]]>
        /// </code>
        /// </example>
        public static readonly BindableProperty SendMessageCommandProperty =
            BindableProperty.Create(nameof(SendMessageCommand), typeof(ICommand), typeof(SfChat), defaultValue: null, BindingMode.OneWay);

        /// <summary>
        /// Identifies the <see cref="SfChat.AttachmentButtonCommand"/> dependency property, backing the <see cref="AttachmentButtonCommand"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to get or sets the command to execute when the attachment button is clicked.</value>
        public static readonly BindableProperty AttachmentButtonCommandProperty =
            BindableProperty.Create(nameof(AttachmentButtonCommand), typeof(ICommand), typeof(SfChat), defaultValue: null, BindingMode.OneWay);

        /// <summary>
        /// Identifies the <see cref="SfChat.SuggestionItemSelectedCommand"/> dependency property, backing the <see cref="SuggestionItemSelectedCommand"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to get or sets the command that executes when the suggestion is selected.</value>
        public static readonly BindableProperty SuggestionItemSelectedCommandProperty =
            BindableProperty.Create(nameof(SuggestionItemSelectedCommand), typeof(ICommand), typeof(SfChat), defaultValue: null, BindingMode.OneWay);

        /// <summary>
        /// Identifies the <see cref="SfChat.ImageTappedCommand"/> dependency property, backing the <see cref="ImageTappedCommand"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to get or sets the command that executes when Outgoing or Incoming Image message is tapped.</value>
        public static readonly BindableProperty ImageTappedCommandProperty =
            BindableProperty.Create(nameof(ImageTappedCommand), typeof(ICommand), typeof(SfChat), defaultValue: null, BindingMode.OneWay);

        /// <summary>
        /// Identifies the <see cref="SfChat.CardCommand"/> dependency property, backing the <see cref="CardCommand"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to get or sets the command that executes when cards or (button within card) is tapped.</value>
        public static readonly BindableProperty CardCommandProperty =
            BindableProperty.Create(nameof(CardCommand), typeof(ICommand), typeof(SfChat), defaultValue: null, BindingMode.OneWay);

        /// <summary>
        /// Identifies the <see cref="SfChat.MessageShape"/> dependency property, backing the <see cref="MessageShape"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to changes the shape of sent/received message border.</value>
        public static readonly BindableProperty MessageShapeProperty =
            BindableProperty.Create(nameof(MessageShape), typeof(MessageShape), typeof(SfChat), MessageShape.RoundedRectangle, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="SfChat.ShowKeyboardAlways"/> dependency property, backing the <see cref="ShowKeyboardAlways"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to show or hide the keyboard always at the need of user experience.</value>
        /// <example>
        /// Sample accessing the property from xaml:
        /// <code lang="XAML">
        /// <![CDATA[
        ///    <chat:SfChat ShowKeyboardAlways="False"/>
        /// ]]>
        /// </code>
        /// </example>
        /// <example>
        /// Sample for accessing it from cs file:
        /// <code lang="C#">
        /// <![CDATA[
        ///    this.chat.ShowKeyboardAlways = true;
        /// ]]>
        /// </code>
        /// </example>
        public static readonly BindableProperty ShowKeyboardAlwaysProperty =
            BindableProperty.Create(nameof(ShowKeyboardAlways), typeof(bool), typeof(SfChat), true, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="SfChat.LoadMoreTemplate"/> dependency property, backing the <see cref="LoadMoreTemplate"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to show lazy loading.</value>
        public static readonly BindableProperty LoadMoreTemplateProperty =
            BindableProperty.Create(nameof(LoadMoreTemplate), typeof(DataTemplate), typeof(SfChat), defaultValue: null, BindingMode.TwoWay, propertyChanged: OnLoadMoreTemplateChanged);

        /// <summary>
        /// Identifies the <see cref="SfChat.LoadMoreCommand"/> dependency property, backing the <see cref="LoadMoreCommand"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to implement lazy load.</value>
        public static readonly BindableProperty LoadMoreCommandProperty =
            BindableProperty.Create(nameof(LoadMoreCommand), typeof(ICommand), typeof(SfChat), defaultValue: null, BindingMode.OneWay, propertyChanged: OnLoadMoreCommandChanged);

        /// <summary>
        /// Identifies the <see cref="SfChat.LoadMoreCommandParameter"/> dependency property, backing the <see cref="LoadMoreCommandParameter"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to get or sets the command parameter.</value>
        /// <example>
        /// Sample accessing the property from xaml:
        /// <code lang="XAML">
        /// <![CDATA[
        ///    <chat:SfChat LoadMoreCommandParameter=""/> 
        /// ]]>
        /// </code>
        /// </example>
        /// <example>
        /// Sample for accessing it from cs file:
        /// <code lang="C#">
        /// <![CDATA[
        ///    this.chat.LoadMoreCommandParameter = this.Messages[0];
        /// ]]>
        /// </code>
        /// </example>
        public static readonly BindableProperty LoadMoreCommandParameterProperty =
            BindableProperty.Create(nameof(LoadMoreCommandParameter), typeof(object), typeof(SfChat), defaultValue: null, BindingMode.TwoWay, propertyChanged: OnLoadMoreCommandParameterChanged);

        /// <summary>
        /// Identifies the <see cref="SfChat.IsLazyLoading"/> dependency property, backing the <see cref="IsLazyLoading"/> property.
        /// </summary>
        /// <value>A read-write bindable property that for controlling lazy loading at the required event.</value>
        /// <example>
        /// Sample accessing the property from xaml:
        /// <code lang="XAML">
        /// <![CDATA[
        ///    <chat:SfChat IsLazyLoading="True"/> 
        /// ]]>
        /// </code>
        /// </example>
        /// <example>
        /// Sample for accessing it from cs file:
        /// <code lang="C#">
        /// <![CDATA[
        ///    this.chat.IsLazyLoading = true;
        /// ]]>
        /// </code>
        /// </example>
        public static readonly BindableProperty IsLazyLoadingProperty =
            BindableProperty.Create(nameof(IsLazyLoading), typeof(bool), typeof(SfChat), false, BindingMode.TwoWay, propertyChanged: OnIsLazyLoadingChanged);

        /// <summary>
        /// Identifies the <see cref="SfChat.LoadMoreBehavior"/> dependency property, backing the <see cref="LoadMoreBehavior"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to place the LoadMoreView beginning or end of <see cref="SfChat"/></value>
        public static readonly BindableProperty LoadMoreBehaviorProperty =
            BindableProperty.Create(nameof(LoadMoreBehavior), typeof(LoadMoreOption), typeof(SfChat), LoadMoreOption.None, BindingMode.TwoWay, propertyChanged: OnLoadMoreBehaviorChanged);

        /// <summary>
        /// Identifies the <see cref="SfChat.MessageTappedCommand"/> dependency property, backing the <see cref="MessageTappedCommand"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to get or sets the command that is executed when a message in a chat is tapped.</value> 
        public static readonly BindableProperty MessageTappedCommandProperty =
            BindableProperty.Create(nameof(MessageTappedCommand), typeof(ICommand), typeof(SfChat), defaultValue: null, BindingMode.Default);

        /// <summary>
        /// Identifies the <see cref="SfChat.MessageDoubleTappedCommand"/> dependency property, backing the <see cref="MessageDoubleTappedCommand"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to get or sets the command that is executed when a message in a chat is double tapped.</value> 
        public static readonly BindableProperty MessageDoubleTappedCommandProperty =
            BindableProperty.Create(nameof(MessageDoubleTappedCommand), typeof(ICommand), typeof(SfChat), defaultValue: null, BindingMode.Default);

        /// <summary>
        /// Identifies the <see cref="SfChat.MessageLongPressedCommand"/> dependency property, backing the <see cref="MessageLongPressedCommand"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to get or sets the command that is executed when a message in a chat is long pressed.</value> 
        public static readonly BindableProperty MessageLongPressedCommandProperty =
            BindableProperty.Create(nameof(MessageLongPressedCommand), typeof(ICommand), typeof(SfChat), defaultValue: null, BindingMode.Default);

        /// <summary>
        /// Identifies the <see cref="SfChat.TypingIndicatorViewHeight"/> dependency property, backing the <see cref="TypingIndicatorViewHeight"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to get or sets the typing indicator view height.</value> 
        public static readonly BindableProperty TypingIndicatorViewHeightProperty =
            BindableProperty.Create(nameof(TypingIndicatorViewHeight), typeof(double), typeof(SfChat), 24.0, BindingMode.TwoWay, propertyChanged: OnTypingIndicatorViewHeightChanged);

        /// <summary>
        /// Identifies the <see cref="SfChat.AllowSwiping"/> dependency property, backing the <see cref="AllowSwiping"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to get or sets a value indicating whether swipe reply is enabled in <see cref="SfChat"/>.</value> 
        public static readonly BindableProperty AllowSwipingProperty =
            BindableProperty.Create(nameof(AllowSwiping), typeof(bool), typeof(SfChat), false, BindingMode.TwoWay, propertyChanged: OnAllowSwipingChanged);

        /// <summary>
        /// Identifies the <see cref="SfChat.MaxSwipeOffset"/> dependency property, backing the <see cref="MaxSwipeOffset"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to get or sets a value that indicates how far a chat item can be moved during a swipe.</value> 
        public static readonly BindableProperty MaxSwipeOffsetProperty =
            BindableProperty.Create(nameof(MaxSwipeOffset), typeof(double), typeof(SfChat), 100.0, BindingMode.TwoWay, propertyChanged: OnMaxSwipeOffsetChanged);

        /// <summary>
        /// Identifies the <see cref="SfChat.StartSwipeTemplate"/> dependency property, backing the <see cref="StartSwipeTemplate"/> property.
        /// </summary>
        /// <value>A read-write bindable property that get or sets the template for the visual element that appears at the start of the chat item while swiping.</value> 
        public static readonly BindableProperty StartSwipeTemplateProperty =
            BindableProperty.Create(nameof(StartSwipeTemplate), typeof(DataTemplate), typeof(SfChat), defaultValue: null, BindingMode.TwoWay, propertyChanged: OnStartSwipeTemplateChanged);

        /// <summary>
        /// Identifies the <see cref="SfChat.EndSwipeTemplate"/> dependency property, backing the <see cref="EndSwipeTemplate"/> property.
        /// </summary>
        /// <value>A read-write bindable property that get or sets the template for the visual element that appears at the end of the chat item while swiping.</value> 
        public static readonly BindableProperty EndSwipeTemplateProperty =
            BindableProperty.Create(nameof(EndSwipeTemplate), typeof(DataTemplate), typeof(SfChat), defaultValue: null, BindingMode.TwoWay, propertyChanged: OnEndSwipeTemplateChanged);

        /// <summary>
        /// Identifies the <see cref="SfChat.MessageSpacing"/> dependency property, backing the <see cref="MessageSpacing"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to get or sets the spacing between the messages.</value>
        public static readonly BindableProperty MessageSpacingProperty =
           BindableProperty.Create(nameof(MessageSpacing), typeof(double), typeof(SfChat), 8d, BindingMode.TwoWay, propertyChanged: OnMessageSpacingChanged);

        /// <summary>
        /// Identifies the <see cref="SfChat.ShowOutgoingMessageAvatar"/> dependency property, backing the <see cref="ShowOutgoingMessageAvatar"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to show or hide the sent message avatar.</value>
        /// <remarks>
        /// To check whether the sent message avatar is visible or not.
        /// </remarks>
        /// <example>
        /// Sample accessing the property from xaml:
        /// <code lang="XAML">
        /// <![CDATA[
        ///     <chat:SfChat ShowOutgoingMessageAvatar="False"/>
        /// ]]>
        /// </code>
        /// </example>
        /// <example>
        /// Sample for accessing it from cs file:
        /// <code lang="C#">
        /// <![CDATA[
        ///    this.chat.ShowOutgoingMessageAvatar = true;
        /// ]]>
        /// </code>
        /// </example>
        public static readonly BindableProperty ShowOutgoingMessageAvatarProperty =
             BindableProperty.Create(nameof(ShowOutgoingMessageAvatar), typeof(bool), typeof(SfChat), false, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="SfChat.ShowOutgoingMessageAuthorName"/> dependency property, backing the <see cref="ShowOutgoingMessageAuthorName"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to show or hide the sent message author's name.</value>
        /// <example>
        /// Sample accessing the property from xaml:
        /// <code lang="XAML">
        /// <![CDATA[
        ///    <chat:SfChat ShowOutgoingMessageAuthorName="False"/>
        /// ]]>
        /// </code>
        /// </example>
        /// <example>
        /// Sample for accessing it from cs file:
        /// <code lang="C#">
        /// <![CDATA[
        ///     this.chat.ShowOutgoingMessageAuthorName = true;
        /// ]]>
        /// </code>
        /// </example>
        public static readonly BindableProperty ShowOutgoingMessageAuthorNameProperty =
            BindableProperty.Create(nameof(ShowOutgoingMessageAuthorName), typeof(bool), typeof(SfChat), false, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="SfChat.ChatStyle"/> dependency property, backing the <see cref="ChatStyle"/> property.
        /// </summary>
        /// <value>A read-write bindable property that uses to customize the appearance of the chat.</value>
        internal static readonly BindableProperty ChatStyleProperty =
            BindableProperty.Create(nameof(ChatStyle), typeof(ChatStyle), typeof(SfChat), default(ChatStyle), BindingMode.TwoWay);
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SfChat"/> class.
        /// </summary>
        public SfChat()
        {
            LicenseHelper.ValidateLicense(this, false);
            // ChatStyle must exist before the Background binding below, which uses it as its
            // source. Setting Parent makes the style part of this control's element tree.
            ChatStyle = new ChatStyle(this);
            ChatStyle.Parent = this;
            // Assigning Messages here fires OnMessagesCollectionChanged while ChatListView is
            // still null; that handler skips the list in this case.
            this.Messages = new ObservableCollection<object>();
            // Gives messages created by this control a non-null Author from the start; apps
            // replace it through CurrentUser.
            this.CurrentUser = new Author() { Name = "Current User" };
            this.ChatListView = new ChatListView(this);
            this.SetBinding(BackgroundProperty, new Binding(nameof(ChatStyle.ChatBackground), source: this.ChatStyle));
            // Row 0 (star) gives the message list all remaining height. Row 1 (auto) sizes to the
            // footer. RowSpacing 0 keeps the two rows flush.
            this.mainGrid = new SfGrid()
            {
                RowSpacing = 0d,
                RowDefinitions = new RowDefinitionCollection()
                {
                    new RowDefinition() { Height = GridLength.Star },
                    new RowDefinition() { Height = GridLength.Auto },
                },
            };
            // CreateChatFooterView is virtual. A result that is null or not a ChatFooterView falls
            // back to a MessageInputView, so FooterView is never null after this line.
            this.FooterView = (this.CreateChatFooterView() as ChatFooterView) ?? new MessageInputView(this);
            // Editor is get-only, so it is captured once here from the footer's typing area.
            // Replacing FooterView later does not change it.
            this.Editor = this.FooterView.TypingArea;

            this.mainGrid.SetRow(this.ChatListView, 0);
            this.mainGrid.SetRow(this.FooterView, 1);

            this.mainGrid.Children.Add(this.ChatListView);
            this.mainGrid.Children.Add(this.FooterView);
            // The typing indicator binds to this control, so its bindings read SfChat properties
            // directly.
            this.TypingIndicatorView = new TypingIndicatorView(this);
            this.TypingIndicatorView.BindingContext = this;
            // The template returns the same TypingIndicatorView instance every time it is used, so
            // the list footer and the TypingIndicatorView property are always one view.
            this.ChatListView.FooterTemplate = new DataTemplate(() => { return this.TypingIndicatorView; });
            this.Content = this.mainGrid;
            // A height of 0 keeps the typing indicator collapsed until TypingIndicator is
            // assigned, which applies TypingIndicatorViewHeight.
            this.TypingIndicatorView.HeightRequest = 0d;
            // MessageTemplate is still at its null default here, so the selector is always
            // installed. OnMessageTemplateChanged replaces it when a template is set.
            if (this.MessageTemplate == null)
            {
                this.ChatListView.ItemTemplate = new ChatMessageTemplateSelector(this);
            }

            // The data source drives ItemsSource support. Changes to its DisplayItems are mirrored
            // into Messages by OnDataSourceDisplayItemsCollectionChanged.
            this.dataSource = new DataSource();
            this.dataSource.DisplayItems.CollectionChanged += this.OnDataSourceDisplayItemsCollectionChanged;

            // Registers this control for its own pointer input so OnTouch runs.
            this.AddTouchListener(this);
            // Theme resources are registered by key here, which is why GetThemeDictionary returns
            // no dictionary of its own.
            ThemeElement.InitializeThemeResources(this, "SfChatTheme");
            LocalizationResourceAccessor.InitializeDefaultResource("Syncfusion.Maui.Chat.Resources.SfChat");
        }

        #region Events

        /// <summary>
        /// Occurs when the send button is clicked.
        /// </summary>
        /// <example>
        /// Sample to handle SendMessage event:
        /// <code lang="C#">
        /// <![CDATA[
        /// this.chat.SendMessage += this.Chat_SendMessage;
        /// 
        /// private void Chat_SendMessage(object sender, SendMessageEventArgs e)
        /// {
        ///     if (e.Message is TextMessage textMessage)
        ///     {
        ///         this.chat.Messages.Add(new TextMessage() { Author = chat.CurrentUser, DateTime = DateTime.Now, Text = "Hi" });
        ///         e.Handled = true;
        ///     }
        /// }
        /// ]]>
        /// </code>
        /// </example>
        public event EventHandler<SendMessageEventArgs> SendMessage;

        /// <summary>
        /// Occurs when a suggested item is selected.
        /// </summary>
        /// <example>
        /// Sample to handle SuggestionItemSelected event:
        /// <code lang="C#">
        /// <![CDATA[
        /// this.chat.SuggestionItemSelected += this.Chat_SuggestionItemSelected;
        /// 
        /// private void Chat_SuggestionItemSelected(object sender, SuggestionItemSelectedEventArgs e)
        /// {
        ///     var suggestionValue = e.SelectedItem as Suggestion;
        ///     if (suggestionValue != null)
        ///     {
        ///         this.chat.Messages.Add(new TextMessage { Author = this.chat.CurrentUser, DateTime = DateTime.Now, Text = suggestionValue.Text });
        ///     }
        /// }
        /// ]]>
        /// </code>
        /// </example>
        public event EventHandler<SuggestionItemSelectedEventArgs> SuggestionItemSelected;

        /// <summary>
        /// Occurs when a chat item's image is tapped.
        /// </summary>
        /// <example>
        /// Sample to handle ImageTapped event:
        /// <code lang="C#">
        /// <![CDATA[
        /// this.chat.ImageTapped += this.Chat_ImageTapped;
        /// 
        /// private async void Chat_ImageTapped(object sender, ImageTappedEventArgs e)
        /// {
        ///     await Shell.Current.GoToAsync(nameof(GalleryPage));
        /// }
        /// ]]>
        /// </code>
        /// </example>
        public event EventHandler<ImageTappedEventArgs> ImageTapped;

        /// <summary>
        /// Occurs when the attachment button is clicked.
        /// </summary>
        /// <example>
        /// Sample to handle AttachmentButtonClicked event:
        /// <code lang="C#">
        /// <![CDATA[
        /// this.chat.AttachmentButtonClicked += OnAttachmentButtonClicked;
        /// 
        /// private void OnAttachmentButtonClicked(object sender, EventArgs e)
        /// {
        ///     // Add attachment button-tapped operation
        /// }
        /// ]]>
        /// </code>
        /// </example>
        public event EventHandler AttachmentButtonClicked;

        /// <summary>
        /// Occurs when a chat item or card item is tapped.
        /// </summary>
        /// <example>
        /// Sample to handle CardTapped event:
        /// <code lang="C#">
        /// <![CDATA[
        /// this.chat.CardTapped += this.Chat_CardTapped;
        /// 
        /// private async void Chat_CardTapped(object sender, CardTappedEventArgs e)
        /// {
        ///     if (e.Action != null)
        ///     {
        ///         await Shell.Current.GoToAsync(nameof(GalleryPage));
        ///     }
        /// }
        /// ]]>
        /// </code>
        /// </example>
        public event EventHandler<CardTappedEventArgs> CardTapped;

        /// <summary>
        /// Occurs when the chat messages are scrolled.
        /// </summary>
        /// <example>
        /// Sample to handle Scrolled event:
        /// <code lang="C#">
        /// <![CDATA[
        /// this.chat.Scrolled += this.Chat_Scrolled;
        /// 
        /// private void Chat_Scrolled(object sender, ChatScrolledEventArgs e)
        /// {
        ///     if (e.IsBottomReached)
        ///     {
        ///         // The code implementation for your loading UI.
        ///     }
        ///
        ///     if (e.IsTopReached)
        ///     {
        ///         // The code implementation for your loading UI.
        ///     }
        /// }
        /// ]]>
        /// </code>
        /// </example>
        public event EventHandler<ChatScrolledEventArgs> Scrolled;

        /// <summary>
        /// Occurs whenever a message is swiping.
        /// </summary>
        /// <remarks>
        /// The <see cref="Swiping"/> event will be triggered while scrolling a message only if <see cref="AllowSwiping"/> is enabled.
        /// </remarks>
        public event EventHandler<MessageSwipingEventArgs> Swiping;

        /// <summary>
        /// Occurs whenever a message swipe gesture is started.
        /// </summary>
        /// <remarks>
        /// The <see cref="SwipeStarted"/> event will be triggered only if <see cref="AllowSwiping"/> is enabled.
        /// </remarks>
        public event EventHandler<MessageSwipeStartedEventArgs> SwipeStarted;

        /// <summary>
        /// Occurs whenever a message swipe gesture is completed.
        /// </summary>
        /// <remarks>
        /// The <see cref="SwipeEnded"/> event will be triggered only if <see cref="AllowSwiping"/> is enabled.
        /// </remarks>
        public event EventHandler<MessageSwipeEndedEventArgs> SwipeEnded;

        /// <summary>
        /// Occurs when a message is tapped.
        /// </summary>
        public event EventHandler<MessageTappedEventArgs> MessageTapped;

        /// <summary>
        /// Occurs when a message is double tapped.
        /// </summary>
        public event EventHandler<MessageDoubleTappedEventArgs> MessageDoubleTapped;

        /// <summary>
        /// Occurs when a message is long pressed.
        /// </summary>
        public event EventHandler<MessageLongPressedEventArgs> MessageLongPressed;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the chat messages.
        /// </summary>
        /// <value>
        /// It accepts <see cref="IList{T}" /> of type <see cref="IMessage"/> and it defaults to null.
        /// </value>
        /// <remarks>
        /// The <see cref="Messages"/> holds a collection of <see cref="TextMessage"/>,
        /// where each <see cref="TextMessage"/> object has properties like <see cref="MessageBase.Author"/>,
        /// <see cref="TextMessage.Text"/> and <see cref="MessageBase.DateTime"/>.
        /// Using the collection, we can set the authors, text of the message, and the time of the message.
        /// The time mentioned in the collection will be used to group the messages into a particular day.
        /// </remarks>
        /// <example>
        /// Sample accessing the property, from XAML:
        /// 
        /// <code lang="XAML">
        /// <![CDATA[
        ///    <chat:SfChat Messages=""/> 
        /// ]]>
        /// </code>
        /// 
        /// Sample for accessing it from cs file: 
        /// 
        /// <code lang="C#">
        /// <![CDATA[
        ///    this.chat.Messages = new ObservableCollection<object>();
        /// ]]>
        /// </code>
        /// </example>
        public IList<object> Messages
        {
            get { return (IList<object>)this.GetValue(MessagesProperty); }
            set { this.SetValue(MessagesProperty, value); }
        }

        /// <summary>
        /// Gets or sets the View model data.
        /// </summary>
        /// <value>
        /// It accepts <see cref="IEnumerable"/> of <c>ItemsSource</c>, and it defaults to null.
        /// </value>
        /// <remarks>
        /// ItemsSource allows users to bind their view models as data items for the chat, it must be a <see cref="IEnumerable"/>.
        /// It should implements <see cref="INotifyCollectionChanged"/> and each objects within it should implements <see cref="INotifyPropertyChanged"/> to dynamically update UI. 
        /// For XAML based control, it is recommended to use <see cref="ObservableCollection{T}"/>.
        /// Use <see cref="ItemsSourceConverter"/> to convert collections of view models to chat messages based on custom logic.
        /// Example scenarios are, 
        /// <list type="bullet">
        /// <item><description>When Chat messages need to be converted based on a specific business logic.</description></item>
        /// <item><description>When properties or visible content has to be mapped from other types and customized dynamically.</description></item>
        /// </list>
        /// </remarks>
        /// <example>
        /// Sample accessing the property, from XAML:
        /// 
        /// <code lang="XAML">
        /// <![CDATA[
        ///    <chat:SfChat ItemsSource="" ItemsSourceConverter=""/> 
        /// ]]>
        /// </code>
        /// 
        /// Sample for accessing it from cs file: 
        /// 
        /// <code lang="C#">
        /// <![CDATA[
        ///    this.chat.ItemsSource = this.viewModel.Conversations;
        ///    this.chat.ItemsSourceConverter = new ChatMessageConverter();
        /// ]]>
        /// </code>
        /// </example>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)this.GetValue(ItemsSourceProperty); }
            set { this.SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the converter with custom logic.
        /// </summary>
        /// <value>
        /// It accepts <see cref="IChatMessageConverter"/> of <c>ItemsSourceConverter</c>.
        /// </value>
        /// <remarks>
        /// The ItemsSourceConverter lets users apply custom logic when converting between view models and chat messages. It enables combining a collection of messages with additional data, if needed. The converter must implement <see cref="IChatMessageConverter"/> and return a collection of chat messages instead of data items. It is commonly used in MVVM architecture to properly convert message view models into chat messages.
        /// </remarks>
        /// <example>
        /// Sample accessing the property, from XAML:
        /// 
        /// <code lang="XAML">
        /// <![CDATA[
        ///    <chat:SfChat ItemsSource="" ItemsSourceConverter=""/> 
        /// ]]>
        /// </code>
        /// 
        /// Sample for accessing it from cs file: 
        /// 
        /// <code lang="C#">
        /// <![CDATA[
        ///    this.chat.ItemsSource = this.viewModel.Conversations;
        ///    this.chat.ItemsSourceConverter = new ChatMessageConverter();
        /// ]]>
        /// </code>
        /// </example>
        public IChatMessageConverter ItemsSourceConverter
        {
            get { return (IChatMessageConverter)this.GetValue(ItemsSourceConverterProperty); }
            set { this.SetValue(ItemsSourceConverterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the scrolling auto to bottom in <see cref="SfChat"/>.
        /// </summary>
        /// <value>
        /// It accepts bool, and it defaults to true.
        /// </value>
        /// <remarks>
        /// The chat scrolls to bottom when the value is true and remains unchanged if set to false.
        /// </remarks>
        public bool CanAutoScrollToBottom
        {
            get { return (bool)this.GetValue(CanAutoScrollToBottomProperty); }
            set { this.SetValue(CanAutoScrollToBottomProperty, value); }
        }

        /// <summary>
        /// Gets or sets the multi-line input in <see cref="SfChat"/>.
        /// </summary>
        /// <value>
        /// It accepts bool, and it defaults to true.
        /// </value>
        /// <remarks>
        /// The <see cref="AllowMultilineInput"/> property enables multiple lines to be entered in the chat.
        /// </remarks>
        public bool AllowMultilineInput
        {
            get { return (bool)this.GetValue(AllowMultilineInputProperty); }
            set { this.SetValue(AllowMultilineInputProperty, value); }
        }

        /// <summary>
        /// Gets or sets the suggestions that will appear on the suggestion view.
        /// </summary>
        /// <value>
        /// It accepts chat suggestions, and it defaults to null.
        /// </value>
        /// <example>
        /// Sample accessing the property, from XAML:
        /// 
        /// <code lang="XAML">
        /// <![CDATA[
        ///    <chat:SfChat Suggestions=""/>
        /// ]]>
        /// </code>
        /// 
        /// Sample for accessing it from cs file: 
        /// 
        /// <code lang="C#">
        /// <![CDATA[
        ///   this.chat.Suggestions = new ChatSuggestions();
        /// ]]>
        /// </code>
        /// </example>
        public ChatSuggestions Suggestions
        {
            get { return (ChatSuggestions)this.GetValue(SuggestionsProperty); }
            set { this.SetValue(SuggestionsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the custom data template for <see cref="SfChat"/> message.
        /// </summary>
        /// <value>
        /// It accepts <see cref="DataTemplate"/>, and it defaults to null.
        /// </value>
        /// <remarks>
        /// Set data template to configure and customize the appearance of the grid or chat item view.
        /// </remarks>
        /// <example>
        /// Sample accessing the property, from XAML:
        /// 
        /// <code lang="XAML">
        /// <![CDATA[
        ///    <chat:SfChat MessageTemplate= "{StaticResource TemplateName}"/>
        /// ]]>
        /// </code>
        /// </example>
        public DataTemplate MessageTemplate
        {
            get { return (DataTemplate)this.GetValue(MessageTemplateProperty); }
            set { this.SetValue(MessageTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command parameter for the AttachmentButton, <see cref="SfChat.AttachmentButtonCommand"/>.
        /// </summary> 
        /// <value>
        /// It accepts an object type and it defaults to null.
        /// </value>
        /// <remarks>
        /// Gets or sets the parameter that is passed to Command of the Attachment Button.
        /// </remarks>
        /// <example>
        /// Sample accessing the property, from XAML:
        /// 
        /// <code lang="XAML">
        /// <![CDATA[
        /// <chat:SfChat AttachmentButtonTemplate="{StaticResource itemTemplate}"/>
        /// 
        /// <DataTemplate x:Key="itemTemplate">
        ///     <RoundRectangle WidthRequest="40" HeightRequest="40" CornerRadius="20,20,20,20" BackgroundColor="#CBD2D9">
        ///         <RoundRectangle.GestureRecognizers>
        ///             <TapGestureRecognizer Command="{Binding Path=BindingContext.AttachmentCommand, Source={x:Reference Name=ChatView}}" CommandParameter="{Binding Path=BindingContext.AttachmentCommandParameter, Source={x:Reference Name=ChatView}}"/>
        ///         </RoundRectangle.GestureRecognizers>
        ///     </RoundRectangle>
        /// </DataTemplate>
        /// 
        /// ]]>
        /// </code>
        /// 
        /// </example>
        public object AttachmentButtonCommandParameter
        {
            get { return this.GetValue(AttachmentButtonCommandParameterProperty); }
            set { this.SetValue(AttachmentButtonCommandParameterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the custom template for the attachment
        /// </summary>
        /// <value>
        /// It accepts an dataTemplate and it defaults to null.
        /// </value>
        /// <example>
        /// Sample accessing the property, from XAML:
        /// 
        /// <code lang="XAML">
        /// <![CDATA[
        /// <chat:SfChat AttachmentButtonTemplate="{StaticResource itemTemplate}"/>
        /// 
        /// <DataTemplate x:Key="itemTemplate">
        ///     <RoundRectangle WidthRequest="40" HeightRequest="40" CornerRadius="20,20,20,20" BackgroundColor="#CBD2D9">
        ///         <RoundRectangle.GestureRecognizers>
        ///             <TapGestureRecognizer Command="{Binding Path=BindingContext.AttachmentCommand, Source={x:Reference Name=ChatView}}" CommandParameter="{Binding Path=BindingContext.AttachmentCommandParameter, Source={x:Reference Name=ChatView}}"/>
        ///         </RoundRectangle.GestureRecognizers>
        ///     </RoundRectangle>
        /// </DataTemplate>
        /// 
        /// ]]>
        /// </code>
        /// 
        /// </example>
        public DataTemplate AttachmentButtonTemplate
        {
            get { return (DataTemplate)this.GetValue(AttachmentButtonTemplateProperty); }
            set { this.SetValue(AttachmentButtonTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the attachment button is shown or hidden.
        /// </summary> 
        /// <value>
        /// It accepts bool value and it defaults to false.
        /// </value>
        /// <example>
        /// Sample accessing the property, from XAML:
        /// 
        /// <code lang="XAML">
        /// <![CDATA[
        /// <chat:SfChat ShowAttachmentButton="False"/>
        /// ]]>
        /// </code>
        /// </example>
        /// <example>
        /// Sample accessing the property from cs file:
        /// 
        /// <code lang="C#">
        /// <![CDATA[
        /// this.chat.ShowAttachmentButton = true;
        /// ]]>
        /// </code>
        /// </example>
        public bool ShowAttachmentButton
        {
            get { return (bool)this.GetValue(ShowAttachmentButtonProperty); }
            set { this.SetValue(ShowAttachmentButtonProperty, value); }
        }

        /// <summary>
        /// Gets the editor of the message input view of <see cref="SfChat"/>. 
        /// </summary>
        /// <remarks>
        /// The <see cref="Editor"/> property returns the editor used in the message input view to accept user text input.
        /// </remarks>
        public Editor Editor { get; }
    
        /// <summary>
        /// Gets or sets the time format of the received message timestamp.
        /// </summary>
        /// <remarks>
        /// To change the format of the received message's time.
        /// </remarks>
        public string IncomingMessageTimestampFormat
        {
            get { return (string)this.GetValue(IncomingMessageTimestampFormatProperty); }
            set { this.SetValue(IncomingMessageTimestampFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets the time format of the sent message timestamp.
        /// </summary>
        /// <remarks>
        /// To change the format of the sent message's time.
        /// </remarks>
        public string OutgoingMessageTimestampFormat
        {
            get { return (string)this.GetValue(OutgoingMessageTimestampFormatProperty); }
            set { this.SetValue(OutgoingMessageTimestampFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the received message timestamp is visible or collapsed.
        /// </summary>
        /// <remarks>
        /// To check whether the received message's time is visible or not.
        /// </remarks>
        public bool ShowIncomingMessageTimestamp
        {
            get { return (bool)this.GetValue(ShowIncomingMessageTimestampProperty); }
            set { this.SetValue(ShowIncomingMessageTimestampProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the sent message timestamp is visible or collapsed.
        /// </summary>
        /// <remarks>
        /// To check whether the sent message's time is visible or not.
        /// </remarks>
        public bool ShowOutgoingMessageTimestamp
        {
            get { return (bool)this.GetValue(ShowOutgoingMessageTimestampProperty); }
            set { this.SetValue(ShowOutgoingMessageTimestampProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the received message avatar is visible or collapsed.
        /// </summary>
        /// <remarks>
        /// To check whether the received message avatar is visible or not.
        /// </remarks>
        public bool ShowIncomingMessageAvatar
        {
            get { return (bool)this.GetValue(ShowIncomingMessageAvatarProperty); }
            set { this.SetValue(ShowIncomingMessageAvatarProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the received message author name is visible or collapsed.
        /// </summary>
        /// <remarks>
        /// To check whether the received message author's name is visible or not.
        /// </remarks>
        public bool ShowIncomingMessageAuthorName
        {
            get { return (bool)this.GetValue(ShowIncomingMessageAuthorNameProperty); }
            set { this.SetValue(ShowIncomingMessageAuthorNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the time break is shown or hidden.
        /// </summary>
        /// <remarks>
        /// Time break feature is used to group the data items which occurred in between the time breaks.
        /// </remarks>
        public bool ShowTimeBreak
        {
            get { return (bool)this.GetValue(ShowTimeBreakProperty); }
            set { this.SetValue(ShowTimeBreakProperty, value); }
        }

        /// <summary>
        /// Gets or sets UI for the time break interval between different times.  
        /// </summary> 
        /// <value>
        /// It accepts an dataTemplate and it defaults to null.
        /// </value>
        /// <example>
        /// Sample accessing the property, from XAML:
        /// 
        /// <code lang="XAML">
        /// <![CDATA[
        /// <chat:SfChat TimeBreakTemplate="{StaticResource itemTemplate}"/>
        /// ]]>
        /// </code>
        /// 
        /// </example>
        public DataTemplate TimeBreakTemplate
        {
            get { return (DataTemplate)this.GetValue(TimeBreakTemplateProperty); }
            set { this.SetValue(TimeBreakTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the time break is sticky or not.
        /// </summary>
        /// <remarks>
        /// Time break can be sticky when scrolling the chat view.
        /// </remarks>
        public bool StickyTimeBreak
        {
            get { return (bool)this.GetValue(StickyTimeBreakProperty); }
            set { this.SetValue(StickyTimeBreakProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the message input view is visible or collapsed.
        /// </summary>
        /// <remarks>
        /// To check whether the message input view is visible or not in the chat view.
        /// </remarks>
        /// <example>
        /// Sample accessing the property, from XAML:
        /// 
        /// <code lang="XAML">
        /// <![CDATA[
        /// <chat:SfChat ShowMessageInputView="False"/>
        /// ]]>
        /// </code>
        /// </example>
        /// <example>
        /// Sample accessing the property, from cs file: 
        /// 
        /// <code lang="C#">
        /// <![CDATA[
        /// this.chat.ShowMessageInputView = true;
        /// ]]>
        /// </code>
        /// </example>
        public bool ShowMessageInputView
        {
            get { return (bool)this.GetValue(ShowMessageInputViewProperty); }
            set { this.SetValue(ShowMessageInputViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the typing indicator in <see cref="SfChat" /> is enabled or disabled.
        /// </summary>
        /// <value>
        /// It accepts bool, and it defaults to false.
        /// </value>
        /// <remarks>
        /// When set to true, the typing indicator will be shown; when false, it will be hidden.
        /// </remarks>
        public bool ShowTypingIndicator
        {
            get { return (bool)this.GetValue(ShowTypingIndicatorProperty); }
            set { this.SetValue(ShowTypingIndicatorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the chat typing indicator data.
        /// </summary>
        /// <value>
        /// It accepts object, and it defaults to null.
        /// </value>
        /// <remarks>
        /// After assigning <see cref="ChatTypingIndicator"/> instance to this property, the typing indicator view will be visible.
        /// </remarks>
        public ChatTypingIndicator TypingIndicator
        {
            get { return (ChatTypingIndicator)this.GetValue(TypingIndicatorProperty); }
            set { this.SetValue(TypingIndicatorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the shape of the message.
        /// </summary>
        /// <remarks>
        /// The shape of the sent/received message border can be set using this property.
        /// </remarks>
        public MessageShape MessageShape
        {
            get { return (MessageShape)this.GetValue(MessageShapeProperty); }
            set { this.SetValue(MessageShapeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the current user.
        /// </summary>
        /// <value>
        /// It accepts <see cref="Author"/>, and it defaults to null.
        /// </value>
        public Author CurrentUser
        {
            get { return (Author)this.GetValue(CurrentUserProperty); }
            set { this.SetValue(CurrentUserProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether to show the keyboard always at the need of user experience.
        /// </summary>
        public bool ShowKeyboardAlways
        {
            get { return (bool)this.GetValue(ShowKeyboardAlwaysProperty); }
            set { this.SetValue(ShowKeyboardAlwaysProperty, value); }
        }

        /// <summary>
        /// Gets or sets the custom data template for <see cref="SfChat"/> load more view.
        /// </summary> 
        /// <value>
        /// It accepts <see cref="DataTemplate"/>, and it defaults to null.
        /// </value>
        /// <remarks>
        /// To show the Load More View at the end. Set data template to configure and customize the appearance of the Load More view.
        /// </remarks>
        public DataTemplate LoadMoreTemplate
        {
            get { return (DataTemplate)this.GetValue(LoadMoreTemplateProperty); }
            set { this.SetValue(LoadMoreTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command parameter used to variant the pagination.
        /// </summary>
        /// <value>
        /// It accepts object, and it defaults to null.
        /// </value>
        /// <example>
        /// Sample accessing the property, from XAML:
        /// 
        /// <code lang="XAML">
        /// <![CDATA[
        /// <chat:SfChat LoadMoreCommandParameter="" />
        /// ]]>
        /// </code>
        /// 
        /// Sample for accessing it from cs file: 
        /// 
        /// <code lang="C#">
        /// <![CDATA[
        /// this.chat.LoadMoreCommandParameter = this.Messages[0];
        /// ]]>
        /// </code>
        /// </example>
        public object LoadMoreCommandParameter
        {
            get { return this.GetValue(LoadMoreCommandParameterProperty); }
            set { this.SetValue(LoadMoreCommandParameterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the LazyLoading of <see cref="SfChat"/>.
        /// </summary>
        /// <value>
        /// It accepts bool, and it defaults to false.
        /// </value>
        /// <example>
        /// Sample accessing the property, from XAML:
        /// 
        /// <code lang="XAML">
        /// <![CDATA[
        /// <chat:SfChat IsLazyLoading="True" />
        /// ]]>
        /// </code>
        /// 
        /// Sample for accessing it from cs file: 
        /// 
        /// <code lang="C#">
        /// <![CDATA[
        /// this.chat.IsLazyLoading = true;
        /// ]]>
        /// </code>
        /// </example>
        public bool IsLazyLoading
        {
            get { return (bool)this.GetValue(IsLazyLoadingProperty); }
            set { this.SetValue(IsLazyLoadingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Loadmore option.
        /// </summary>
        /// <value>
        /// It accepts <see cref="LoadMoreOption"/> enum value and it defaults to None.
        /// </value>
        public LoadMoreOption LoadMoreBehavior
        {
            get { return (LoadMoreOption)this.GetValue(LoadMoreBehaviorProperty); }
            set { this.SetValue(LoadMoreBehaviorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command to execute whenever messages in a chat is tapped.
        /// </summary> 
        /// <value>
        /// It accepts <see cref="ICommand"/> type and defaults to null.
        /// </value>
        public ICommand MessageTappedCommand
        {
            get { return (ICommand)this.GetValue(MessageTappedCommandProperty); }
            set { this.SetValue(MessageTappedCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command to execute whenever messages in a chat is double tapped.
        /// </summary> 
        /// <value>
        /// It accepts <see cref="ICommand"/> type and defaults to null.
        /// </value>
        public ICommand MessageDoubleTappedCommand
        {
            get { return (ICommand)this.GetValue(MessageDoubleTappedCommandProperty); }
            set { this.SetValue(MessageDoubleTappedCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command to execute whenever messages in a chat is long pressed.
        /// </summary> 
        /// <value>
        /// It accepts <see cref="ICommand"/> type and defaults to null.
        /// </value>
        public ICommand MessageLongPressedCommand
        {
            get { return (ICommand)this.GetValue(MessageLongPressedCommandProperty); }
            set { this.SetValue(MessageLongPressedCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the height of the typing indicator view.
        /// </summary>
        /// <value>
        /// It accepts double and it defaults to 24.
        /// </value>
        public double TypingIndicatorViewHeight
        {
            get { return (double)this.GetValue(TypingIndicatorViewHeightProperty); }
            set { this.SetValue(TypingIndicatorViewHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to enable swiping operation.
        /// </summary>
        /// <value>
        /// It accepts <see cref="bool"/> values and defaults to false.
        /// </value>
        public bool AllowSwiping
        {
            get { return (bool)this.GetValue(AllowSwipingProperty); }
            set { this.SetValue(AllowSwipingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum swipe amount for a message.
        /// </summary>
        /// <value>
        /// It accepts <see cref="double"/> values and defaults to 100.
        /// </value>
        public double MaxSwipeOffset
        {
            get { return (double)this.GetValue(MaxSwipeOffsetProperty); }
            set { this.SetValue(MaxSwipeOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template for the visual element that appears at the start of the chat item while swiping. 
        /// </summary> 
        /// <example>
        /// Sample accessing the property, from XAML:
        /// 
        /// <code lang="XAML">
        /// <![CDATA[
        /// <chat:SfChat StartSwipeTemplate="{StaticResource StartSwipeItemTemplate}"/>
        /// ]]>
        /// </code>
        /// 
        /// Sample accessing the property, from .cs file: 
        /// 
        /// <code lang="C#">
        /// <![CDATA[
        /// this.chat.StartSwipeTemplate = this.StartSwipeItemTemplate;
        /// ]]>
        /// </code>
        /// </example>
        public DataTemplate StartSwipeTemplate
        {
            get { return (DataTemplate)this.GetValue(StartSwipeTemplateProperty); }
            set { this.SetValue(StartSwipeTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template for the visual element that appears at the end of the chat item while swiping.
        /// </summary> 
        /// <example>
        /// Sample accessing the property, from XAML:
        /// 
        /// <code lang="XAML">
        /// <![CDATA[
        /// <chat:SfChat EndSwipeTemplate="{StaticResource EndSwipeItemTemplate}"/>
        /// ]]>
        /// </code>
        /// 
        /// Sample accessing the property, from .cs file: 
        /// 
        /// <code lang="C#">
        /// <![CDATA[
        /// this.chat.EndSwipeTemplate = this.EndSwipeItemTemplate;
        /// ]]>
        /// </code>
        /// </example>
        public DataTemplate EndSwipeTemplate
        {
            get { return (DataTemplate)this.GetValue(EndSwipeTemplateProperty); }
            set { this.SetValue(EndSwipeTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the spacing between the messages. 
        /// </summary>
        /// <value>
        /// It accepts <see cref="double"/> values and defaults to 8.
        /// </value>
        public double MessageSpacing
        {
            get { return (double)this.GetValue(MessageSpacingProperty); }
            set { this.SetValue(MessageSpacingProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the sent message avatar is visible or collapsed.
        /// </summary>
        /// <remarks>
        /// To check whether the sent message avatar is visible or not.
        /// </remarks>
        public bool ShowOutgoingMessageAvatar
        {
            get { return (bool)this.GetValue(ShowOutgoingMessageAvatarProperty); }
            set { this.SetValue(ShowOutgoingMessageAvatarProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the sent message author name is visible or collapsed.
        /// </summary>
        /// <remarks>
        /// To check whether the sent message author's name is visible or not.
        /// </remarks>
        public bool ShowOutgoingMessageAuthorName
        {
            get { return (bool)this.GetValue(ShowOutgoingMessageAuthorNameProperty); }
            set { this.SetValue(ShowOutgoingMessageAuthorNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command which is executed when the send button is tapped.
        /// </summary>
        /// <value>
        /// It accepts <see cref="ICommand"/> type and defaults to null.
        /// </value>
        public ICommand SendMessageCommand
        {
            get { return (ICommand)this.GetValue(SendMessageCommandProperty); }
            set { this.SetValue(SendMessageCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command that executes when the suggestion is selected.
        /// </summary>
        /// <value>
        /// It accepts <see cref="ICommand"/> type and defaults to null.
        /// </value>
        public ICommand SuggestionItemSelectedCommand
        {
            get { return (ICommand)this.GetValue(SuggestionItemSelectedCommandProperty); }
            set { this.SetValue(SuggestionItemSelectedCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command that executes when the Image message is tapped.
        /// </summary>
        /// <value>
        /// It accepts <see cref="ICommand"/> type and defaults to null.
        /// </value>
        public ICommand ImageTappedCommand
        {
            get { return (ICommand)this.GetValue(ImageTappedCommandProperty); }
            set { this.SetValue(ImageTappedCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command to be executed when the attachment button is clicked.
        /// </summary>
        /// <value>
        /// It accepts an <see cref="ICommand"/> and defaults to null.
        /// </value>
        /// <example>
        /// Sample accessing the property, from XAML:
        /// 
        /// <code lang="XAML">
        /// <![CDATA[
        ///    <chat:SfChat AttachmentButtonCommand="attachmentButtonCommand"/>
        /// ]]>
        /// </code>
        /// </example>
        public ICommand AttachmentButtonCommand
        {
            get { return (ICommand)this.GetValue(AttachmentButtonCommandProperty); }
            set { this.SetValue(AttachmentButtonCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command when the cards or (button within card) is tapped.
        /// </summary>
        /// <value>
        /// It accepts <see cref="ICommand"/> type.
        /// </value>
        public ICommand CardCommand
        {
            get { return (ICommand)this.GetValue(CardCommandProperty); }
            set { this.SetValue(CardCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command that is executed to load more messages.
        /// </summary>
        /// <value>
        /// It accepts <see cref="ICommand"/> type and defaults to null.
        /// </value>
        public ICommand LoadMoreCommand
        {
            get { return (ICommand)this.GetValue(LoadMoreCommandProperty); }
            set { this.SetValue(LoadMoreCommandProperty, value); }
        }

        #endregion

        #region Internal Properties

        internal ChatListView ChatListView { get; set; }

        internal TypingIndicatorView TypingIndicatorView { get; set; }

        internal ChatStyle ChatStyle
        {
            get { return (ChatStyle)this.GetValue(ChatStyleProperty); }
            set
            {
                this.SetValue(ChatStyleProperty, value);
            }
        }

        /// <summary>
        /// Assigned once in the constructor; the visibility, attachment and suggestion handlers
        /// call it without a null check.
        /// </summary>
        internal ChatFooterView FooterView{ get; set; }

        /// <summary>
        /// Set by OnTouch for iOS touch input.
        /// </summary>
        internal bool ShouldRetainFocusInEditor { get; set; }

        /// <summary>
        /// Visibility stands in for the loaded state; derived types can override it.
        /// </summary>
        internal virtual bool IsViewLoaded => IsVisible;
        #endregion

        #region Public Methods

        /// <summary>
        /// Resets the swipe offset of the currently swiped chat message item.
        /// </summary>
        public void ResetSwipeOffset()
        {
            this.ChatListView.ResetSwipeItem(false);
        }

        /// <summary>
        /// Scrolls the chat view to the specified message.
        /// </summary>
        /// <param name="message">Message item whose visible to view.</param>
        public async void ScrollToMessage(object message)
        {
            // Returns without scrolling when the list is absent.
            if (this.ChatListView == null)
                return;

            // The 100 ms wait runs before the scroll. ConfigureAwait(true) resumes on the captured
            // context, so the list is touched from the UI thread.
            await Task.Delay(100).ConfigureAwait(true);

            // Without a LoadMoreCommand the message is aligned to the bottom of the view; with one
            // it is aligned to the top.
            if (LoadMoreCommand == null)
            {
                this.ChatListView.ScrollTo(message, ScrollToPosition.End, true);
            }
            else
            {
                this.ChatListView.ScrollTo(message, ScrollToPosition.Start, true);
            }
        }

        //To resolve keyboard dismissing issue while scrolling the chat in iOS
        public void OnTouch(Syncfusion.Maui.Core.Internals.PointerEventArgs e)
        {
            // Only touch input on iOS sets the flag. Mouse or pen input and other platforms leave
            // it unchanged, and this method never clears it.
            if (DeviceInfo.Platform == DevicePlatform.iOS && e.PointerDeviceType == Syncfusion.Maui.Core.Internals.PointerDeviceType.Touch)
            {
                this.ShouldRetainFocusInEditor = true;
            }
        }

        #endregion

        #region Private Methods

        private static void OnMessageSpacingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfChat sfChat = bindable as SfChat;

            if (newValue != null)
            {
                // Spacing is applied as a top margin only, so MessageSpacing 8 gives Thickness(0,
                // 8, 0, 0).
                sfChat.ChatListView.ItemSpacing = new Thickness(0, sfChat.MessageSpacing, 0, 0);
            }
        }

        private static async void OnTypingIndicatorViewHeightChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var sfChat = bindable as SfChat;
            // FooterSize follows the new height even while the indicator is hidden. The view
            // itself grows only when ShowTypingIndicator is true.
            sfChat.ChatListView.FooterSize = (double)newValue;
            if (sfChat.ShowTypingIndicator)
            {
                sfChat.TypingIndicatorView.HeightRequest = (double)newValue;
            }

            var chatListView = sfChat.ChatListView;
            var itemsLayout = chatListView.ItemsLayout as LinearLayout;

            if (chatListView != null)
            {
                // Once the list is loaded, it scrolls to its last row after 100 ms so the end of
                // the conversation stays in view after the resize.
                if (chatListView.IsViewLoaded)
                {
                    await Task.Delay(100).ConfigureAwait(true);
                    itemsLayout.ScrollToRowIndex(chatListView.DataSource.DisplayItems.Count - 1, ScrollToPosition.End, true);
                }
            }
        }

        private static void OnLoadMoreCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfChat sfChat = bindable as SfChat;
            // Null is ignored, so the list keeps the previous command.
            if (newValue != null)
            {
                sfChat.ChatListView.LoadMoreCommand = (ICommand)newValue;
            }
        }

        private static void OnLoadMoreCommandParameterChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfChat sfChat = bindable as SfChat;
            // Null is ignored, so the list keeps the previous parameter.
            if (newValue != null)
            {
                sfChat.ChatListView.LoadMoreCommandParameter = newValue;
            }
        }

        private static void OnLoadMoreBehaviorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var sfChat = bindable as SfChat;
            if (newValue != null)
            {
                // Manual and AutoOnScroll show the load-more view as the list header rather than
                // through the list's own load-more row, so the list's LoadMoreOption is forced to
                // None.
                if ((LoadMoreOption)newValue == LoadMoreOption.Manual || (LoadMoreOption)newValue == LoadMoreOption.AutoOnScroll)
                {
                    sfChat.ChatListView.LoadMoreTemplate = null;
                    // The header is assigned only while time breaks are off. With ShowTimeBreak
                    // true, this branch leaves HeaderTemplate unchanged.
                    if (!sfChat.ShowTimeBreak)
                    {
                        // A LoadMoreTemplate set on this control wins; otherwise a default
                        // template is created.
                        sfChat.ChatListView.HeaderTemplate = sfChat.LoadMoreTemplate != null ? sfChat.LoadMoreTemplate : sfChat.ChatListView.CreateLoadMoreTemplate(true);
                    }

                    sfChat.ChatListView.LoadMoreOption = LoadMoreOption.None;
                    sfChat.ChatListView.IsLazyLoading = true;
                    // Setting the public property also runs OnIsLazyLoadingChanged when the value
                    // changes, and that records the current TotalExtent. The list's own flag is
                    // set directly just above, because that handler forwards it only in Auto mode.
                    sfChat.IsLazyLoading = true;
                    sfChat.ChatListView.InitLoadMoreTop();
                    // This runs after every template and flag change above, so the reset sees the
                    // final configuration.
                    sfChat.ChatListView.ItemsLayout.ResetListViewItems();
                }
                else if ((LoadMoreOption)newValue == LoadMoreOption.Auto)
                {
                    // Auto uses the list's built-in load-more row at the start, so the header used
                    // by the other modes is removed and the list's lazy-loading flag is cleared.
                    sfChat.ChatListView.HeaderTemplate = null;
                    sfChat.ChatListView.IsLazyLoading = false;
                    // In this mode OnLoadMoreTemplateChanged assigns any user template to the
                    // list's LoadMoreTemplate, so an existing one is kept. The default is created
                    // only when none exists.
                    sfChat.ChatListView.LoadMoreTemplate = sfChat.ChatListView.LoadMoreTemplate != null ? sfChat.ChatListView.LoadMoreTemplate : sfChat.ChatListView.CreateLoadMoreTemplate(false);
                    sfChat.ChatListView.LoadMorePosition = LoadMorePosition.Start;
                    // The option is set last, after the template and position it depends on.
                    sfChat.ChatListView.LoadMoreOption = (LoadMoreOption)newValue;
                    sfChat.ChatListView.ItemsLayout.ResetListViewItems();
                }
                else
                {
                    // TotalExtent is read before the header and load-more templates are cleared
                    // and again after; the difference is the height those rows took. Scrolling to
                    // currentScrollY minus that difference keeps the same content in view. For
                    // example, 1200 before, 1150 after and currentScrollY 400 scroll to 350.
                    double loadMoreViewHeight = sfChat.ChatListView.VisualContainer.TotalExtent;
                    sfChat.ChatListView.LoadMoreTemplate = null;
                    sfChat.ChatListView.HeaderTemplate = null;
                    sfChat.ChatListView.LoadMoreOption = (LoadMoreOption)newValue;
                    sfChat.ChatListView.IsLazyLoading = false;
                    double scrollValue = sfChat.ChatListView.VisualContainer.TotalExtent;
                    sfChat.ChatListView.ScrollTo(sfChat.currentScrollY - (loadMoreViewHeight - scrollValue), true);
                }
            }
        }

        private static void OnIsLazyLoadingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfChat sfChat = bindable as SfChat;
            if (newValue != null)
            {
                // Only Auto mode passes the flag on to the list. In Manual and AutoOnScroll the
                // list's flag is set by OnLoadMoreBehaviorChanged instead.
                if (sfChat.LoadMoreBehavior == LoadMoreOption.Auto)
                {
                    sfChat.ChatListView.IsLazyLoading = (bool)newValue;
                }

                if ((bool)newValue)
                {
                    // Records the full content height when a load starts, so the end of the load
                    // can measure how much was added.
                    sfChat.ChatListView.TotalExtent = sfChat.ChatListView.VisualContainer.TotalExtent;
                }
                else
                {
                    // The growth in extent is the height of the rows the load added. Scrolling to
                    // it keeps the rows that were at the top in view when the new messages are
                    // placed above them. For example, 1000 recorded and 1600 now scroll to 600.
                    // The value stays in currentScrollY, which OnLoadMoreBehaviorChanged reuses
                    // when the behavior returns to None.
                    sfChat.currentScrollY = sfChat.ChatListView.VisualContainer.TotalExtent - sfChat.ChatListView.TotalExtent;
                    sfChat.ChatListView.ScrollTo(sfChat.currentScrollY, true);
                }
            }
        }

        private static void OnLoadMoreTemplateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfChat sfChat = bindable as SfChat;
            // In Manual and AutoOnScroll the template becomes the list header; in other modes it
            // goes to the list's load-more row. Null is ignored.
            if (newValue != null)
            {
                if (sfChat.LoadMoreBehavior == LoadMoreOption.Manual || sfChat.LoadMoreBehavior == LoadMoreOption.AutoOnScroll)
                {
                    sfChat.ChatListView.HeaderTemplate = (DataTemplate)newValue;
                }
                else
                {
                    sfChat.ChatListView.LoadMoreTemplate = (DataTemplate)newValue;
                }
            }
        }

        private static void OnStickyTimeBreakChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfChat sfChat = bindable as SfChat;
            sfChat.ChatListView.IsStickyGroupHeader = (bool)newValue;
        }

        private static void OnShowAttachmentButtonChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfChat sfChat = bindable as SfChat;
            sfChat.FooterView.ChangeAttachmentButtonVisibility((bool)newValue);
        }

        private static void OnAttachmentTemplateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfChat sfChat = bindable as SfChat;

            if (newValue != null)
            {
                DataTemplate dataTemplate = newValue as DataTemplate;
                // A new view is created from the template on every change. A ViewCell is unwrapped
                // to its View; any other content is cast to View and must be one.
                var content = dataTemplate.CreateContent();

                if (content is ViewCell viewCell)
                {
                    sfChat.FooterView.LoadAttachmentTemplate(viewCell.View);
                }
                else
                {
                    sfChat.FooterView.LoadAttachmentTemplate((View)content);
                }
            }
        }

        private static void OnShowTimeBreakChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfChat sfChat = bindable as SfChat;
            sfChat.ChatListView.GroupChatMessagesByDay((bool)newValue);
        }

        /// <summary>
        /// The TypingIndicatorView is null only before the constructor creates it, and the
        /// null-conditional call skips it then.
        /// </summary>
        private static void OnShowTypingIndicatorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfChat sfChat = bindable as SfChat;
            (sfChat.TypingIndicatorView)?.ChangeTypingIndicatorViewVisibility((bool)newValue);
        }

        private static void OnTypingIndicatorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfChat sfChat = bindable as SfChat;
            if (sfChat.TypingIndicatorView != null)
            {
                // A non-null indicator opens the view to TypingIndicatorViewHeight, and null
                // collapses it to 0.
                if (newValue != null)
                {
                    sfChat.TypingIndicatorView.HeightRequest = sfChat.TypingIndicatorViewHeight;
                }
                else
                {
                    sfChat.TypingIndicatorView.HeightRequest = 0;
                }
            }
        }

        private static void OnShowMessageInputViewChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = bindable as SfChat;
            chat.FooterView.SetMessageInputViewVisibility((bool)newValue);
        }

        private static void OnAllowSwipingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfChat sfChat = bindable as SfChat;
            // The list keeps its own copy of the setting, and this handler keeps it in step.
            sfChat.ChatListView.AllowSwiping = sfChat.AllowSwiping;
        }

        private static void OnMaxSwipeOffsetChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfChat sfChat = bindable as SfChat;
            // The list's SwipeOffset is the maximum a row can move during a swipe.
            sfChat.ChatListView.SwipeOffset = sfChat.MaxSwipeOffset;
        }

        private static void OnStartSwipeTemplateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfChat sfChat = bindable as SfChat;
            sfChat.ChatListView.StartSwipeTemplate = sfChat.StartSwipeTemplate;
        }

        private static void OnEndSwipeTemplateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfChat sfChat = bindable as SfChat;
            sfChat.ChatListView.EndSwipeTemplate = sfChat.EndSwipeTemplate;
        }

        private static void OnSuggestionsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfChat sfChat = bindable as SfChat;
            var suggestions = newValue as ChatSuggestions;
            // Visibility is decided only at assignment: the list shows for a non-null instance
            // with at least one item. Items added to the same instance later do not pass through
            // here.
            if (suggestions != null && suggestions.Items.Count > 0)
            {
                sfChat.FooterView.ChangeSuggestionListVisibility(true);
            }
            else
            {
                sfChat.FooterView.ChangeSuggestionListVisibility(false);
            }
        }

        private static void OnMessagesCollectionChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null Messages value is ignored, so the list keeps showing the previous collection.
            if (newValue != null)
            {
                var chat = bindable as SfChat;
                // The constructor assigns Messages before ChatListView is created, so this handler
                // first runs with ChatListView null and must skip it.
                if (chat.ChatListView != null)
                {
                    chat.ChatListView.ItemsSource = newValue;
                }
            }
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = bindable as SfChat;
            // A null ItemsSource detaches the data source and also clears Messages, including any
            // messages that were added directly.
            if (newValue == null)
            {
                chat.dataSource.Source = null;
                chat.Messages.Clear();
            }
            else
            {
                // Without a converter Messages is left untouched. Assigning ItemsSourceConverter
                // later runs the rebuild from OnItemsSourceConverterChanged.
                chat.dataSource.Source = newValue as IEnumerable;
                if (chat.ItemsSourceConverter != null)
                {
                    chat.ResetMessagesCollection(newValue as IEnumerable);
                }
            }
        }

        private static void OnItemsSourceConverterChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Setting the converter to null leaves Messages as they are. A non-null converter
            // rebuilds only if an ItemsSource is already set.
            if (newValue != null)
            {
                var chat = bindable as SfChat;
                if (chat.ItemsSource != null)
                {
                    chat.ResetMessagesCollection(chat.ItemsSource);
                }
            }
        }

        private static void OnMessageTemplateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = bindable as SfChat;
            if (newValue != null)
            {
                // Null leaves the current template in place, so the default selector is not
                // restored.
                chat.ChatListView.ItemTemplate = newValue as DataTemplate;
            }
        }

        /// <summary>
        /// Handles the CollectionChanged event of the DataSource.DisplayItems.
        /// </summary>
        /// <param name="sender">DisplayItems.</param>
        /// <param name="e">NotifyCollectionChangedEventArgs.</param>
        private void OnDataSourceDisplayItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // isItemsSourceChanging stays true while Messages is edited on behalf of
                    // ItemsSource, so other code can tell these edits apart from direct changes to
                    // Messages.
                    this.isItemsSourceChanging = true;
                    if (e.NewItems != null)
                    {
                        // Items are inserted one after another from NewStartingIndex, so Messages
                        // keeps the same order as DisplayItems. For example, two items added at
                        // index 3 land at 3 and 4. This relies on Messages and DisplayItems
                        // sharing positions. ItemsSourceConverter is called once per new item.
                        int index = e.NewStartingIndex;
                        foreach (var item in e.NewItems)
                        {
                            this.Messages.Insert(index++, this.ItemsSourceConverter.ConvertToChatMessage(item, this));
                        }
                    }

                    this.isItemsSourceChanging = false;
                    break;
                case NotifyCollectionChangedAction.Remove:
                    this.isItemsSourceChanging = true;
                    if (e.OldItems != null)
                    {
                        foreach (var item in e.OldItems)
                        {
                            // Removal matches on MessageBase.Data equality rather than index, so
                            // the position of the message in Messages does not matter here.
                            // Messages without Data never match. For each old item only the first
                            // match is removed, and an item with no match is skipped.
                            var chatMessage = this.Messages.FirstOrDefault(x => (x as MessageBase)?.Data != null && (x as MessageBase).Data.Equals(item));
                            if (chatMessage != null)
                            {
                                this.Messages.Remove(chatMessage);
                            }
                        }
                    }

                    this.isItemsSourceChanging = false;
                    break;
                case NotifyCollectionChangedAction.Replace:
                    this.isItemsSourceChanging = true;
                    // Only the first new item is used, and it replaces the message at
                    // OldStartingIndex, so a Replace assumes Messages is in DisplayItems order.
                    // When NewItems is null the converter receives null.
                    var newItem = e.NewItems != null ? e.NewItems[0] : null;
                    this.Messages[e.OldStartingIndex] = this.ItemsSourceConverter.ConvertToChatMessage(newItem, this);
                    this.isItemsSourceChanging = false;
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Reset empties Messages when the source became empty. When items are present,
                    // Messages is rebuilt only if a converter exists and the counts differ. Equal
                    // counts leave the current messages as they are, even if their content
                    // differs.
                    var itemsSource = this.dataSource.DisplayItems;
                    if (itemsSource.Count == 0 && Messages.Count != 0)
                    {
                        Messages.Clear();
                    }
                    else if (itemsSource.Count != 0)
                    {
                        if (this.ItemsSourceConverter != null && !(this.Messages.Count == itemsSource.Count))
                        {
                            // BeginInit and EndInit wrap the clear and refill, so the list's data
                            // source takes the rebuild as one batch instead of one update per
                            // item.
                            this.ChatListView.DataSource.BeginInit();
                            this.Messages.Clear();
                            // The rebuild enumerates ItemsSource, not DisplayItems, so messages
                            // follow the source's own order.
                            foreach (var item in this.ItemsSource)
                            {
                                var chatMessage = this.ItemsSourceConverter.ConvertToChatMessage(item, this);
                                this.Messages.Add(chatMessage);
                            }

                            this.ChatListView.DataSource.EndInit();
                        }
                    }

                    break;
            }
        }

        #endregion

        #region protected Methods

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // The footer updates its automation ids whenever this control's AutomationId changes.
            if (propertyName == "AutomationId")
            {
                FooterView.SetAutomationID();
            }
        }
        #endregion

        #region internal Methods
        /// <summary>
        /// Scrolls the ListView content to the last message item.
        /// </summary>
        internal async void ScrollToBottom()
        {
            // Skipped while IsLazyLoading is true, so loading older messages does not move the
            // view to the newest one.
            if (this.ChatListView == null || this.IsLazyLoading)
                return;

            // ConfigureAwait(true) resumes on the captured context, so the list and layout are
            // read from the UI thread after the wait.
            await Task.Delay(100).ConfigureAwait(true);

            // Scrolls only when the content is taller than the visible area; a short conversation
            // stays where it is.
            if (this.ChatListView.VisualContainer != null && this.ChatListView.ScrollView != null &&
            this.ChatListView.VisualContainer.TotalExtent > this.ChatListView.ScrollView.Height)
            {
                if (this.ChatListView.ItemsLayout != null && this.ChatListView.DataSource.DisplayItems != null)
                {
                    // The index of the last row depends on the extra rows around the messages.
                    // DisplayItems.Count - 1 is the last message. One is added when
                    // LoadMoreBehavior is not None, and one more when it is None but a
                    // HeaderTemplate is set. With 10 messages, Manual gives 10, None with a header
                    // gives 10, and None without a header gives 9.
                    var lastIndex = this.ChatListView.DataSource.DisplayItems.Count - 1 + (LoadMoreBehavior == LoadMoreOption.None ? 0 : 1)
                        + (LoadMoreBehavior == LoadMoreOption.None && this.ChatListView.HeaderTemplate != null ? 1 : 0);

                    this.ChatListView.ItemsLayout.ScrollToRowIndex(lastIndex, ScrollToPosition.End, false);
                }
            }
        }

        /// <summary>
        /// Create a new text message.
        /// </summary>
        /// <param name="itemData">The Message text.</param>
        internal TextMessage CreateTextMessage(string itemData)
        {
            // Uses the current time and CurrentUser, which can be null if an app cleared it.
            return new TextMessage() { Author = this.CurrentUser, DateTime = DateTime.Now, Text = itemData };
        }

        /// <summary>
        /// Raises the AttachmentButtonCommand if it can be executed else raises the AttachmentButtonClicked event.
        /// </summary>
        internal void RaiseAttachmentButtonEventAndCommand()
        {
            // The command takes precedence over the event. AttachmentButtonClicked is raised only
            // when there is no command or its CanExecute returns false.
            if (this.AttachmentButtonClicked != null || this.AttachmentButtonCommand != null)
            {
                if (this.AttachmentButtonCommand != null && this.AttachmentButtonCommand.CanExecute(this.AttachmentButtonCommandParameter))
                {
                    this.AttachmentButtonCommand.Execute(this.AttachmentButtonCommandParameter);
                }
                else if (this.AttachmentButtonClicked != null)
                {
                    this.AttachmentButtonClicked(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// This is called from the SfChat constructor, so an override runs before the derived
        /// constructor body.
        /// </summary>
        internal virtual View CreateChatFooterView()
        {
            return new MessageInputView(this);
        }

        internal virtual bool RaiseSendButtonCommand(string text, string messageType=null)
        {
            TextMessage message;
            // The messageType string selects the message class, and each picker type is flagged as
            // picker input. Null or any other value gives a plain TextMessage.
            if (messageType == "TimePickerInputMessage")
            {
                message = new TimePickerMessage() { IsTimePickerInput = true };
            }
            else if (messageType == "DatePickerInputMessage")
            {
                message = new DatePickerMessage() { IsDatePickerInput = true };
            }
            else if (messageType == "CalendarInputMessage")
            {
                message = new CalendarMessage() { IsCalendarInput=true };
            }
            else
            {
                message = new TextMessage();
            }

            message.Author = this.CurrentUser;
            message.DateTime = DateTime.Now;
            message.Text = text;

            // The command takes precedence over the event. Either one can set Handled to take over
            // adding the message; otherwise the message is added here and the editor is cleared.
            // If the command's CanExecute returns false and no event is attached, the message is
            // still added.
            if (this.SendMessageCommand != null || this.SendMessage != null)
            {
                var sendMessageEventArgs = new SendMessageEventArgs();
                sendMessageEventArgs.Message = message;
                sendMessageEventArgs.Handled = false;

                if (this.SendMessageCommand != null && this.SendMessageCommand.CanExecute(sendMessageEventArgs))
                {
                    this.SendMessageCommand.Execute(sendMessageEventArgs);
                    if (!sendMessageEventArgs.Handled)
                    {
                        this.Messages.Add(message);
                        this.Editor.Text = string.Empty;
                    }
                }
                else if (this.SendMessage != null)
                {
                    this.SendMessage(this, sendMessageEventArgs);
                    if (!sendMessageEventArgs.Handled)
                    {
                        this.Messages.Add(message);
                        this.Editor.Text = string.Empty;
                    }
                }
                else
                {
                    this.Messages.Add(message);
                    this.Editor.Text = string.Empty;
                }

                // Returns true only when a handler took the message over. With no command and no
                // event attached, the method returns false.
                return sendMessageEventArgs.Handled;
            }
            else
            {
                this.Messages.Add(message);
                this.Editor.Text = string.Empty;
                return false;
            }
        }

        internal bool RaiseSuggestionItemSelected(SuggestionType suggestionType, object selectedItem, MessageBase messageBase = null)
        {
            var suggestion = selectedItem as Suggestion;
            // HideAfterSelection starts true and CancelSendMessage starts false, so by default the
            // suggestion text is sent and the suggestion view hides.
            if (this.SuggestionItemSelectedCommand != null || this.SuggestionItemSelected != null)
            {
                var suggestionItemSelectedEventArgs = new SuggestionItemSelectedEventArgs()
                {
                    Message = messageBase,
                    SuggestionType = suggestionType,
                    SelectedItem = selectedItem,
                    HideAfterSelection = true,
                    CancelSendMessage = false,
                };

                if (this.SuggestionItemSelectedCommand != null && this.SuggestionItemSelectedCommand.CanExecute(suggestionItemSelectedEventArgs))
                {
                    this.SuggestionItemSelectedCommand.Execute(suggestionItemSelectedEventArgs);
                }
                else if (this.SuggestionItemSelected != null)
                {
                    this.SuggestionItemSelected(this, suggestionItemSelectedEventArgs);
                }

                // With CancelSendMessage, the suggestion text is placed in the editor for the user
                // to edit instead of being sent.
                if (suggestionItemSelectedEventArgs.CancelSendMessage)
                {
                    this.Editor.Text = suggestion.Text;
                }
                else
                {
                    this.RaiseSendButtonCommand(suggestion.Text);
                }

                // Inline suggestions carry their message, and its flag records whether that
                // message's inline suggestion view hides after selection.
                if (suggestionType == SuggestionType.Inline)
                {
                    //To hide the InlineSuggestionView on selecting the suggestion from either ListView or InlineSuggestionView based on e.HideAfterSelection
                    messageBase.IsSuggestionViewHiddenAfterSelection = suggestionItemSelectedEventArgs.HideAfterSelection;
                }

                // The return value tells the caller whether to hide the suggestion list.
                return suggestionItemSelectedEventArgs.HideAfterSelection;
            }
            else
            {
                if (suggestionType == SuggestionType.Inline)
                {
                    //To hide the InlineSuggestionView on selecting the suggestion
                    messageBase.IsSuggestionViewHiddenAfterSelection = true;
                }

                // Without any handler the suggestion is always sent and hidden.
                this.RaiseSendButtonCommand(suggestion.Text);
                return true;
            }
        }

        internal void RaiseImageMessageTapped(IImageMessage message)
        {
            if (this.ImageTappedCommand != null || this.ImageTapped != null)
            {
                var imageTappedEventArgs = new ImageTappedEventArgs() { Message = message };

                // The command takes precedence; the ImageTapped event is raised only when there is
                // no command or its CanExecute returns false.
                if (this.ImageTappedCommand != null && this.ImageTappedCommand.CanExecute(imageTappedEventArgs))
                {
                    this.ImageTappedCommand.Execute(imageTappedEventArgs);
                }
                else if (this.ImageTapped != null)
                {
                    this.ImageTapped(this, imageTappedEventArgs);
                }
            }
        }

        internal void RaiseCardTapped(ICardMessage cardMessage, Card selectedCard, CardButton cardButton, SfGrid cardMessageContainer)
        {
            if (this.CardCommand != null || this.CardTapped != null)
            {
                var cardItemTappedEventArgs = new CardTappedEventArgs() { Message = cardMessage, Handled = false, Card = selectedCard, Action = cardButton };

                // The command takes precedence; the CardTapped event is raised only when there is
                // no command or its CanExecute returns false.
                if (this.CardCommand != null && this.CardCommand.CanExecute(cardItemTappedEventArgs))
                {
                    this.CardCommand.Execute(cardItemTappedEventArgs);
                }
                else if (this.CardTapped != null)
                {
                    this.CardTapped(this, cardItemTappedEventArgs);
                }

                // Default handling, which sends the button value or the card title, runs unless a
                // handler sets Handled. It also runs when no handler is attached.
                if (!cardItemTappedEventArgs.Handled)
                {
                    this.CardTappedHandler(cardButton, selectedCard, cardMessage, cardMessageContainer);
                }
            }
            else
            {
                this.CardTappedHandler(cardButton, selectedCard, cardMessage, cardMessageContainer);
            }
        }

        internal void RaiseMessageSwipingEvent(Syncfusion.Maui.ListView.SwipingEventArgs e)
        {
            if (this.Swiping != null)
            {
                // The message in the args is null when the swiped row's data item is not an
                // IMessage.
                var eventArgs = new MessageSwipingEventArgs(e.DataItem as IMessage, e.Direction)
                {
                    SwipeOffSet = e.OffSet
                };

                this.Swiping(this, eventArgs);
                // Handled is copied back so a Swiping handler can take over the list's own swipe
                // handling.
                e.Handled = eventArgs.Handled;
            }
        }

        internal void RaiseMessageSwipeStartedEvent(Syncfusion.Maui.ListView.SwipeStartingEventArgs e)
        {
            if (this.SwipeStarted != null)
            {
                var eventArgs = new MessageSwipeStartedEventArgs(e.DataItem as IMessage, e.Direction);
                this.SwipeStarted(this, eventArgs);
                // Cancel is copied back so a SwipeStarted handler can stop the swipe before it
                // begins.
                e.Cancel = eventArgs.Cancel;
            }
        }

        internal void RaiseMessageSwipeEndedEvent(Syncfusion.Maui.ListView.SwipeEndedEventArgs e)
        {
            if (this.SwipeEnded != null)
            {
                // SwipeEnded is a notification only; nothing from its args is passed back to the
                // list.
                var eventArgs = new MessageSwipeEndedEventArgs(e.DataItem as IMessage, e.Direction)
                {
                    SwipeOffSet = e.Offset
                };

                this.SwipeEnded(this, eventArgs);
            }
        }

        internal void RaiseChatScrolledEvent(bool bottom, bool top, Microsoft.Maui.Controls.ScrolledEventArgs scrollValues)
        {
            if (this.Scrolled != null)
            {
                // Only the offsets are taken from the scroll args; the top and bottom flags are
                // supplied by the caller.
                var chatScrolledEventArgs = new ChatScrolledEventArgs(scrollValues.ScrollX, scrollValues.ScrollY);
                chatScrolledEventArgs.IsBottomReached = bottom;
                chatScrolledEventArgs.IsTopReached = top;
                this.Scrolled(this, chatScrolledEventArgs);
            }
        }

        /// <summary>
        /// Unlike the send, attachment and card paths, the command and the event both run here:
        /// first the command if CanExecute allows, then the event. dataItem must be an IMessage,
        /// because the cast is unchecked.
        /// </summary>
        internal virtual void RaiseMessageTapped(object dataItem, Point position)
        {
            if (this.MessageTapped != null || MessageTappedCommand != null)
            {
                var messageTappedEventArgs = new MessageTappedEventArgs((IMessage)dataItem, position);

                if (MessageTappedCommand != null && MessageTappedCommand.CanExecute(messageTappedEventArgs))
                {
                    MessageTappedCommand.Execute(messageTappedEventArgs);
                }
                if (this.MessageTapped != null)
                {
                    this.MessageTapped(this, messageTappedEventArgs);
                }
            }
        }

        /// <summary>
        /// The command and the event both run: first the command if CanExecute allows, then the
        /// event. e.DataItem must be an IMessage.
        /// </summary>
        internal void RaiseMessageDoubleTapped(Syncfusion.Maui.ListView.ItemDoubleTappedEventArgs e)
        {
            if (this.MessageDoubleTapped != null || MessageDoubleTappedCommand != null)
            {
                var messageDoubleTappedEventArgs = new MessageDoubleTappedEventArgs((IMessage)e.DataItem, e.Position);

                if (MessageDoubleTappedCommand != null && MessageDoubleTappedCommand.CanExecute(messageDoubleTappedEventArgs))
                {
                    MessageDoubleTappedCommand.Execute(messageDoubleTappedEventArgs);
                }
                if (this.MessageDoubleTapped != null)
                {
                    this.MessageDoubleTapped(this, messageDoubleTappedEventArgs);
                }
            }
        }

        /// <summary>
        /// The command and the event both run: first the command if CanExecute allows, then the
        /// event. dataItem must be an IMessage.
        /// </summary>
        internal virtual void RaiseMessageLongPressed(object dataItem, Point position)
        {
            if (this.MessageLongPressed != null || MessageLongPressedCommand != null)
            {
                var messageLongPressedEventArgs = new MessageLongPressedEventArgs((IMessage)dataItem, position);

                if (MessageLongPressedCommand != null && MessageLongPressedCommand.CanExecute(messageLongPressedEventArgs))
                {
                    MessageLongPressedCommand.Execute(messageLongPressedEventArgs);
                }
                if (this.MessageLongPressed != null)
                {
                    this.MessageLongPressed(this, messageLongPressedEventArgs);
                }
            }
        }
        #endregion

        #region ItemsSource support and Grouping support

        /// <summary>
        /// No separate theme dictionary is supplied; the constructor registers theme resources by
        /// key.
        /// </summary>
        ResourceDictionary IParentThemeElement.GetThemeDictionary()
        {
            return null;
        }

        void IThemeElement.OnControlThemeChanged(string oldTheme, string newTheme)
        {
        }

        void IThemeElement.OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        private void ResetMessagesCollection(IEnumerable messages)
        {
            // Nothing happens when either the source or the converter is null. Otherwise Messages
            // is cleared and refilled in the source's enumeration order, one converted message per
            // record.
            if (messages != null && this.ItemsSourceConverter != null)
            {
                this.ChatListView.DataSource.BeginInit();
                this.Messages.Clear();
                foreach (var record in messages)
                {
                    var chatMessage = this.ItemsSourceConverter.ConvertToChatMessage(record, this);
                    this.Messages.Add(chatMessage);
                }

                this.ChatListView.DataSource.EndInit();
            }
        }

        private void CardTappedHandler(CardButton cardButton, Card selectedCard, ICardMessage cardMessage, SfGrid cardMessageContainer)
        {
            string text = string.Empty;
            // A button's Value is preferred over the card's Title. With neither, text stays empty
            // and nothing is sent or hidden.
            if (cardButton != null)
            {
                text = cardButton.Value;
            }
            else if (selectedCard != null)
            {
                text = selectedCard.Title;
            }

            // The card changes only after its text was sent by the default path, that is, when
            // RaiseSendButtonCommand returned false because no handler took the message over.
            if (!string.IsNullOrEmpty(text) && !this.RaiseSendButtonCommand(text))
            {
                //Only To hide CardMessageView on selecting the card title or card action added : Start
                cardMessage.IsMessageContentHiddenAfterSelection = cardMessage.HideAfterSelection;

                // A card with HideAfterSelection and no text of its own is removed from Messages
                // instead of being left as an empty bubble.
                if (cardMessage.HideAfterSelection && string.IsNullOrEmpty(cardMessage.Text))
                {
                    Messages.Remove(cardMessage);
                }

                var cardMessageIndex = this.ChatListView.DataSource.DisplayItems.IndexOf(cardMessage);
                this.ChatListView.RefreshItem(cardMessageIndex, cardMessageIndex, true);
                //Only To hide CardMessageView on selecting the card title or card action added : End
            }
        }
        #endregion
    }
}
