// Stand-in for MAUI's controls (Label/Span, Button, ImageButton, Entry, Editor, SearchBar, CheckBox, Image and image sources): holders of their values, no rendering.
using System.Reflection;
using System.Windows.Input;

namespace Microsoft.Maui
{
    public enum LineBreakMode { NoWrap, WordWrap, CharacterWrap, HeadTruncation, TailTruncation, MiddleTruncation }
    [Flags] public enum TextDecorations { None = 0, Underline = 1, Strikethrough = 2 }
    public enum TextTransform { None, Default, Lowercase, Uppercase }
    public enum Aspect { AspectFit, AspectFill, Fill, Center }
    public enum ReturnType { Default, Done, Go, Next, Search, Send }
    [Flags] public enum KeyboardFlags { None = 0, CapitalizeSentence = 1, Spellcheck = 2, Suggestions = 4, CapitalizeWord = 8, CapitalizeCharacter = 16, CapitalizeNone = 32, All = -1 }

    public class Keyboard
    {
        readonly string name;
        Keyboard(string name) { this.name = name; }
        public static Keyboard Default { get; } = new Keyboard("Default");
        public static Keyboard Chat { get; } = new Keyboard("Chat");
        public static Keyboard Email { get; } = new Keyboard("Email");
        public static Keyboard Text { get; } = new Keyboard("Text");
        public static Keyboard Url { get; } = new Keyboard("Url");
        /// <summary>
        /// Create keeps the flags only inside the name that ToString returns, as "Custom " followed
        /// by the flags. MAUI returns a CustomKeyboard whose Flags property exposes them.
        /// </summary>
        public static Keyboard Create(KeyboardFlags flags) => new Keyboard("Custom " + flags);
        public override string ToString() => name;
    }
}

namespace Microsoft.Maui.Controls
{
    [Flags] public enum FontAttributes { None = 0, Bold = 1, Italic = 2 }

    internal static class TextShown
    {
        public static string Transform(string text, TextTransform t)
            => text == null ? null : t == TextTransform.Uppercase ? text.ToUpperInvariant() : t == TextTransform.Lowercase ? text.ToLowerInvariant() : text;
    }

    [ContentProperty(nameof(Text))]
    public partial class Label : View
    {
        public static readonly BindableProperty TextProperty = BP.Make<Label, string>(nameof(Text));
        public static readonly BindableProperty FormattedTextProperty = BP.Make<Label, FormattedString>(nameof(FormattedText), changed: ContentSlot.Changed);
        public static readonly BindableProperty TextColorProperty = BP.Make<Label, Color>(nameof(TextColor));
        public static readonly BindableProperty FontSizeProperty = BP.Make<Label, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty FontFamilyProperty = BP.Make<Label, string>(nameof(FontFamily));
        public static readonly BindableProperty FontAttributesProperty = BP.Make<Label, FontAttributes>(nameof(FontAttributes));
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BP.Make<Label, TextAlignment>(nameof(HorizontalTextAlignment));
        public static readonly BindableProperty VerticalTextAlignmentProperty = BP.Make<Label, TextAlignment>(nameof(VerticalTextAlignment));
        public static readonly BindableProperty LineBreakModeProperty = BP.Make<Label, LineBreakMode>(nameof(LineBreakMode), LineBreakMode.WordWrap);
        public static readonly BindableProperty MaxLinesProperty = BP.Make<Label, int>(nameof(MaxLines), -1);
        public static readonly BindableProperty LineHeightProperty = BP.Make<Label, double>(nameof(LineHeight), -1d);
        public static readonly BindableProperty CharacterSpacingProperty = BP.Make<Label, double>(nameof(CharacterSpacing));
        public static readonly BindableProperty TextDecorationsProperty = BP.Make<Label, TextDecorations>(nameof(TextDecorations));
        public static readonly BindableProperty TextTransformProperty = BP.Make<Label, TextTransform>(nameof(TextTransform), TextTransform.Default);
        public static readonly BindableProperty PaddingProperty = BP.Make<Label, Thickness>(nameof(Padding));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public FormattedString FormattedText { get => (FormattedString)GetValue(FormattedTextProperty); set => SetValue(FormattedTextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
        public LineBreakMode LineBreakMode { get => (LineBreakMode)GetValue(LineBreakModeProperty); set => SetValue(LineBreakModeProperty, value); }
        public int MaxLines { get => (int)GetValue(MaxLinesProperty); set => SetValue(MaxLinesProperty, value); }
        public double LineHeight { get => (double)GetValue(LineHeightProperty); set => SetValue(LineHeightProperty, value); }
        public double CharacterSpacing { get => (double)GetValue(CharacterSpacingProperty); set => SetValue(CharacterSpacingProperty, value); }
        public TextDecorations TextDecorations { get => (TextDecorations)GetValue(TextDecorationsProperty); set => SetValue(TextDecorationsProperty, value); }
        public TextTransform TextTransform { get => (TextTransform)GetValue(TextTransformProperty); set => SetValue(TextTransformProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

        /// <summary>The text as shown: the spans' texts, else Text, transformed.</summary>
        public string ShownText => FormattedText != null ? string.Concat(FormattedText.Spans.Select(s => s.ShownText)) : TextShown.Transform(Text, TextTransform);
    }

    [ContentProperty(nameof(Spans))]
    public partial class FormattedString : Element
    {
        public FormattedString() { Spans = new ElementCollection<Span>(this); }
        public IList<Span> Spans { get; }
        public static implicit operator FormattedString(string text) => new FormattedString { Spans = { new Span { Text = text } } };
        public static explicit operator string(FormattedString formatted) => formatted?.ToString();
        public override string ToString() => string.Concat(Spans.Select(s => s.Text));
    }

    [ContentProperty(nameof(Text))]
    public partial class Span : Element
    {
        public static readonly BindableProperty TextProperty = BP.Make<Span, string>(nameof(Text), "");
        public static readonly BindableProperty TextColorProperty = BP.Make<Span, Color>(nameof(TextColor));
        public static readonly BindableProperty BackgroundColorProperty = BP.Make<Span, Color>(nameof(BackgroundColor));
        public static readonly BindableProperty FontSizeProperty = BP.Make<Span, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty FontFamilyProperty = BP.Make<Span, string>(nameof(FontFamily));
        public static readonly BindableProperty FontAttributesProperty = BP.Make<Span, FontAttributes>(nameof(FontAttributes));
        public static readonly BindableProperty TextDecorationsProperty = BP.Make<Span, TextDecorations>(nameof(TextDecorations));
        public static readonly BindableProperty TextTransformProperty = BP.Make<Span, TextTransform>(nameof(TextTransform), TextTransform.Default);
        public static readonly BindableProperty CharacterSpacingProperty = BP.Make<Span, double>(nameof(CharacterSpacing));
        public static readonly BindableProperty LineHeightProperty = BP.Make<Span, double>(nameof(LineHeight), -1d);
        public static readonly BindableProperty StyleProperty = BP.Make<Span, Style>(nameof(Style), changed: (b, o, n) => { ((Style)o)?.Unapply(b); ((Style)n)?.Apply(b); });

        public Span() { GestureRecognizers = new ElementCollection<IGestureRecognizer>(this); }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public TextDecorations TextDecorations { get => (TextDecorations)GetValue(TextDecorationsProperty); set => SetValue(TextDecorationsProperty, value); }
        public TextTransform TextTransform { get => (TextTransform)GetValue(TextTransformProperty); set => SetValue(TextTransformProperty, value); }
        public double CharacterSpacing { get => (double)GetValue(CharacterSpacingProperty); set => SetValue(CharacterSpacingProperty, value); }
        public double LineHeight { get => (double)GetValue(LineHeightProperty); set => SetValue(LineHeightProperty, value); }
        public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }
        public IList<IGestureRecognizer> GestureRecognizers { get; }
        public string ShownText => TextShown.Transform(Text, TextTransform);
    }

    public partial class Button : View
    {
        public static readonly BindableProperty TextProperty = BP.Make<Button, string>(nameof(Text));
        public static readonly BindableProperty CommandProperty = BP.Make<Button, ICommand>(nameof(Command));
        public static readonly BindableProperty CommandParameterProperty = BP.Make<Button, object>(nameof(CommandParameter));
        public static readonly BindableProperty ImageSourceProperty = BP.Make<Button, ImageSource>(nameof(ImageSource), changed: ContentSlot.Changed);
        public static readonly BindableProperty TextColorProperty = BP.Make<Button, Color>(nameof(TextColor));
        public static readonly BindableProperty FontSizeProperty = BP.Make<Button, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty FontFamilyProperty = BP.Make<Button, string>(nameof(FontFamily));
        public static readonly BindableProperty FontAttributesProperty = BP.Make<Button, FontAttributes>(nameof(FontAttributes));
        public static readonly BindableProperty BorderColorProperty = BP.Make<Button, Color>(nameof(BorderColor));
        public static readonly BindableProperty BorderWidthProperty = BP.Make<Button, double>(nameof(BorderWidth), -1d);
        public static readonly BindableProperty CornerRadiusProperty = BP.Make<Button, int>(nameof(CornerRadius), -1);
        public static readonly BindableProperty PaddingProperty = BP.Make<Button, Thickness>(nameof(Padding));
        public static readonly BindableProperty TextTransformProperty = BP.Make<Button, TextTransform>(nameof(TextTransform), TextTransform.Default);
        public static readonly BindableProperty CharacterSpacingProperty = BP.Make<Button, double>(nameof(CharacterSpacing));
        public static readonly BindableProperty LineBreakModeProperty = BP.Make<Button, LineBreakMode>(nameof(LineBreakMode));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public ImageSource ImageSource { get => (ImageSource)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public int CornerRadius { get => (int)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public TextTransform TextTransform { get => (TextTransform)GetValue(TextTransformProperty); set => SetValue(TextTransformProperty, value); }
        public double CharacterSpacing { get => (double)GetValue(CharacterSpacingProperty); set => SetValue(CharacterSpacingProperty, value); }
        public LineBreakMode LineBreakMode { get => (LineBreakMode)GetValue(LineBreakModeProperty); set => SetValue(LineBreakModeProperty, value); }

        public event EventHandler Clicked, Pressed, Released;

        /// <summary>A press as a user makes it: Pressed, Released, Clicked, then Command.</summary>
        public void SendClicked()
        {
            // A disabled button does nothing here. An enabled one raises Pressed and Released as
            // part of this one call. MAUI's SendClicked raises only Clicked and runs Command; its
            // Pressed and Released come from separate SendPressed and SendReleased calls.
            if (!IsEnabled) return;
            Pressed?.Invoke(this, EventArgs.Empty);
            Released?.Invoke(this, EventArgs.Empty);
            Clicked?.Invoke(this, EventArgs.Empty);
            BP.Execute(Command, CommandParameter);
        }
    }

    public partial class ImageButton : View
    {
        public static readonly BindableProperty SourceProperty = BP.Make<ImageButton, ImageSource>(nameof(Source), changed: ContentSlot.Changed);
        public static readonly BindableProperty CommandProperty = BP.Make<ImageButton, ICommand>(nameof(Command));
        public static readonly BindableProperty CommandParameterProperty = BP.Make<ImageButton, object>(nameof(CommandParameter));
        public static readonly BindableProperty AspectProperty = BP.Make<ImageButton, Aspect>(nameof(Aspect));
        public static readonly BindableProperty BorderColorProperty = BP.Make<ImageButton, Color>(nameof(BorderColor));
        public static readonly BindableProperty BorderWidthProperty = BP.Make<ImageButton, double>(nameof(BorderWidth));
        public static readonly BindableProperty CornerRadiusProperty = BP.Make<ImageButton, int>(nameof(CornerRadius));
        public static readonly BindableProperty PaddingProperty = BP.Make<ImageButton, Thickness>(nameof(Padding));

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public int CornerRadius { get => (int)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

        public event EventHandler Clicked, Pressed, Released;

        /// <summary>
        /// As in Button, Pressed and Released are raised here on every enabled click. MAUI's
        /// ImageButton raises them only from its separate SendPressed and SendReleased.
        /// </summary>
        public void SendClicked()
        {
            if (!IsEnabled) return;
            Pressed?.Invoke(this, EventArgs.Empty);
            Released?.Invoke(this, EventArgs.Empty);
            Clicked?.Invoke(this, EventArgs.Empty);
            BP.Execute(Command, CommandParameter);
        }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string oldTextValue, string newTextValue) { OldTextValue = oldTextValue; NewTextValue = newTextValue; }
        public string OldTextValue { get; }
        public string NewTextValue { get; }
    }

    /// <summary>Text input: Text binds TwoWay by default; each change raises TextChanged.</summary>
    public abstract partial class InputView : View
    {
        public static readonly BindableProperty TextProperty = BP.Make<InputView, string>(nameof(Text), null, BindingMode.TwoWay,
            (b, o, n) => ((InputView)b).TextChanged?.Invoke(b, new TextChangedEventArgs((string)o, (string)n)));
        public static readonly BindableProperty PlaceholderProperty = BP.Make<InputView, string>(nameof(Placeholder));
        public static readonly BindableProperty PlaceholderColorProperty = BP.Make<InputView, Color>(nameof(PlaceholderColor));
        public static readonly BindableProperty TextColorProperty = BP.Make<InputView, Color>(nameof(TextColor));
        public static readonly BindableProperty FontSizeProperty = BP.Make<InputView, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty FontFamilyProperty = BP.Make<InputView, string>(nameof(FontFamily));
        public static readonly BindableProperty FontAttributesProperty = BP.Make<InputView, FontAttributes>(nameof(FontAttributes));
        public static readonly BindableProperty CharacterSpacingProperty = BP.Make<InputView, double>(nameof(CharacterSpacing));
        public static readonly BindableProperty MaxLengthProperty = BP.Make<InputView, int>(nameof(MaxLength), int.MaxValue);
        public static readonly BindableProperty IsReadOnlyProperty = BP.Make<InputView, bool>(nameof(IsReadOnly));
        public static readonly BindableProperty TextTransformProperty = BP.Make<InputView, TextTransform>(nameof(TextTransform), TextTransform.Default);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public Color PlaceholderColor { get => (Color)GetValue(PlaceholderColorProperty); set => SetValue(PlaceholderColorProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public double CharacterSpacing { get => (double)GetValue(CharacterSpacingProperty); set => SetValue(CharacterSpacingProperty, value); }
        public int MaxLength { get => (int)GetValue(MaxLengthProperty); set => SetValue(MaxLengthProperty, value); }
        public bool IsReadOnly { get => (bool)GetValue(IsReadOnlyProperty); set => SetValue(IsReadOnlyProperty, value); }
        public TextTransform TextTransform { get => (TextTransform)GetValue(TextTransformProperty); set => SetValue(TextTransformProperty, value); }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        /// <summary>Typing as a user does: focus, the new text (cut at MaxLength), then unfocus is left to the next tap.</summary>
        public void SendTyped(string text)
        {
            if (!IsEnabled || IsReadOnly) return;
            Focus();
            if (text != null && text.Length > MaxLength) text = text.Substring(0, MaxLength);
            Text = text;
        }
    }

    public partial class Entry : InputView
    {
        public static readonly BindableProperty IsPasswordProperty = BP.Make<Entry, bool>(nameof(IsPassword));
        public static readonly BindableProperty ReturnCommandProperty = BP.Make<Entry, ICommand>(nameof(ReturnCommand));
        public static readonly BindableProperty ReturnCommandParameterProperty = BP.Make<Entry, object>(nameof(ReturnCommandParameter));
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BP.Make<Entry, TextAlignment>(nameof(HorizontalTextAlignment));
        public static readonly BindableProperty VerticalTextAlignmentProperty = BP.Make<Entry, TextAlignment>(nameof(VerticalTextAlignment), TextAlignment.Center);

        public bool IsPassword { get => (bool)GetValue(IsPasswordProperty); set => SetValue(IsPasswordProperty, value); }
        public ICommand ReturnCommand { get => (ICommand)GetValue(ReturnCommandProperty); set => SetValue(ReturnCommandProperty, value); }
        public object ReturnCommandParameter { get => GetValue(ReturnCommandParameterProperty); set => SetValue(ReturnCommandParameterProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }

        public event EventHandler Completed;

        /// <summary>The keyboard's return key: Completed, then ReturnCommand.</summary>
        public void SendCompleted()
        {
            if (!IsEnabled) return;
            Completed?.Invoke(this, EventArgs.Empty);
            BP.Execute(ReturnCommand, ReturnCommandParameter);
        }
    }

    public enum EditorAutoSizeOption { Disabled, TextChanges }

    public partial class Editor : InputView
    {
        public static readonly BindableProperty AutoSizeProperty = BP.Make<Editor, EditorAutoSizeOption>(nameof(AutoSize));
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BP.Make<Editor, TextAlignment>(nameof(HorizontalTextAlignment));
        public static readonly BindableProperty VerticalTextAlignmentProperty = BP.Make<Editor, TextAlignment>(nameof(VerticalTextAlignment));
        public EditorAutoSizeOption AutoSize { get => (EditorAutoSizeOption)GetValue(AutoSizeProperty); set => SetValue(AutoSizeProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }

        public event EventHandler Completed;

        public void SendCompleted()
        {
            if (IsEnabled) Completed?.Invoke(this, EventArgs.Empty);
        }
    }

    public partial class SearchBar : InputView
    {
        public static readonly BindableProperty SearchCommandProperty = BP.Make<SearchBar, ICommand>(nameof(SearchCommand));
        public static readonly BindableProperty SearchCommandParameterProperty = BP.Make<SearchBar, object>(nameof(SearchCommandParameter));
        public static readonly BindableProperty CancelButtonColorProperty = BP.Make<SearchBar, Color>(nameof(CancelButtonColor));
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BP.Make<SearchBar, TextAlignment>(nameof(HorizontalTextAlignment));
        public static readonly BindableProperty VerticalTextAlignmentProperty = BP.Make<SearchBar, TextAlignment>(nameof(VerticalTextAlignment));

        public ICommand SearchCommand { get => (ICommand)GetValue(SearchCommandProperty); set => SetValue(SearchCommandProperty, value); }
        public object SearchCommandParameter { get => GetValue(SearchCommandParameterProperty); set => SetValue(SearchCommandParameterProperty, value); }
        public Color CancelButtonColor { get => (Color)GetValue(CancelButtonColorProperty); set => SetValue(CancelButtonColorProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }

        public event EventHandler SearchButtonPressed;

        /// <summary>The keyboard's search key: SearchButtonPressed, then SearchCommand.</summary>
        public void OnSearchButtonPressed()
        {
            // This stub returns at once when the bar is disabled, and otherwise raises the event
            // before running the command. MAUI does not test IsEnabled here. It returns early when
            // the command cannot execute, and it runs the command before raising
            // SearchButtonPressed.
            if (!IsEnabled) return;
            SearchButtonPressed?.Invoke(this, EventArgs.Empty);
            BP.Execute(SearchCommand, SearchCommandParameter);
        }
    }

    public class CheckedChangedEventArgs : EventArgs
    {
        public CheckedChangedEventArgs(bool value) { Value = value; }
        public bool Value { get; }
    }

    public partial class CheckBox : View
    {
        public static readonly BindableProperty IsCheckedProperty = BP.Make<CheckBox, bool>(nameof(IsChecked), false, BindingMode.TwoWay,
            (b, o, n) => ((CheckBox)b).CheckedChanged?.Invoke(b, new CheckedChangedEventArgs((bool)n)));
        public static readonly BindableProperty ColorProperty = BP.Make<CheckBox, Color>(nameof(Color));
        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public event EventHandler<CheckedChangedEventArgs> CheckedChanged;
    }

    public partial class Image : View
    {
        public static readonly BindableProperty SourceProperty = BP.Make<Image, ImageSource>(nameof(Source), changed: ContentSlot.Changed);
        public static readonly BindableProperty AspectProperty = BP.Make<Image, Aspect>(nameof(Aspect));
        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
    }

    /// <summary>Where an image comes from; the console shows its file name or address.</summary>
    public abstract partial class ImageSource : Element
    {
        public virtual bool IsEmpty => false;
        public static ImageSource FromFile(string file) => new FileImageSource { File = file };
        /// <summary>
        /// A null uri gives null here, and a relative uri is wrapped as it is. MAUI's FromUri
        /// throws an ArgumentException for a relative uri.
        /// </summary>
        public static ImageSource FromUri(Uri uri) => uri == null ? null : new UriImageSource { Uri = uri };
        public static ImageSource FromResource(string resource, Assembly sourceAssembly = null)
            => new StreamImageSource { Stream = _ => Task.FromResult((sourceAssembly ?? Assembly.GetCallingAssembly()).GetManifestResourceStream(resource)), Name = resource };

        public static implicit operator ImageSource(string source)
            => source == null ? null : Uri.TryCreate(source, UriKind.Absolute, out var uri) && uri.Scheme is "http" or "https" ? FromUri(uri) : FromFile(source);
        /// <summary>
        /// A relative Uri becomes a file source from its OriginalString, for example "img/a.png"
        /// gives File "img/a.png". MAUI's conversion throws an ArgumentException for a relative
        /// uri.
        /// </summary>
        public static implicit operator ImageSource(Uri uri) => uri == null ? null : uri.IsAbsoluteUri ? FromUri(uri) : FromFile(uri.OriginalString);
    }

    public sealed partial class FileImageSource : ImageSource
    {
        public static readonly BindableProperty FileProperty = BP.Make<FileImageSource, string>(nameof(File));
        public string File { get => (string)GetValue(FileProperty); set => SetValue(FileProperty, value); }
        public override bool IsEmpty => string.IsNullOrEmpty(File);
        /// <summary>
        /// This returns the bare file name, while MAUI's FileImageSource prefixes it with "File: ".
        /// </summary>
        public override string ToString() => File;
        public static implicit operator FileImageSource(string file) => new FileImageSource { File = file };
        public static implicit operator string(FileImageSource file) => file?.File;
    }

    public sealed partial class UriImageSource : ImageSource
    {
        public static readonly BindableProperty UriProperty = BP.Make<UriImageSource, Uri>(nameof(Uri));
        public Uri Uri { get => (Uri)GetValue(UriProperty); set => SetValue(UriProperty, value); }
        public override bool IsEmpty => Uri == null;
        /// <summary>
        /// This returns the bare address, or null when Uri is unset, while MAUI's UriImageSource
        /// prefixes it with "Uri: ".
        /// </summary>
        public override string ToString() => Uri?.ToString();
    }

    public partial class StreamImageSource : ImageSource
    {
        public Func<CancellationToken, Task<Stream>> Stream { get; set; }
        internal string Name { get; set; }
        public override bool IsEmpty => Stream == null;
        public override string ToString() => Name ?? "stream";
    }

    /// <summary>Screen-reader texts: kept, not spoken.</summary>
    public static class SemanticProperties
    {
        public static readonly BindableProperty DescriptionProperty = BP.Attached<Element, string>("Description");
        public static readonly BindableProperty HintProperty = BP.Attached<Element, string>("Hint");
        public static void SetDescription(BindableObject b, string value) => b.SetValue(DescriptionProperty, value);
        public static void SetHint(BindableObject b, string value) => b.SetValue(HintProperty, value);
    }
}
