/*
 * Keeps the themeable look of a chat control in one Element: colors, brushes, font families, sizes
 * and attributes, each a bindable property with a built-in default. The constructor stores the
 * owning SfChat and registers the element with the theme resources under the SfChatTheme key. When
 * either the common theme or the control theme changes, SetStyle links every property to an
 * SfChat-prefixed dynamic resource key, so a theme dictionary can override the defaults. Seven of
 * the properties have change callbacks that go through the stored chat to its FooterView and ask
 * it to reapply the send button, attachment icon or editor border styling. The other properties
 * have no callback in this class.
 */
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Deriving from Element gives the class bindable-property storage and SetDynamicResource.
    /// Implementing IThemeElement lets the theme system call the two interface methods below, and
    /// both of them only rebuild the resource links. Each instance is tied to one SfChat, which it
    /// receives in its constructor.
    /// </summary>
    internal class ChatStyle : Element, IThemeElement
    {
        #region Fields

        /// <summary>
        /// The owning chat. It is assigned once in the constructor and never reassigned in this
        /// class. Only the static change callbacks read it, and only to reach chat.FooterView; no
        /// property getter or setter touches it.
        /// </summary>
        private SfChat chat;

        #endregion

        #region Constructor

        /// <summary>
        /// Takes the chat whose footer the change callbacks update, then hooks the element into the
        /// theme resources.
        /// </summary>
        public ChatStyle(SfChat sfChat)
        {
            // The chat is stored before theme initialization. If registering with the theme raises
            // any property changes, the callbacks can then already reach the chat's footer instead
            // of finding an unset field.
            chat = sfChat;
            // Registers this element with the theme resources under the SfChatTheme key. Theme
            // changes come back through OnCommonThemeChanged and OnControlThemeChanged, and both
            // of those call SetStyle.
            ThemeElement.InitializeThemeResources(this, "SfChatTheme");
        }

        #endregion

        #region Properties

        /// <summary>
        /// Brush-typed, so a theme may supply any Brush here and not only a solid color. The
        /// default is a solid brush whose color string is the same as the defaults for the editor,
        /// time-break and load-more backgrounds.
        /// </summary>
        public Brush ChatBackground
        {
            get { return (Brush)GetValue(ChatBackgroundProperty); }
            set { SetValue(ChatBackgroundProperty, value); }
        }

        /// <summary>
        /// The default color string is shared with the outgoing message, editor and card
        /// description text colors. Each has its own field, so changing one default leaves the
        /// others untouched.
        /// </summary>
        public Color IncomingMessageTextColor
        {
            get { return (Color)GetValue(IncomingMessageTextColorProperty); }
            set { SetValue(IncomingMessageTextColorProperty, value); }
        }

        /// <summary>
        /// The default is a solid brush with the same color as CalendarBackground and
        /// CardBackground. It differs from OutgoingMessageBackground, so the two message
        /// backgrounds are distinct until themed.
        /// </summary>
        public Brush IncomingMessageBackground
        {
            get { return (Brush)GetValue(IncomingMessageBackgroundProperty); }
            set { SetValue(IncomingMessageBackgroundProperty, value); }
        }

        /// <summary>
        /// Null by default, so no family is imposed until a theme resource or caller supplies one.
        /// Every FontFamily property in this class shares this null default.
        /// </summary>
        public string IncomingMessageFontFamily
        {
            get { return (string)GetValue(IncomingMessageFontFamilyProperty); }
            set { SetValue(IncomingMessageFontFamilyProperty, value); }
        }

        /// <summary>
        /// Stored as a double with a default of 14, the same as the outgoing message and editor
        /// text sizes.
        /// </summary>
        public double IncomingMessageFontSize
        {
            get { return (double)GetValue(IncomingMessageFontSizeProperty); }
            set { SetValue(IncomingMessageFontSizeProperty, value); }
        }

        /// <summary>
        /// FontAttributes is a flags enum, so values such as Bold and Italic can be combined.
        /// Incoming message text defaults to None, while its author line defaults to Bold.
        /// </summary>
        public FontAttributes IncomingMessageFontAttributes
        {
            get { return (FontAttributes)GetValue(IncomingMessageFontAttributesProperty); }
            set { SetValue(IncomingMessageFontAttributesProperty, value); }
        }

        /// <summary>
        /// Has the same default as IncomingMessageTextColor, but is linked to its own resource key,
        /// so a theme can color the two directions differently.
        /// </summary>
        public Color OutgoingMessageTextColor
        {
            get { return (Color)GetValue(OutgoingMessageTextColorProperty); }
            set { SetValue(OutgoingMessageTextColorProperty, value); }
        }

        /// <summary>
        /// No other property in this class uses this default color string, which keeps outgoing
        /// messages apart from the incoming default.
        /// </summary>
        public Brush OutgoingMessageBackground
        {
            get { return (Brush)GetValue(OutgoingMessageBackgroundProperty); }
            set { SetValue(OutgoingMessageBackgroundProperty, value); }
        }

        /// <summary>
        /// Null default, like every font family here. It is linked to
        /// SfChatOutgoingMessageFontFamily once SetStyle has run.
        /// </summary>
        public string OutgoingMessageFontFamily
        {
            get { return (string)GetValue(OutgoingMessageFontFamilyProperty); }
            set { SetValue(OutgoingMessageFontFamilyProperty, value); }
        }

        /// <summary>
        /// Default 14, matching the incoming message size. The bindable property accepts only a
        /// double.
        /// </summary>
        public double OutgoingMessageFontSize
        {
            get { return (double)GetValue(OutgoingMessageFontSizeProperty); }
            set { SetValue(OutgoingMessageFontSizeProperty, value); }
        }

        /// <summary>
        /// Default None, the same as the incoming message text attributes.
        /// </summary>
        public FontAttributes OutgoingMessageFontAttributes
        {
            get { return (FontAttributes)GetValue(OutgoingMessageFontAttributesProperty); }
            set { SetValue(OutgoingMessageFontAttributesProperty, value); }
        }

        /// <summary>
        /// Shares its default with the message text colors. EditorPlaceholderTextColor is a
        /// separate property with its own default and key.
        /// </summary>
        public Color EditorTextColor
        {
            get { return (Color)GetValue(EditorTextColorProperty); }
            set { SetValue(EditorTextColorProperty, value); }
        }

        /// <summary>
        /// The default is a solid brush with the same color as ChatBackground.
        /// MessageInputViewBackground is a separate brush that is transparent by default.
        /// </summary>
        public Brush EditorBackground
        {
            get { return (Brush)GetValue(EditorBackgroundProperty); }
            set { SetValue(EditorBackgroundProperty, value); }
        }

        /// <summary>
        /// Null default. It is filled from SfChatEditorFontFamily once a theme supplies that key.
        /// </summary>
        public string EditorFontFamily
        {
            get { return (string)GetValue(EditorFontFamilyProperty); }
            set { SetValue(EditorFontFamilyProperty, value); }
        }

        /// <summary>
        /// Default 14, so typed text and message text start at the same size.
        /// </summary>
        public double EditorFontSize
        {
            get { return (double)GetValue(EditorFontSizeProperty); }
            set { SetValue(EditorFontSizeProperty, value); }
        }

        /// <summary>
        /// Default None; combine flags, for example Bold with Italic, to change it.
        /// </summary>
        public FontAttributes EditorFontAttributes
        {
            get { return (FontAttributes)GetValue(EditorFontAttributesProperty); }
            set { SetValue(EditorFontAttributesProperty, value); }
        }

        /// <summary>
        /// Typed Color, not Brush. A change runs OnSendButtonColorChanged, which asks the footer to
        /// reapply the send button color. DisabledSendButtonColor ends in the same footer call.
        /// </summary>
        public Color SendButtonColor
        {
            get { return (Color)GetValue(SendButtonColorProperty); }
            set { SetValue(SendButtonColorProperty, value); }
        }

        /// <summary>
        /// Typed Color, while most backgrounds in this class are Brush, so a theme value for
        /// SfChatSendButtonBackground must resolve to a Color. A change runs
        /// OnSendButtonBackgroundChanged.
        /// </summary>
        public Color SendButtonBackground
        {
            get { return (Color)GetValue(SendButtonBackgroundProperty); }
            set { SetValue(SendButtonBackgroundProperty, value); }
        }

        /// <summary>
        /// The default string has eight hex digits. In Color.FromArgb the leading pair is the alpha
        /// channel, and the last six digits equal the message text default. A change goes through
        /// the same footer call as SendButtonBackground.
        /// </summary>
        public Color DisabledSendButtonBackground
        {
            get { return (Color)GetValue(DisabledSendButtonBackgroundProperty); }
            set { SetValue(DisabledSendButtonBackgroundProperty, value); }
        }

        /// <summary>
        /// This class has no change callback for it, so setting it does not, by itself, ask the
        /// footer to repaint.
        /// </summary>
        public Color HoveredSendButtonBackground
        {
            get { return (Color)GetValue(HoveredSendButtonBackgroundProperty); }
            set { SetValue(HoveredSendButtonBackgroundProperty, value); }
        }

        /// <summary>
        /// Like the hovered background, it has no change callback here. Its default differs from
        /// both the normal and the hovered send button background defaults.
        /// </summary>
        public Color PressedSendButtonBackground
        {
            get { return (Color)GetValue(PressedSendButtonBackgroundProperty); }
            set { SetValue(PressedSendButtonBackgroundProperty, value); }
        }

        /// <summary>
        /// The default color string is shared with the timestamp, placeholder and time-break text
        /// colors.
        /// </summary>
        public Color TypingIndicatorTextColor
        {
            get { return (Color)GetValue(TypingIndicatorTextColorProperty); }
            set { SetValue(TypingIndicatorTextColorProperty, value); }
        }

        /// <summary>
        /// The default is a solid transparent brush, so whatever lies behind the typing indicator
        /// shows through unless a theme sets a color.
        /// </summary>
        public Brush TypingIndicatorBackground
        {
            get { return (Brush)GetValue(TypingIndicatorBackgroundProperty); }
            set { SetValue(TypingIndicatorBackgroundProperty, value); }
        }

        /// <summary>
        /// Null default, filled from SfChatTypingIndicatorFontFamily when a theme supplies it.
        /// </summary>
        public string TypingIndicatorFontFamily
        {
            get { return (string)GetValue(TypingIndicatorFontFamilyProperty); }
            set { SetValue(TypingIndicatorFontFamilyProperty, value); }
        }

        /// <summary>
        /// Default 12, smaller than message text (14) and equal to both author line sizes.
        /// </summary>
        public double TypingIndicatorFontSize
        {
            get { return (double)GetValue(TypingIndicatorFontSizeProperty); }
            set { SetValue(TypingIndicatorFontSizeProperty, value); }
        }

        /// <summary>
        /// Default None, unlike the time-break text, which defaults to Bold.
        /// </summary>
        public FontAttributes TypingIndicatorFontAttributes
        {
            get { return (FontAttributes)GetValue(TypingIndicatorFontAttributesProperty); }
            set { SetValue(TypingIndicatorFontAttributesProperty, value); }
        }

        /// <summary>
        /// Shares its default color string with the typing indicator and both timestamp text
        /// colors.
        /// </summary>
        public Color TimeBreakViewTextColor
        {
            get { return (Color)GetValue(TimeBreakViewTextColorProperty); }
            set { SetValue(TimeBreakViewTextColorProperty, value); }
        }

        /// <summary>
        /// The default solid brush uses the same color as ChatBackground's default, so the two
        /// match until either is themed.
        /// </summary>
        public Brush TimeBreakViewBackground
        {
            get { return (Brush)GetValue(TimeBreakViewBackgroundProperty); }
            set { SetValue(TimeBreakViewBackgroundProperty, value); }
        }

        /// <summary>
        /// Null default, like the other font families.
        /// </summary>
        public string TimeBreakViewFontFamily
        {
            get { return (string)GetValue(TimeBreakViewFontFamilyProperty); }
            set { SetValue(TimeBreakViewFontFamilyProperty, value); }
        }

        /// <summary>
        /// Default 11, the same as both timestamp sizes and the smallest size default in the class.
        /// </summary>
        public double TimeBreakViewFontSize
        {
            get { return (double)GetValue(TimeBreakViewFontSizeProperty); }
            set { SetValue(TimeBreakViewFontSizeProperty, value); }
        }

        /// <summary>
        /// Default Bold; the typing indicator and timestamps default to None.
        /// </summary>
        public FontAttributes TimeBreakViewFontAttributes
        {
            get { return (FontAttributes)GetValue(TimeBreakViewFontAttributesProperty); }
            set { SetValue(TimeBreakViewFontAttributesProperty, value); }
        }

        /// <summary>
        /// The default matches OutgoingMessageAuthorTextColor and the SendButtonBackground default.
        /// </summary>
        public Color IncomingMessageAuthorTextColor
        {
            get { return (Color)GetValue(IncomingMessageAuthorTextColorProperty); }
            set { SetValue(IncomingMessageAuthorTextColorProperty, value); }
        }

        /// <summary>
        /// Null default; linked to SfChatIncomingMessageAuthorFontFamily.
        /// </summary>
        public string IncomingMessageAuthorFontFamily
        {
            get { return (string)GetValue(IncomingMessageAuthorFontFamilyProperty); }
            set { SetValue(IncomingMessageAuthorFontFamilyProperty, value); }
        }

        /// <summary>
        /// Default 12, equal to OutgoingMessageAuthorFontSize and the typing indicator size.
        /// </summary>
        public double IncomingMessageAuthorFontSize
        {
            get { return (double)GetValue(IncomingMessageAuthorFontSizeProperty); }
            set { SetValue(IncomingMessageAuthorFontSizeProperty, value); }
        }

        /// <summary>
        /// Default Bold, the same as the outgoing author attributes.
        /// </summary>
        public FontAttributes IncomingMessageAuthorFontAttributes
        {
            get { return (FontAttributes)GetValue(IncomingMessageAuthorFontAttributesProperty); }
            set { SetValue(IncomingMessageAuthorFontAttributesProperty, value); }
        }

        /// <summary>
        /// Same default as OutgoingMessageTimestampTextColor; each has its own key.
        /// </summary>
        public Color IncomingMessageTimestampTextColor
        {
            get { return (Color)GetValue(IncomingMessageTimestampTextColorProperty); }
            set { SetValue(IncomingMessageTimestampTextColorProperty, value); }
        }

        /// <summary>
        /// Typed Color. Its default equals OutgoingImageStroke and SuggestionListItemStroke.
        /// </summary>
        public Color IncomingImageStroke
        {
            get { return (Color)GetValue(IncomingImageStrokeProperty); }
            set { SetValue(IncomingImageStrokeProperty, value); }
        }

        /// <summary>
        /// Null default.
        /// </summary>
        public string IncomingMessageTimestampFontFamily
        {
            get { return (string)GetValue(IncomingMessageTimestampFontFamilyProperty); }
            set { SetValue(IncomingMessageTimestampFontFamilyProperty, value); }
        }

        /// <summary>
        /// Default 11, matching the time-break and outgoing timestamp sizes.
        /// </summary>
        public double IncomingMessageTimestampFontSize
        {
            get { return (double)GetValue(IncomingMessageTimestampFontSizeProperty); }
            set { SetValue(IncomingMessageTimestampFontSizeProperty, value); }
        }

        /// <summary>
        /// Default None.
        /// </summary>
        public FontAttributes IncomingMessageTimestampFontAttributes
        {
            get { return (FontAttributes)GetValue(IncomingMessageTimestampFontAttributesProperty); }
            set { SetValue(IncomingMessageTimestampFontAttributesProperty, value); }
        }

        /// <summary>
        /// Mirrors IncomingMessageTimestampTextColor's default.
        /// </summary>
        public Color OutgoingMessageTimestampTextColor
        {
            get { return (Color)GetValue(OutgoingMessageTimestampTextColorProperty); }
            set { SetValue(OutgoingMessageTimestampTextColorProperty, value); }
        }

        /// <summary>
        /// Same default as IncomingImageStroke.
        /// </summary>
        public Color OutgoingImageStroke
        {
            get { return (Color)GetValue(OutgoingImageStrokeProperty); }
            set { SetValue(OutgoingImageStrokeProperty, value); }
        }

        /// <summary>
        /// Null default, mirroring the incoming timestamp family.
        /// </summary>
        public string OutgoingMessageTimestampFontFamily
        {
            get { return (string)GetValue(OutgoingMessageTimestampFontFamilyProperty); }
            set { SetValue(OutgoingMessageTimestampFontFamilyProperty, value); }
        }

        /// <summary>
        /// Default 11, mirroring the incoming timestamp size.
        /// </summary>
        public double OutgoingMessageTimestampFontSize
        {
            get { return (double)GetValue(OutgoingMessageTimestampFontSizeProperty); }
            set { SetValue(OutgoingMessageTimestampFontSizeProperty, value); }
        }

        /// <summary>
        /// Default None, mirroring the incoming timestamp attributes.
        /// </summary>
        public FontAttributes OutgoingMessageTimestampFontAttributes
        {
            get { return (FontAttributes)GetValue(OutgoingMessageTimestampFontAttributesProperty); }
            set { SetValue(OutgoingMessageTimestampFontAttributesProperty, value); }
        }

        /// <summary>
        /// Its resource key in SetStyle is SfChatSendButtonDisabledColor. This is the only key
        /// there whose word order differs from the property name, so a theme must use that exact
        /// key. A change runs OnDisabledSendButtonColorChanged, which makes the same footer call as
        /// SendButtonColor.
        /// </summary>
        public Color DisabledSendButtonColor
        {
            get { return (Color)GetValue(DisabledSendButtonColorProperty); }
            set { SetValue(DisabledSendButtonColorProperty, value); }
        }

        /// <summary>
        /// No other property in this class uses this default color string.
        /// </summary>
        public Color SuggestionListItemTextColor
        {
            get { return (Color)GetValue(SuggestionListItemTextColorProperty); }
            set { SetValue(SuggestionListItemTextColorProperty, value); }
        }

        /// <summary>
        /// Transparent solid-brush default. It is separate from SuggestionListBackground, which
        /// styles the list as a whole rather than each item.
        /// </summary>
        public Brush SuggestionListItemBackground
        {
            get { return (Brush)GetValue(SuggestionListItemBackgroundProperty); }
            set { SetValue(SuggestionListItemBackgroundProperty, value); }
        }

        /// <summary>
        /// Null default.
        /// </summary>
        public string SuggestionListItemFontFamily
        {
            get { return (string)GetValue(SuggestionListItemFontFamilyProperty); }
            set { SetValue(SuggestionListItemFontFamilyProperty, value); }
        }

        /// <summary>
        /// Default 14, the same as message text.
        /// </summary>
        public double SuggestionListItemFontSize
        {
            get { return (double)GetValue(SuggestionListItemFontSizeProperty); }
            set { SetValue(SuggestionListItemFontSizeProperty, value); }
        }

        /// <summary>
        /// Default Bold, unlike message text, which defaults to None.
        /// </summary>
        public FontAttributes SuggestionListItemFontAttributes
        {
            get { return (FontAttributes)GetValue(SuggestionListItemFontAttributesProperty); }
            set { SetValue(SuggestionListItemFontAttributesProperty, value); }
        }

        /// <summary>
        /// Transparent brush default, independent of the per-item background.
        /// </summary>
        public Brush SuggestionListBackground
        {
            get { return (Brush)GetValue(SuggestionListBackgroundProperty); }
            set { SetValue(SuggestionListBackgroundProperty, value); }
        }

        /// <summary>
        /// Shares its default with the time picker icon and both picker text and stroke colors.
        /// </summary>
        public Color DatePickerIconColor
        {
            get { return (Color)GetValue(DatePickerIconColorProperty); }
            set { SetValue(DatePickerIconColorProperty, value); }
        }

        /// <summary>
        /// Same default as DatePickerIconColor, but linked to its own key, so the two pickers can
        /// diverge.
        /// </summary>
        public Color TimePickerIconColor
        {
            get { return (Color)GetValue(TimePickerIconColorProperty); }
            set { SetValue(TimePickerIconColorProperty, value); }
        }

        /// <summary>
        /// Default matches the icon and stroke colors of both pickers.
        /// </summary>
        public Color DatePickerTextColor
        {
            get { return (Color)GetValue(DatePickerTextColorProperty); }
            set { SetValue(DatePickerTextColorProperty, value); }
        }

        /// <summary>
        /// Same default as DatePickerTextColor.
        /// </summary>
        public Color TimePickerTextColor
        {
            get { return (Color)GetValue(TimePickerTextColorProperty); }
            set { SetValue(TimePickerTextColorProperty, value); }
        }

        /// <summary>
        /// Typed Color, while the picker backgrounds are Brush.
        /// </summary>
        public Color DatePickerStroke
        {
            get { return (Color)GetValue(DatePickerStrokeProperty); }
            set { SetValue(DatePickerStrokeProperty, value); }
        }

        /// <summary>
        /// Same default as DatePickerStroke.
        /// </summary>
        public Color TimePickerStroke
        {
            get { return (Color)GetValue(TimePickerStrokeProperty); }
            set { SetValue(TimePickerStrokeProperty, value); }
        }

        /// <summary>
        /// Transparent solid-brush default.
        /// </summary>
        public Brush DatePickerBackground
        {
            get { return (Brush)GetValue(DatePickerBackgroundProperty); }
            set { SetValue(DatePickerBackgroundProperty, value); }
        }

        /// <summary>
        /// Transparent solid-brush default, matching DatePickerBackground.
        /// </summary>
        public Brush TimePickerBackground
        {
            get { return (Brush)GetValue(TimePickerBackgroundProperty); }
            set { SetValue(TimePickerBackgroundProperty, value); }
        }

        /// <summary>
        /// Same default string as EditorStroke, but changing it triggers no footer callback in this
        /// class.
        /// </summary>
        public Color EditorPlaceholderTextColor
        {
            get { return (Color)GetValue(EditorPlaceholderTextColorProperty); }
            set { SetValue(EditorPlaceholderTextColorProperty, value); }
        }

        /// <summary>
        /// A change runs OnEditorStrokeChanged, which calls the footer's SetEditorStroke.
        /// FocusedEditorStroke leads to the same call, so both border colors refresh through one
        /// footer method.
        /// </summary>
        public Color EditorStroke
        {
            get { return (Color)GetValue(EditorStrokeProperty); }
            set { SetValue(EditorStrokeProperty, value); }
        }

        /// <summary>
        /// A change runs OnFocusedEditorStrokeChanged, which ends in the same SetEditorStroke call
        /// as EditorStroke. Its default equals the send button background default.
        /// </summary>
        public Color FocusedEditorStroke
        {
            get { return (Color)GetValue(FocusedEditorStrokeProperty); }
            set { SetValue(FocusedEditorStrokeProperty, value); }
        }

        /// <summary>
        /// Same default as the incoming and outgoing image strokes.
        /// </summary>
        public Color SuggestionListItemStroke
        {
            get { return (Color)GetValue(SuggestionListItemStrokeProperty); }
            set { SetValue(SuggestionListItemStrokeProperty, value); }
        }

        /// <summary>
        /// Transparent solid-brush default, unlike EditorBackground, which starts with the chat
        /// background color.
        /// </summary>
        public Brush MessageInputViewBackground
        {
            get { return (Brush)GetValue(MessageInputViewBackgroundProperty); }
            set { SetValue(MessageInputViewBackgroundProperty, value); }
        }

        /// <summary>
        /// Default shared with CalendarStroke and CardStroke.
        /// </summary>
        public Color TimeBreakViewStroke
        {
            get { return (Color)GetValue(TimeBreakViewStrokeProperty); }
            set { SetValue(TimeBreakViewStrokeProperty, value); }
        }

        /// <summary>
        /// Same default as OutgoingHyperlinkColor and the author text colors.
        /// </summary>
        public Color IncomingHyperlinkColor
        {
            get { return (Color)GetValue(IncomingHyperlinkColorProperty); }
            set { SetValue(IncomingHyperlinkColorProperty, value); }
        }

        /// <summary>
        /// Same default as IncomingHyperlinkColor; each has its own key.
        /// </summary>
        public Color OutgoingHyperlinkColor
        {
            get { return (Color)GetValue(OutgoingHyperlinkColorProperty); }
            set { SetValue(OutgoingHyperlinkColorProperty, value); }
        }

        /// <summary>
        /// Shares its default with HyperlinkMetaTitleTextColor.
        /// </summary>
        public Color HyperlinkDescriptionTextColor
        {
            get { return (Color)GetValue(HyperlinkDescriptionTextColorProperty); }
            set { SetValue(HyperlinkDescriptionTextColorProperty, value); }
        }

        /// <summary>
        /// The default brush color is the same as DateTimeInputMessageIconBackground's.
        /// </summary>
        public Brush HyperlinkDescriptionBackground
        {
            get { return (Brush)GetValue(HyperlinkDescriptionBackgroundProperty); }
            set { SetValue(HyperlinkDescriptionBackgroundProperty, value); }
        }

        /// <summary>
        /// Same default as HyperlinkDescriptionTextColor.
        /// </summary>
        public Color HyperlinkMetaTitleTextColor
        {
            get { return (Color)GetValue(HyperlinkMetaTitleTextColorProperty); }
            set { SetValue(HyperlinkMetaTitleTextColorProperty, value); }
        }

        /// <summary>
        /// The default brush color equals IncomingMessageBackground and CardBackground.
        /// </summary>
        public Brush CalendarBackground
        {
            get { return (Brush)GetValue(CalendarBackgroundProperty); }
            set { SetValue(CalendarBackgroundProperty, value); }
        }

        /// <summary>
        /// Typed Color; default shared with CardStroke and TimeBreakViewStroke.
        /// </summary>
        public Color CalendarStroke
        {
            get { return (Color)GetValue(CalendarStrokeProperty); }
            set { SetValue(CalendarStrokeProperty, value); }
        }

        /// <summary>
        /// Same default as CardSubtitleTextColor.
        /// </summary>
        public Color CardTitleTextColor
        {
            get { return (Color)GetValue(CardTitleTextColorProperty); }
            set { SetValue(CardTitleTextColorProperty, value); }
        }

        /// <summary>
        /// Same default as CardTitleTextColor.
        /// </summary>
        public Color CardSubtitleTextColor
        {
            get { return (Color)GetValue(CardSubtitleTextColorProperty); }
            set { SetValue(CardSubtitleTextColorProperty, value); }
        }

        /// <summary>
        /// The default matches message text rather than the title and subtitle colors.
        /// </summary>
        public Color CardDescriptionTextColor
        {
            get { return (Color)GetValue(CardDescriptionTextColorProperty); }
            set { SetValue(CardDescriptionTextColorProperty, value); }
        }

        /// <summary>
        /// Same default as SendButtonColor.
        /// </summary>
        public Color CardButtonTextColor
        {
            get { return (Color)GetValue(CardButtonTextColorProperty); }
            set { SetValue(CardButtonTextColorProperty, value); }
        }

        /// <summary>
        /// Default shared with CalendarStroke.
        /// </summary>
        public Color CardStroke
        {
            get { return (Color)GetValue(CardStrokeProperty); }
            set { SetValue(CardStrokeProperty, value); }
        }

        /// <summary>
        /// The default is Colors.Transparent, assigned directly as a Color rather than wrapped in a
        /// brush.
        /// </summary>
        public Color CardButtonStroke
        {
            get { return (Color)GetValue(CardButtonStrokeProperty); }
            set { SetValue(CardButtonStrokeProperty, value); }
        }

        /// <summary>
        /// Brush-typed, unlike SendButtonBackground, which is a Color. The default solid brush uses
        /// the send button background's color string.
        /// </summary>
        public Brush CardButtonBackground
        {
            get { return (Brush)GetValue(CardButtonBackgroundProperty); }
            set { SetValue(CardButtonBackgroundProperty, value); }
        }

        /// <summary>
        /// The default brush color equals CalendarBackground and IncomingMessageBackground.
        /// </summary>
        public Brush CardBackground
        {
            get { return (Brush)GetValue(CardBackgroundProperty); }
            set { SetValue(CardBackgroundProperty, value); }
        }

        /// <summary>
        /// Null default, like every card font family.
        /// </summary>
        public string CardTitleFontFamily
        {
            get { return (string)GetValue(CardTitleFontFamilyProperty); }
            set { SetValue(CardTitleFontFamilyProperty, value); }
        }

        /// <summary>
        /// Null default.
        /// </summary>
        public string CardSubtitleFontFamily
        {
            get { return (string)GetValue(CardSubtitleFontFamilyProperty); }
            set { SetValue(CardSubtitleFontFamilyProperty, value); }
        }

        /// <summary>
        /// Null default.
        /// </summary>
        public string CardDescriptionFontFamily
        {
            get { return (string)GetValue(CardDescriptionFontFamilyProperty); }
            set { SetValue(CardDescriptionFontFamilyProperty, value); }
        }

        /// <summary>
        /// Null default.
        /// </summary>
        public string CardButtonFontFamily
        {
            get { return (string)GetValue(CardButtonFontFamilyProperty); }
            set { SetValue(CardButtonFontFamilyProperty, value); }
        }

        /// <summary>
        /// Default 14; all four card sizes default to 14.
        /// </summary>
        public double CardTitleFontSize
        {
            get { return (double)GetValue(CardTitleFontSizeProperty); }
            set { SetValue(CardTitleFontSizeProperty, value); }
        }

        /// <summary>
        /// Default 14.
        /// </summary>
        public double CardSubtitleFontSize
        {
            get { return (double)GetValue(CardSubtitleFontSizeProperty); }
            set { SetValue(CardSubtitleFontSizeProperty, value); }
        }

        /// <summary>
        /// Default 14.
        /// </summary>
        public double CardDescriptionFontSize
        {
            get { return (double)GetValue(CardDescriptionFontSizeProperty); }
            set { SetValue(CardDescriptionFontSizeProperty, value); }
        }

        /// <summary>
        /// Default 14.
        /// </summary>
        public double CardButtonFontSize
        {
            get { return (double)GetValue(CardButtonFontSizeProperty); }
            set { SetValue(CardButtonFontSizeProperty, value); }
        }

        /// <summary>
        /// Default Bold.
        /// </summary>
        public FontAttributes CardTitleFontAttributes
        {
            get { return (FontAttributes)GetValue(CardTitleFontAttributesProperty); }
            set { SetValue(CardTitleFontAttributesProperty, value); }
        }

        /// <summary>
        /// Default Bold, the same as the title.
        /// </summary>
        public FontAttributes CardSubtitleFontAttributes
        {
            get { return (FontAttributes)GetValue(CardSubtitleFontAttributesProperty); }
            set { SetValue(CardSubtitleFontAttributesProperty, value); }
        }

        /// <summary>
        /// Default None, the only card text that is not Bold by default.
        /// </summary>
        public FontAttributes CardDescriptionFontAttributes
        {
            get { return (FontAttributes)GetValue(CardDescriptionFontAttributesProperty); }
            set { SetValue(CardDescriptionFontAttributesProperty, value); }
        }

        /// <summary>
        /// Default Bold.
        /// </summary>
        public FontAttributes CardButtonFontAttributes
        {
            get { return (FontAttributes)GetValue(CardButtonFontAttributesProperty); }
            set { SetValue(CardButtonFontAttributesProperty, value); }
        }

        /// <summary>
        /// This class has no change callback for it, unlike AttachmentButtonColor. The default
        /// matches the message text color.
        /// </summary>
        public Color HoveredAttachmentButtonColor
        {
            get { return (Color)GetValue(HoveredAttachmentButtonColorProperty); }
            set { SetValue(HoveredAttachmentButtonColorProperty, value); }
        }

        /// <summary>
        /// A change runs OnAttachmentButtonColorChanged, which asks the footer to reapply the
        /// attachment icon color.
        /// </summary>
        public Color AttachmentButtonColor
        {
            get { return (Color)GetValue(AttachmentButtonColorProperty); }
            set { SetValue(AttachmentButtonColorProperty, value); }
        }

        /// <summary>
        /// Typed Color with Colors.Transparent as its default, while most backgrounds here are
        /// Brush.
        /// </summary>
        public Color AttachmentBackground
        {
            get { return (Color)GetValue(AttachmentBackgroundProperty); }
            set { SetValue(AttachmentBackgroundProperty, value); }
        }

        /// <summary>
        /// An eight-digit default: in Color.FromArgb the leading pair is alpha, and the remaining
        /// six digits equal AttachmentButtonColor's default.
        /// </summary>
        public Color HoveredAttachmentBackground
        {
            get { return (Color)GetValue(HoveredAttachmentBackgroundProperty); }
            set { SetValue(HoveredAttachmentBackgroundProperty, value); }
        }

        /// <summary>
        /// It shares the last six digits with HoveredAttachmentBackground and differs only in the
        /// leading alpha pair.
        /// </summary>
        public Color PressedAttachmentBackground
        {
            get { return (Color)GetValue(PressedAttachmentBackgroundProperty); }
            set { SetValue(PressedAttachmentBackgroundProperty, value); }
        }

        /// <summary>
        /// Shares its default with LoadMoreStroke and LoadMoreIndicatorColor.
        /// </summary>
        public Color LoadMoreTextColor
        {
            get { return (Color)GetValue(LoadMoreTextColorProperty); }
            set { SetValue(LoadMoreTextColorProperty, value); }
        }

        /// <summary>
        /// Same default as LoadMoreTextColor.
        /// </summary>
        public Color LoadMoreStroke
        {
            get { return (Color)GetValue(LoadMoreStrokeProperty); }
            set { SetValue(LoadMoreStrokeProperty, value); }
        }

        /// <summary>
        /// Same default as the other load-more colors.
        /// </summary>
        public Color LoadMoreIndicatorColor
        {
            get { return (Color)GetValue(LoadMoreIndicatorColorProperty); }
            set { SetValue(LoadMoreIndicatorColorProperty, value); }
        }

        /// <summary>
        /// Brush-typed; the default solid brush has ChatBackground's color.
        /// </summary>
        public Brush LoadMoreBackground
        {
            get { return (Brush)GetValue(LoadMoreBackgroundProperty); }
            set { SetValue(LoadMoreBackgroundProperty, value); }
        }

        /// <summary>
        /// Same default as IncomingMessageAuthorTextColor.
        /// </summary>
        public Color OutgoingMessageAuthorTextColor
        {
            get { return (Color)GetValue(OutgoingMessageAuthorTextColorProperty); }
            set { SetValue(OutgoingMessageAuthorTextColorProperty, value); }
        }

        /// <summary>
        /// Null default.
        /// </summary>
        public string OutgoingMessageAuthorFontFamily
        {
            get { return (string)GetValue(OutgoingMessageAuthorFontFamilyProperty); }
            set { SetValue(OutgoingMessageAuthorFontFamilyProperty, value); }
        }

        /// <summary>
        /// Default 12.
        /// </summary>
        public double OutgoingMessageAuthorFontSize
        {
            get { return (double)GetValue(OutgoingMessageAuthorFontSizeProperty); }
            set { SetValue(OutgoingMessageAuthorFontSizeProperty, value); }
        }

        /// <summary>
        /// Default Bold.
        /// </summary>
        public FontAttributes OutgoingMessageAuthorFontAttributes
        {
            get { return (FontAttributes)GetValue(OutgoingMessageAuthorFontAttributesProperty); }
            set { SetValue(OutgoingMessageAuthorFontAttributesProperty, value); }
        }

        /// <summary>
        /// Typed Color, while the matching background below is a Brush.
        /// </summary>
        public Color DateTimeInputMessageIconColor
        {
            get { return (Color)GetValue(DateTimeInputMessageIconColorProperty); }
            set { SetValue(DateTimeInputMessageIconColorProperty, value); }
        }

        /// <summary>
        /// Default brush color shared with HyperlinkDescriptionBackground.
        /// </summary>
        public Brush DateTimeInputMessageIconBackground
        {
            get { return (Brush)GetValue(DateTimeInputMessageIconBackgroundProperty); }
            set { SetValue(DateTimeInputMessageIconBackgroundProperty, value); }
        }

        #endregion

        #region BindableProperties

        /// <summary>
        /// The default SolidColorBrush is built once, when the static field initializes, so every
        /// ChatStyle instance starts out referring to that same brush object until the property is
        /// set or linked to a resource. TwoWay, used by every property here, means a binding
        /// without an explicit mode also writes changes back to its source.
        /// </summary>
        public static readonly BindableProperty ChatBackgroundProperty =
            BindableProperty.Create(nameof(ChatBackground), typeof(Brush), typeof(ChatStyle), defaultValue: new SolidColorBrush(Color.FromArgb("#FFFBFE")), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// A Color default can be a single shared object because Color instances are not mutated
        /// here.
        /// </summary>
        public static readonly BindableProperty IncomingMessageTextColorProperty =
            BindableProperty.Create(nameof(IncomingMessageTextColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#1C1B1F"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IncomingMessageAuthorTextColorProperty =
            BindableProperty.Create(nameof(IncomingMessageAuthorTextColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#6750A4"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IncomingMessageTimestampTextColorProperty =
            BindableProperty.Create(nameof(IncomingMessageTimestampTextColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#49454F"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IncomingMessageBackgroundProperty =
            BindableProperty.Create(nameof(IncomingMessageBackground), typeof(Brush), typeof(ChatStyle), defaultValue: new SolidColorBrush(Color.FromArgb("#F7F2FB")), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// A null default is allowed because string is a reference type; the getter then returns
        /// null.
        /// </summary>
        public static readonly BindableProperty IncomingMessageFontFamilyProperty =
            BindableProperty.Create(nameof(IncomingMessageFontFamily), typeof(string), typeof(ChatStyle), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// FontAttributes.None has no flags set.
        /// </summary>
        public static readonly BindableProperty IncomingMessageFontAttributesProperty =
            BindableProperty.Create(nameof(IncomingMessageFontAttributes), typeof(FontAttributes), typeof(ChatStyle), defaultValue: FontAttributes.None, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The d suffix keeps the default a boxed double. BindableProperty.Create checks the
        /// default against the declared type, and a boxed int 14 is not an instance of double.
        /// </summary>
        public static readonly BindableProperty IncomingMessageFontSizeProperty =
            BindableProperty.Create(nameof(IncomingMessageFontSize), typeof(double), typeof(ChatStyle), defaultValue: 14d, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IncomingMessageAuthorFontFamilyProperty =
            BindableProperty.Create(nameof(IncomingMessageAuthorFontFamily), typeof(string), typeof(ChatStyle), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Bold default for the author line, against None for the message body.
        /// </summary>
        public static readonly BindableProperty IncomingMessageAuthorFontAttributesProperty =
            BindableProperty.Create(nameof(IncomingMessageAuthorFontAttributes), typeof(FontAttributes), typeof(ChatStyle), defaultValue: FontAttributes.Bold, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IncomingMessageAuthorFontSizeProperty =
            BindableProperty.Create(nameof(IncomingMessageAuthorFontSize), typeof(double), typeof(ChatStyle), defaultValue: 12d, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IncomingMessageTimestampFontFamilyProperty =
            BindableProperty.Create(nameof(IncomingMessageTimestampFontFamily), typeof(string), typeof(ChatStyle), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IncomingMessageTimestampFontAttributesProperty =
            BindableProperty.Create(nameof(IncomingMessageTimestampFontAttributes), typeof(FontAttributes), typeof(ChatStyle), defaultValue: FontAttributes.None, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// 11d, not 11, for the same double type check as the other sizes.
        /// </summary>
        public static readonly BindableProperty IncomingMessageTimestampFontSizeProperty =
            BindableProperty.Create(nameof(IncomingMessageTimestampFontSize), typeof(double), typeof(ChatStyle), defaultValue: 11d, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IncomingImageStrokeProperty =
            BindableProperty.Create(nameof(IncomingImageStroke), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#79747E"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty OutgoingMessageTextColorProperty =
            BindableProperty.Create(nameof(OutgoingMessageTextColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#1C1B1F"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty OutgoingMessageTimestampTextColorProperty =
            BindableProperty.Create(nameof(OutgoingMessageTimestampTextColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#49454F"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty OutgoingMessageBackgroundProperty =
            BindableProperty.Create(nameof(OutgoingMessageBackground), typeof(Brush), typeof(ChatStyle), defaultValue: new SolidColorBrush(Color.FromArgb("#F6EDFF")), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty OutgoingMessageFontFamilyProperty =
            BindableProperty.Create(nameof(OutgoingMessageFontFamily), typeof(string), typeof(ChatStyle), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty OutgoingMessageFontAttributesProperty =
            BindableProperty.Create(nameof(OutgoingMessageFontAttributes), typeof(FontAttributes), typeof(ChatStyle), defaultValue: FontAttributes.None, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty OutgoingMessageFontSizeProperty =
            BindableProperty.Create(nameof(OutgoingMessageFontSize), typeof(double), typeof(ChatStyle), defaultValue: 14d, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty OutgoingMessageAuthorTextColorProperty =
            BindableProperty.Create(nameof(OutgoingMessageAuthorTextColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#6750A4"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty OutgoingMessageAuthorFontFamilyProperty =
            BindableProperty.Create(nameof(OutgoingMessageAuthorFontFamily), typeof(string), typeof(ChatStyle), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty OutgoingMessageAuthorFontAttributesProperty =
            BindableProperty.Create(nameof(OutgoingMessageAuthorFontAttributes), typeof(FontAttributes), typeof(ChatStyle), defaultValue: FontAttributes.Bold, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty OutgoingMessageAuthorFontSizeProperty =
            BindableProperty.Create(nameof(OutgoingMessageAuthorFontSize), typeof(double), typeof(ChatStyle), defaultValue: 12d, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty OutgoingMessageTimestampFontFamilyProperty =
            BindableProperty.Create(nameof(OutgoingMessageTimestampFontFamily), typeof(string), typeof(ChatStyle), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty OutgoingMessageTimestampFontAttributesProperty =
            BindableProperty.Create(nameof(OutgoingMessageTimestampFontAttributes), typeof(FontAttributes), typeof(ChatStyle), defaultValue: FontAttributes.None, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty OutgoingMessageTimestampFontSizeProperty =
            BindableProperty.Create(nameof(OutgoingMessageTimestampFontSize), typeof(double), typeof(ChatStyle), defaultValue: 11d, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty OutgoingImageStrokeProperty =
            BindableProperty.Create(nameof(OutgoingImageStroke), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#79747E"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty EditorTextColorProperty =
            BindableProperty.Create(nameof(EditorTextColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#1C1B1F"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty EditorBackgroundProperty =
            BindableProperty.Create(nameof(EditorBackground), typeof(Brush), typeof(ChatStyle), defaultValue: new SolidColorBrush(Color.FromArgb("#FFFBFE")), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty EditorFontFamilyProperty =
            BindableProperty.Create(nameof(EditorFontFamily), typeof(string), typeof(ChatStyle), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty EditorFontAttributesProperty =
            BindableProperty.Create(nameof(EditorFontAttributes), typeof(FontAttributes), typeof(ChatStyle), defaultValue: FontAttributes.None, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty EditorFontSizeProperty =
            BindableProperty.Create(nameof(EditorFontSize), typeof(double), typeof(ChatStyle), defaultValue: 14d, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// propertyChanged runs only when the stored value actually changes, not when the same
        /// value is set again. The callback is static and receives the changed ChatStyle as
        /// bindable.
        /// </summary>
        public static readonly BindableProperty SendButtonColorProperty =
            BindableProperty.Create(nameof(SendButtonColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#FFFFFF"), defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnSendButtonColorChanged);

        /// <summary>
        /// Hooks OnSendButtonBackgroundChanged, which shares its footer call with
        /// DisabledSendButtonBackground.
        /// </summary>
        public static readonly BindableProperty SendButtonBackgroundProperty =
            BindableProperty.Create(nameof(SendButtonBackground), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#6750A4"), defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnSendButtonBackgroundChanged);

        /// <summary>
        /// An eight-digit ARGB string. A six-digit string would give a fully opaque color.
        /// </summary>
        public static readonly BindableProperty DisabledSendButtonBackgroundProperty =
            BindableProperty.Create(nameof(DisabledSendButtonBackground), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#1F1C1B1F"), defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnDisabledSendButtonBackgroundChanged);

        /// <summary>
        /// Declared without propertyChanged, so the footer is not notified when this value changes.
        /// </summary>
        public static readonly BindableProperty HoveredSendButtonBackgroundProperty =
            BindableProperty.Create(nameof(HoveredSendButtonBackground), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#735EAB"), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Also declared without propertyChanged.
        /// </summary>
        public static readonly BindableProperty PressedSendButtonBackgroundProperty =
            BindableProperty.Create(nameof(PressedSendButtonBackground), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#7965AF"), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Eight-digit ARGB default; hooks OnDisabledSendButtonColorChanged.
        /// </summary>
        public static readonly BindableProperty DisabledSendButtonColorProperty =
            BindableProperty.Create(nameof(DisabledSendButtonColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#611C1B1F"), defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnDisabledSendButtonColorChanged);

        public static readonly BindableProperty TypingIndicatorTextColorProperty =
            BindableProperty.Create(nameof(TypingIndicatorTextColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#49454F"), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Colors.Transparent wrapped in a brush, because this property is Brush-typed.
        /// </summary>
        public static readonly BindableProperty TypingIndicatorBackgroundProperty =
            BindableProperty.Create(nameof(TypingIndicatorBackground), typeof(Brush), typeof(ChatStyle), defaultValue: new SolidColorBrush(Colors.Transparent), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty TypingIndicatorFontFamilyProperty =
            BindableProperty.Create(nameof(TypingIndicatorFontFamily), typeof(string), typeof(ChatStyle), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty TypingIndicatorFontAttributesProperty =
            BindableProperty.Create(nameof(TypingIndicatorFontAttributes), typeof(FontAttributes), typeof(ChatStyle), defaultValue: FontAttributes.None, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty TypingIndicatorFontSizeProperty =
            BindableProperty.Create(nameof(TypingIndicatorFontSize), typeof(double), typeof(ChatStyle), defaultValue: 12d, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty TimeBreakViewTextColorProperty =
            BindableProperty.Create(nameof(TimeBreakViewTextColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#49454F"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty TimeBreakViewBackgroundProperty =
            BindableProperty.Create(nameof(TimeBreakViewBackground), typeof(Brush), typeof(ChatStyle), defaultValue: new SolidColorBrush(Color.FromArgb("#FFFBFE")), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty TimeBreakViewFontFamilyProperty =
            BindableProperty.Create(nameof(TimeBreakViewFontFamily), typeof(string), typeof(ChatStyle), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty TimeBreakViewFontAttributesProperty =
            BindableProperty.Create(nameof(TimeBreakViewFontAttributes), typeof(FontAttributes), typeof(ChatStyle), defaultValue: FontAttributes.Bold, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty TimeBreakViewFontSizeProperty =
            BindableProperty.Create(nameof(TimeBreakViewFontSize), typeof(double), typeof(ChatStyle), defaultValue: 11d, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty SuggestionListItemTextColorProperty =
            BindableProperty.Create(nameof(SuggestionListItemTextColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#1D192B"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty SuggestionListItemBackgroundProperty =
            BindableProperty.Create(nameof(SuggestionListItemBackground), typeof(Brush), typeof(ChatStyle), defaultValue: new SolidColorBrush(Colors.Transparent), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty SuggestionListBackgroundProperty =
            BindableProperty.Create(nameof(SuggestionListBackground), typeof(Brush), typeof(ChatStyle), defaultValue: new SolidColorBrush(Colors.Transparent), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty SuggestionListItemFontFamilyProperty =
            BindableProperty.Create(nameof(SuggestionListItemFontFamily), typeof(string), typeof(ChatStyle), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty SuggestionListItemFontAttributesProperty =
            BindableProperty.Create(nameof(SuggestionListItemFontAttributes), typeof(FontAttributes), typeof(ChatStyle), defaultValue: FontAttributes.Bold, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty SuggestionListItemFontSizeProperty =
            BindableProperty.Create(nameof(SuggestionListItemFontSize), typeof(double), typeof(ChatStyle), defaultValue: 14d, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty SuggestionListItemStrokeProperty =
            BindableProperty.Create(nameof(SuggestionListItemStroke), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#79747E"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty DatePickerIconColorProperty =
            BindableProperty.Create(nameof(DatePickerIconColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#6750A4"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty TimePickerIconColorProperty =
            BindableProperty.Create(nameof(TimePickerIconColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#6750A4"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty DatePickerTextColorProperty =
            BindableProperty.Create(nameof(DatePickerTextColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#6750A4"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty TimePickerTextColorProperty =
            BindableProperty.Create(nameof(TimePickerTextColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#6750A4"), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Declared with a transparent brush default, like the time picker background.
        /// </summary>
        public static readonly BindableProperty DatePickerBackgroundProperty =
           BindableProperty.Create(nameof(DatePickerBackground), typeof(Brush), typeof(ChatStyle), defaultValue: new SolidColorBrush(Colors.Transparent), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty TimePickerBackgroundProperty =
            BindableProperty.Create(nameof(TimePickerBackground), typeof(Brush), typeof(ChatStyle), defaultValue: new SolidColorBrush(Colors.Transparent), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty DatePickerStrokeProperty =
           BindableProperty.Create(nameof(DatePickerStroke), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#6750A4"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty TimePickerStrokeProperty =
            BindableProperty.Create(nameof(TimePickerStroke), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#6750A4"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty EditorPlaceholderTextColorProperty =
            BindableProperty.Create(nameof(EditorPlaceholderTextColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#49454F"), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Hooks OnEditorStrokeChanged.
        /// </summary>
        public static readonly BindableProperty EditorStrokeProperty =
            BindableProperty.Create(nameof(EditorStroke), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#49454F"), defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnEditorStrokeChanged);

        /// <summary>
        /// Hooks OnFocusedEditorStrokeChanged; both stroke properties end in the same footer
        /// method.
        /// </summary>
        public static readonly BindableProperty FocusedEditorStrokeProperty =
            BindableProperty.Create(nameof(FocusedEditorStroke), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#6750A4"), defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnFocusedEditorStrokeChanged);

        public static readonly BindableProperty MessageInputViewBackgroundProperty =
            BindableProperty.Create(nameof(MessageInputViewBackground), typeof(Brush), typeof(ChatStyle), defaultValue: new SolidColorBrush(Colors.Transparent), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty TimeBreakViewStrokeProperty =
            BindableProperty.Create(nameof(TimeBreakViewStroke), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#CAC4D0"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IncomingHyperlinkColorProperty =
            BindableProperty.Create(nameof(IncomingHyperlinkColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#6750A4"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty OutgoingHyperlinkColorProperty =
            BindableProperty.Create(nameof(OutgoingHyperlinkColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#6750A4"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty HyperlinkDescriptionTextColorProperty =
            BindableProperty.Create(nameof(HyperlinkDescriptionTextColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#49454F"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty HyperlinkDescriptionBackgroundProperty =
            BindableProperty.Create(nameof(HyperlinkDescriptionBackground), typeof(Brush), typeof(ChatStyle), defaultValue: new SolidColorBrush(Color.FromArgb("#EEE8F4")), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty HyperlinkMetaTitleTextColorProperty =
            BindableProperty.Create(nameof(HyperlinkMetaTitleTextColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#49454F"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CalendarBackgroundProperty =
            BindableProperty.Create(nameof(CalendarBackground), typeof(Brush), typeof(ChatStyle), defaultValue: new SolidColorBrush(Color.FromArgb("#F7F2FB")), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CalendarStrokeProperty =
            BindableProperty.Create(nameof(CalendarStroke), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#CAC4D0"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CardButtonBackgroundProperty =
            BindableProperty.Create(nameof(CardButtonBackground), typeof(Brush), typeof(ChatStyle), defaultValue: new SolidColorBrush(Color.FromArgb("#6750A4")), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CardBackgroundProperty =
            BindableProperty.Create(nameof(CardBackground), typeof(Brush), typeof(ChatStyle), defaultValue: new SolidColorBrush(Color.FromArgb("#F7F2FB")), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CardTitleTextColorProperty =
            BindableProperty.Create(nameof(CardTitleTextColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#49454F"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CardSubtitleTextColorProperty =
            BindableProperty.Create(nameof(CardSubtitleTextColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#49454F"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CardDescriptionTextColorProperty =
            BindableProperty.Create(nameof(CardDescriptionTextColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#1C1B1F"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CardButtonTextColorProperty =
            BindableProperty.Create(nameof(CardButtonTextColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#FFFFFF"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CardStrokeProperty =
            BindableProperty.Create(nameof(CardStroke), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#CAC4D0"), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The plain Colors.Transparent value suits this Color-typed property; the Brush-typed ones
        /// need a SolidColorBrush.
        /// </summary>
        public static readonly BindableProperty CardButtonStrokeProperty =
            BindableProperty.Create(nameof(CardButtonStroke), typeof(Color), typeof(ChatStyle), defaultValue: Colors.Transparent, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CardTitleFontFamilyProperty =
            BindableProperty.Create(nameof(CardTitleFontFamily), typeof(string), typeof(ChatStyle), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CardSubtitleFontFamilyProperty =
            BindableProperty.Create(nameof(CardSubtitleFontFamily), typeof(string), typeof(ChatStyle), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CardDescriptionFontFamilyProperty =
            BindableProperty.Create(nameof(CardDescriptionFontFamily), typeof(string), typeof(ChatStyle), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CardButtonFontFamilyProperty =
            BindableProperty.Create(nameof(CardButtonFontFamily), typeof(string), typeof(ChatStyle), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CardTitleFontAttributesProperty =
            BindableProperty.Create(nameof(CardTitleFontAttributes), typeof(FontAttributes), typeof(ChatStyle), defaultValue: FontAttributes.Bold, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CardSubtitleFontAttributesProperty =
            BindableProperty.Create(nameof(CardSubtitleFontAttributes), typeof(FontAttributes), typeof(ChatStyle), defaultValue: FontAttributes.Bold, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CardDescriptionFontAttributesProperty =
            BindableProperty.Create(nameof(CardDescriptionFontAttributes), typeof(FontAttributes), typeof(ChatStyle), defaultValue: FontAttributes.None, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CardButtonFontAttributesProperty =
            BindableProperty.Create(nameof(CardButtonFontAttributes), typeof(FontAttributes), typeof(ChatStyle), defaultValue: FontAttributes.Bold, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CardTitleFontSizeProperty =
            BindableProperty.Create(nameof(CardTitleFontSize), typeof(double), typeof(ChatStyle), defaultValue: 14d, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CardSubtitleFontSizeProperty =
            BindableProperty.Create(nameof(CardSubtitleFontSize), typeof(double), typeof(ChatStyle), defaultValue: 14d, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CardDescriptionFontSizeProperty =
            BindableProperty.Create(nameof(CardDescriptionFontSize), typeof(double), typeof(ChatStyle), defaultValue: 14d, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CardButtonFontSizeProperty =
            BindableProperty.Create(nameof(CardButtonFontSize), typeof(double), typeof(ChatStyle), defaultValue: 14d, defaultBindingMode: BindingMode.TwoWay);

		/// <summary>
		/// Hooks OnAttachmentButtonColorChanged; HoveredAttachmentButtonColorProperty below has no
		/// callback.
		/// </summary>
		public static readonly BindableProperty AttachmentButtonColorProperty =
			BindableProperty.Create(nameof(AttachmentButtonColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#49454F"), defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnAttachmentButtonColorChanged);
        
		/// <summary>
		/// Color-typed transparent default, without a brush wrapper.
		/// </summary>
		public static readonly BindableProperty AttachmentBackgroundProperty =
			BindableProperty.Create(nameof(AttachmentBackground), typeof(Color), typeof(ChatStyle), defaultValue: Colors.Transparent, defaultBindingMode: BindingMode.TwoWay);

		/// <summary>
		/// Eight-digit ARGB default.
		/// </summary>
		public static readonly BindableProperty HoveredAttachmentBackgroundProperty =
			BindableProperty.Create(nameof(HoveredAttachmentBackground), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#1449454F"), defaultBindingMode: BindingMode.TwoWay);

		/// <summary>
		/// Eight-digit ARGB default, with a different alpha pair from the hovered one.
		/// </summary>
		public static readonly BindableProperty PressedAttachmentBackgroundProperty =
			BindableProperty.Create(nameof(PressedAttachmentBackground), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#1F49454F"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty HoveredAttachmentButtonColorProperty =
            BindableProperty.Create(nameof(HoveredAttachmentButtonColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#1C1B1F"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty LoadMoreTextColorProperty =
            BindableProperty.Create(nameof(LoadMoreTextColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#6750A4"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty LoadMoreBackgroundProperty =
            BindableProperty.Create(nameof(LoadMoreBackground), typeof(Brush), typeof(ChatStyle), defaultValue: new SolidColorBrush(Color.FromArgb("#FFFBFE")), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty LoadMoreStrokeProperty =
            BindableProperty.Create(nameof(LoadMoreStroke), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#6750A4"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty LoadMoreIndicatorColorProperty =
            BindableProperty.Create(nameof(LoadMoreIndicatorColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#6750A4"), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty DateTimeInputMessageIconColorProperty =
            BindableProperty.Create(nameof(DateTimeInputMessageIconColor), typeof(Color), typeof(ChatStyle), defaultValue: Color.FromArgb("#49454F"), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Last of the declared properties. Any new property also needs a SetDynamicResource line
        /// in SetStyle, or themes cannot override it.
        /// </summary>
        public static readonly BindableProperty DateTimeInputMessageIconBackgroundProperty =
            BindableProperty.Create(nameof(DateTimeInputMessageIconBackground), typeof(Brush), typeof(ChatStyle), defaultValue: new SolidColorBrush(Color.FromArgb("#EEE8F4")), defaultBindingMode: BindingMode.TwoWay);
        #endregion

        #region Private Methods

        /// <summary>
        /// Method to update the style 
        /// </summary>
        private void SetStyle()
        {
            // Each call links a property to a resource key looked up through this element's
            // resource scope. When a dictionary supplying that key is added or replaced, the
            // property takes the new value; until then it keeps its BindableProperty default.
            // Every key is "SfChat" plus the property name, except the disabled send button color.
            SetDynamicResource(ChatBackgroundProperty, "SfChatBackground");
            // Incoming message block: background, text, author and timestamp, each with color,
            // family, size and attributes.
            SetDynamicResource(IncomingMessageBackgroundProperty, "SfChatIncomingMessageBackground");
            SetDynamicResource(IncomingMessageTextColorProperty, "SfChatIncomingMessageTextColor");
            SetDynamicResource(IncomingMessageFontFamilyProperty, "SfChatIncomingMessageFontFamily");
            SetDynamicResource(IncomingMessageFontSizeProperty, "SfChatIncomingMessageFontSize");
            SetDynamicResource(IncomingMessageFontAttributesProperty, "SfChatIncomingMessageFontAttributes");
            SetDynamicResource(IncomingMessageAuthorTextColorProperty, "SfChatIncomingMessageAuthorTextColor");
            SetDynamicResource(IncomingMessageAuthorFontFamilyProperty, "SfChatIncomingMessageAuthorFontFamily");
            SetDynamicResource(IncomingMessageAuthorFontSizeProperty, "SfChatIncomingMessageAuthorFontSize");
            SetDynamicResource(IncomingMessageAuthorFontAttributesProperty, "SfChatIncomingMessageAuthorFontAttributes");
            SetDynamicResource(IncomingMessageTimestampTextColorProperty, "SfChatIncomingMessageTimestampTextColor");
            SetDynamicResource(IncomingMessageTimestampFontFamilyProperty, "SfChatIncomingMessageTimestampFontFamily");
            SetDynamicResource(IncomingMessageTimestampFontSizeProperty, "SfChatIncomingMessageTimestampFontSize");
            SetDynamicResource(IncomingMessageTimestampFontAttributesProperty, "SfChatIncomingMessageTimestampFontAttributes");
            // The outgoing block mirrors the incoming one key for key.
            SetDynamicResource(OutgoingMessageBackgroundProperty, "SfChatOutgoingMessageBackground");
            SetDynamicResource(OutgoingMessageTextColorProperty, "SfChatOutgoingMessageTextColor");
            SetDynamicResource(OutgoingMessageFontFamilyProperty, "SfChatOutgoingMessageFontFamily");
            SetDynamicResource(OutgoingMessageFontSizeProperty, "SfChatOutgoingMessageFontSize");
            SetDynamicResource(OutgoingMessageFontAttributesProperty, "SfChatOutgoingMessageFontAttributes");
            SetDynamicResource(OutgoingMessageAuthorTextColorProperty, "SfChatOutgoingMessageAuthorTextColor");
            SetDynamicResource(OutgoingMessageAuthorFontFamilyProperty, "SfChatOutgoingMessageAuthorFontFamily");
            SetDynamicResource(OutgoingMessageAuthorFontSizeProperty, "SfChatOutgoingMessageAuthorFontSize");
            SetDynamicResource(OutgoingMessageAuthorFontAttributesProperty, "SfChatOutgoingMessageAuthorFontAttributes");
            SetDynamicResource(OutgoingMessageTimestampTextColorProperty, "SfChatOutgoingMessageTimestampTextColor");
            SetDynamicResource(OutgoingMessageTimestampFontFamilyProperty, "SfChatOutgoingMessageTimestampFontFamily");
            SetDynamicResource(OutgoingMessageTimestampFontSizeProperty, "SfChatOutgoingMessageTimestampFontSize");
            SetDynamicResource(OutgoingMessageTimestampFontAttributesProperty, "SfChatOutgoingMessageTimestampFontAttributes");
            // Date and time picker keys, four each: icon, text, stroke and background.
            SetDynamicResource(DatePickerIconColorProperty, "SfChatDatePickerIconColor");
            SetDynamicResource(DatePickerTextColorProperty, "SfChatDatePickerTextColor");
            SetDynamicResource(DatePickerStrokeProperty, "SfChatDatePickerStroke");
            SetDynamicResource(DatePickerBackgroundProperty, "SfChatDatePickerBackground");
            SetDynamicResource(TimePickerIconColorProperty, "SfChatTimePickerIconColor");
            SetDynamicResource(TimePickerTextColorProperty, "SfChatTimePickerTextColor");
            SetDynamicResource(TimePickerStrokeProperty, "SfChatTimePickerStroke");
            SetDynamicResource(TimePickerBackgroundProperty, "SfChatTimePickerBackground");
            // Hyperlink keys for both directions, plus the shared description and meta title keys.
            SetDynamicResource(IncomingHyperlinkColorProperty, "SfChatIncomingHyperlinkColor");
            SetDynamicResource(HyperlinkMetaTitleTextColorProperty, "SfChatHyperlinkMetaTitleTextColor");
            SetDynamicResource(HyperlinkDescriptionTextColorProperty, "SfChatHyperlinkDescriptionTextColor");
            SetDynamicResource(HyperlinkDescriptionBackgroundProperty, "SfChatHyperlinkDescriptionBackground");
            SetDynamicResource(OutgoingHyperlinkColorProperty, "SfChatOutgoingHyperlinkColor");
            // Image stroke keys for both message directions.
            SetDynamicResource(IncomingImageStrokeProperty, "SfChatIncomingImageStroke");
            SetDynamicResource(OutgoingImageStrokeProperty, "SfChatOutgoingImageStroke");
            // Calendar background and stroke.
            SetDynamicResource(CalendarBackgroundProperty, "SfChatCalendarBackground");
            SetDynamicResource(CalendarStrokeProperty, "SfChatCalendarStroke");
            // Card keys: container background and stroke, then the title, subtitle, description
            // and button text groups.
            SetDynamicResource(CardBackgroundProperty, "SfChatCardBackground");
            SetDynamicResource(CardStrokeProperty, "SfChatCardStroke");
            SetDynamicResource(CardTitleTextColorProperty, "SfChatCardTitleTextColor");
            SetDynamicResource(CardTitleFontFamilyProperty, "SfChatCardTitleFontFamily");
            SetDynamicResource(CardTitleFontSizeProperty, "SfChatCardTitleFontSize");
            SetDynamicResource(CardTitleFontAttributesProperty, "SfChatCardTitleFontAttributes");
            SetDynamicResource(CardSubtitleTextColorProperty, "SfChatCardSubtitleTextColor");
            SetDynamicResource(CardSubtitleFontFamilyProperty, "SfChatCardSubtitleFontFamily");
            SetDynamicResource(CardSubtitleFontSizeProperty, "SfChatCardSubtitleFontSize");
            SetDynamicResource(CardSubtitleFontAttributesProperty, "SfChatCardSubtitleFontAttributes");
            SetDynamicResource(CardDescriptionTextColorProperty, "SfChatCardDescriptionTextColor");
            SetDynamicResource(CardDescriptionFontFamilyProperty, "SfChatCardDescriptionFontFamily");
            SetDynamicResource(CardDescriptionFontSizeProperty, "SfChatCardDescriptionFontSize");
            SetDynamicResource(CardDescriptionFontAttributesProperty, "SfChatCardDescriptionFontAttributes");
            // The card button background is a Brush while its stroke is a Color, so theme values
            // must match those types.
            SetDynamicResource(CardButtonBackgroundProperty, "SfChatCardButtonBackground");
            SetDynamicResource(CardButtonStrokeProperty, "SfChatCardButtonStroke");
            SetDynamicResource(CardButtonTextColorProperty, "SfChatCardButtonTextColor");
            SetDynamicResource(CardButtonFontFamilyProperty, "SfChatCardButtonFontFamily");
            SetDynamicResource(CardButtonFontSizeProperty, "SfChatCardButtonFontSize");
            SetDynamicResource(CardButtonFontAttributesProperty, "SfChatCardButtonFontAttributes");
            // Input area keys: the container background, then the editor placeholder, text,
            // background, strokes and font.
            SetDynamicResource(MessageInputViewBackgroundProperty, "SfChatMessageInputViewBackground");
            SetDynamicResource(EditorPlaceholderTextColorProperty, "SfChatEditorPlaceholderTextColor");
            SetDynamicResource(EditorTextColorProperty, "SfChatEditorTextColor");
            SetDynamicResource(EditorBackgroundProperty, "SfChatEditorBackground");
            // Linking both strokes can change two values in a row, and each change runs a callback
            // that calls SetEditorStroke, so the footer may reapply the border twice during one
            // SetStyle.
            SetDynamicResource(FocusedEditorStrokeProperty, "SfChatFocusedEditorStroke");
            SetDynamicResource(EditorStrokeProperty, "SfChatEditorStroke");
            SetDynamicResource(EditorFontFamilyProperty, "SfChatEditorFontFamily");
            SetDynamicResource(EditorFontSizeProperty, "SfChatEditorFontSize");
            SetDynamicResource(EditorFontAttributesProperty, "SfChatEditorFontAttributes");
            // Each of these four send-button links can fire its change callback and update the
            // footer in turn. The hovered and pressed ones that follow fire nothing.
            SetDynamicResource(SendButtonColorProperty, "SfChatSendButtonColor");
            // This key reverses the property's word order ("SendButtonDisabled" rather than
            // "DisabledSendButton"), so a theme dictionary must use this spelling.
            SetDynamicResource(DisabledSendButtonColorProperty, "SfChatSendButtonDisabledColor");
            SetDynamicResource(SendButtonBackgroundProperty, "SfChatSendButtonBackground");
            SetDynamicResource(DisabledSendButtonBackgroundProperty, "SfChatDisabledSendButtonBackground");
            SetDynamicResource(HoveredSendButtonBackgroundProperty, "SfChatHoveredSendButtonBackground");
            SetDynamicResource(PressedSendButtonBackgroundProperty, "SfChatPressedSendButtonBackground");
            // Only this attachment key has a change callback; the hovered color and the three
            // backgrounds do not.
            SetDynamicResource(AttachmentButtonColorProperty, "SfChatAttachmentButtonColor");
            SetDynamicResource(HoveredAttachmentButtonColorProperty, "SfChatHoveredAttachmentButtonColor");
            SetDynamicResource(AttachmentBackgroundProperty, "SfChatAttachmentBackground");
            SetDynamicResource(HoveredAttachmentBackgroundProperty, "SfChatHoveredAttachmentBackground");
            SetDynamicResource(PressedAttachmentBackgroundProperty, "SfChatPressedAttachmentBackground");
            // Time-break keys: color, background, stroke, then font.
            SetDynamicResource(TimeBreakViewTextColorProperty, "SfChatTimeBreakViewTextColor");
            SetDynamicResource(TimeBreakViewBackgroundProperty, "SfChatTimeBreakViewBackground");
            SetDynamicResource(TimeBreakViewStrokeProperty, "SfChatTimeBreakViewStroke");
            SetDynamicResource(TimeBreakViewFontFamilyProperty, "SfChatTimeBreakViewFontFamily");
            SetDynamicResource(TimeBreakViewFontSizeProperty, "SfChatTimeBreakViewFontSize");
            SetDynamicResource(TimeBreakViewFontAttributesProperty, "SfChatTimeBreakViewFontAttributes");
            // Typing indicator keys.
            SetDynamicResource(TypingIndicatorTextColorProperty, "SfChatTypingIndicatorTextColor");
            SetDynamicResource(TypingIndicatorBackgroundProperty, "SfChatTypingIndicatorBackground");
            SetDynamicResource(TypingIndicatorFontFamilyProperty, "SfChatTypingIndicatorFontFamily");
            SetDynamicResource(TypingIndicatorFontSizeProperty, "SfChatTypingIndicatorFontSize");
            SetDynamicResource(TypingIndicatorFontAttributesProperty, "SfChatTypingIndicatorFontAttributes");
            // Suggestion item keys, then the list background.
            SetDynamicResource(SuggestionListItemTextColorProperty, "SfChatSuggestionListItemTextColor");
            SetDynamicResource(SuggestionListItemBackgroundProperty, "SfChatSuggestionListItemBackground");
            SetDynamicResource(SuggestionListItemStrokeProperty, "SfChatSuggestionListItemStroke");
            SetDynamicResource(SuggestionListItemFontFamilyProperty, "SfChatSuggestionListItemFontFamily");
            SetDynamicResource(SuggestionListItemFontSizeProperty, "SfChatSuggestionListItemFontSize");
            SetDynamicResource(SuggestionListItemFontAttributesProperty, "SfChatSuggestionListItemFontAttributes");
            SetDynamicResource(SuggestionListBackgroundProperty, "SfChatSuggestionListBackground");
            // Load-more keys.
            SetDynamicResource(LoadMoreIndicatorColorProperty, "SfChatLoadMoreIndicatorColor");
            SetDynamicResource(LoadMoreTextColorProperty, "SfChatLoadMoreTextColor");
            SetDynamicResource(LoadMoreBackgroundProperty, "SfChatLoadMoreBackground");
            SetDynamicResource(LoadMoreStrokeProperty, "SfChatLoadMoreStroke");
            // Date-time input message icon color and background.
            SetDynamicResource(DateTimeInputMessageIconColorProperty, "SfChatDateTimeInputMessageIconColor");
            SetDynamicResource(DateTimeInputMessageIconBackgroundProperty, "SfChatDateTimeInputMessageIconBackground");
        }

        #endregion

        #region Interface methods

        /// <summary>
        /// Method to update the style when the style is changed
        /// </summary>
        /// <param name="oldTheme">Indicates old style name</param>
        /// <param name="newTheme">Indicates new style name</param>
        void IThemeElement.OnCommonThemeChanged(string oldTheme, string newTheme)
        {
            // Both theme names are ignored. Any common theme change re-links every property, and
            // SetStyle links the same keys each time it runs.
            SetStyle();
        }

        /// <summary>
        /// Method to update the style when the style is changed
        /// </summary>
        /// <param name="oldTheme">Indicates old style name</param>
        /// <param name="newTheme">Indicates new style name</param>
        void IThemeElement.OnControlThemeChanged(string oldTheme, string newTheme)
        {
            // Handled exactly like a common theme change: the old and new names are ignored and
            // every key is linked again.
            SetStyle();
        }

        #endregion

        #region Private event methods

        /// <summary>
        /// Generates after changing property value
        /// </summary>
        /// <param name="bindable">Indicates the object</param>
        /// <param name="oldValue">Indicates old value</param>
        /// <param name="newValue">Indicates new value</param>
        private static void OnSendButtonBackgroundChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The pattern test both casts and guards, so a bindable of any other type does
            // nothing.
            if (bindable is ChatStyle chatStyle)
            {
                // The null-conditional chain skips the update while the chat or its footer is
                // absent. Both arguments are false; what they select is up to the footer.
                chatStyle.chat?.FooterView?.SetSendButtonBackground(false, false);
            }
        }

        /// <summary>
        /// Generates after changing property value
        /// </summary>
        /// <param name="bindable">Indicates the object</param>
        /// <param name="oldValue">Indicates old value</param>
        /// <param name="newValue">Indicates new value</param>
        private static void OnDisabledSendButtonBackgroundChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Same guard as the other callbacks.
            if (bindable is ChatStyle chatStyle)
            {
                // The same call, with the same arguments, as OnSendButtonBackgroundChanged, so a
                // change to either background refreshes the send button the same way.
                chatStyle.chat?.FooterView?.SetSendButtonBackground(false, false);
            }
        }
        /// <summary>
        /// Generates after changing property value
        /// </summary>
        /// <param name="bindable">Indicates the object</param>
        /// <param name="oldValue">Indicates old value</param>
        /// <param name="newValue">Indicates new value</param>
        private static void OnSendButtonColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Guards the cast to ChatStyle.
            if (bindable is ChatStyle chatStyle)
            {
                // Reapplies the send button color through the footer.
                // OnDisabledSendButtonColorChanged makes the identical call.
                chatStyle.chat?.FooterView?.SetSendButtonColor();
            }
        }

        /// <summary>
        /// Generates after changing property value
        /// </summary>
        /// <param name="bindable">Indicates the object</param>
        /// <param name="oldValue">Indicates old value</param>
        /// <param name="newValue">Indicates new value</param>
        private static void OnDisabledSendButtonColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Guards the cast to ChatStyle.
            if (bindable is ChatStyle chatStyle)
            {
                // The same footer call as for SendButtonColor, so a change to either color
                // refreshes the button through one method.
                chatStyle.chat?.FooterView?.SetSendButtonColor();
            }
        }

        /// <summary>
        /// Generates after changing property value
        /// </summary>
        /// <param name="bindable">Indicates the object</param>
        /// <param name="oldValue">Indicates old value</param>
        /// <param name="newValue">Indicates new value</param>
        private static void OnAttachmentButtonColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Guards the cast to ChatStyle.
            if (bindable is ChatStyle chatStyle)
            {
                // Passes false to the footer's attachment icon update; what that argument selects
                // is up to the footer.
                chatStyle.chat?.FooterView?.SetAttachmentIconColor(false);
            }
        }

        /// <summary>
        /// Generates after changing property value
        /// </summary>
        /// <param name="bindable">Indicates the object</param>
        /// <param name="oldValue">Indicates old value</param>
        /// <param name="newValue">Indicates new value</param>
        private static void OnEditorStrokeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Guards the cast to ChatStyle.
            if (bindable is ChatStyle chatStyle)
            {
                // Refreshes the editor border. FocusedEditorStroke reaches the same method.
                chatStyle.chat?.FooterView?.SetEditorStroke();
            }
        }

        /// <summary>
        /// Generates after changing property value
        /// </summary>
        /// <param name="bindable">Indicates the object</param>
        /// <param name="oldValue">Indicates old value</param>
        /// <param name="newValue">Indicates new value</param>
        private static void OnFocusedEditorStrokeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Guards the cast to ChatStyle.
            if (bindable is ChatStyle chatStyle)
            {
                // The same SetEditorStroke call as OnEditorStrokeChanged, so focused and unfocused
                // stroke changes refresh the editor border through one footer method.
                chatStyle.chat.FooterView?.SetEditorStroke();
            }
        }
        #endregion
    }
}
