/*
 * Exercises a Syncfusion SfChat on its own application page through a ConsoleDevice. Each test
 * gets a chat with three messages: two from yesterday evening and one from a few seconds ago. It
 * changes settings or subscribes to events, calls Show, and then asserts on the printed screen,
 * the messages collection or the events it recorded. Elements are found by regex on the screen
 * text, so the tests depend on its "[handle] text | text" line format. Changes made after Show go
 * through device.Invoke. Two tests change process-wide state, the localization resource manager
 * and the current culture, and restore it in finally blocks.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Resources;
using System.Text.RegularExpressions;
using StandIn.Device;
using Syncfusion.Maui.Chat;
using Syncfusion.Maui.Chat.Internals;
using Syncfusion.Maui.Core.Localization;
using Syncfusion.Maui.ListView;
using Xunit;

namespace RaldeVex.Tests;

// The chat control (C1-C15): an SfChat on a page of its own application, used on the console device.
public class ChatControlTests
{
    /// <summary>
    /// me is the chat's CurrentUser, so its messages are outgoing; bot has an avatar so incoming
    /// lines print an image.
    /// </summary>
    readonly Author me = new() { Name = "You" }, bot = new() { Name = "Nancy", Avatar = "nancy.png" };
    /// <summary>
    /// Today's midnight minus a day plus 18 hours. Example: any time on the 10th gives the 9th at
    /// 18:00, so the first two messages sit under yesterday's time break and the third under Today.
    /// </summary>
    readonly DateTime yesterday = DateTime.Now.Date.AddDays(-1).AddHours(18);
    readonly ObservableCollection<object> messages;
    readonly SfChat chat;
    ConsoleDevice device;

    public ChatControlTests()
    {
        messages = new()
        {
            new TextMessage { Author = bot, Text = "How was your day?", DateTime = yesterday },
            new TextMessage { Author = me, Text = "Long, but good.", DateTime = yesterday.AddMinutes(2) },
            new TextMessage { Author = bot, Text = "Good morning!", DateTime = DateTime.Now.AddSeconds(-5) },
        };
        // Most tests change properties before Show, so the chat is first drawn with them.
        chat = new SfChat { CurrentUser = me, Messages = messages, ShowTimeBreak = true, ShowOutgoingMessageAuthorName = true, AllowMultilineInput = false };
    }

    // Opens the page and shows it once, as the console does at start.
    void Show(Application app = null)
    {
        // A new Application unless the caller passes one; C14 passes one with theme resources
        // already set.
        app ??= new Application();
        app.MainPage = new ContentPage { Content = chat };
        device = new ConsoleDevice(app).Start();
        // Renders the page once before any assertion reads the screen.
        device.Screen();
    }

    string Screen => device.Screen();

    // The handle of the message whose line holds the text, or of the button or suggestion that shows it.
    string Line(string text) => Screen.Split('\n').First(l => l.Contains(text) && l.StartsWith('[')).Split(']')[0].TrimStart('[');
    /// <summary>
    /// Finds a handle followed by the text with no other bracket or line break between them. The
    /// text is escaped, so URLs and "[image ...]" match literally. With no match it yields an empty
    /// string.
    /// </summary>
    string Handle(string text) => Regex.Match(Screen, @"\[(\w+)\][^\[\n]*?" + Regex.Escape(text)).Groups[1].Value;

    /// <summary>
    /// Depth first over the logical tree, each child listed before its own descendants.
    /// </summary>
    static IEnumerable<Element> Below(Element e) => e.LogicalChildren.SelectMany(c => Below(c).Prepend(c));

    [Fact]
    public void C1_TheConversationShowsAuthorsAvatarsTimestampsAndTexts()
    {
        Show();
        // Timestamps use the chat's own formats, so the assertions follow whatever those formats
        // are.
        Assert.Contains($"[image nancy.png] | Nancy | {yesterday.ToString(chat.IncomingMessageTimestampFormat)} | How was your day?", Screen);
        Assert.Contains($"You | {yesterday.AddMinutes(2).ToString(chat.OutgoingMessageTimestampFormat)} | Long, but good.", Screen);
    }

    [Fact]
    public void C2_SendButtonAndKeyboardSendAddOutgoingMessages_BlankSendsNothing_HandledAddsNothing()
    {
        var sent = new List<string>();
        chat.SendMessage += (_, e) => sent.Add(e.Message.Text);
        Show();
        device.Type(Handle("Editor:"), "Hello there");
        device.Tap("sendMessageView");
        device.Type(Handle("Editor:"), "And again");
        device.Send(Handle("Editor:"));
        Assert.Equal(new[] { "Hello there", "And again" }, sent);
        // Sent messages are appended after the three starting ones and authored by CurrentUser.
        Assert.Equal(new[] { "Hello there", "And again" }, messages.Skip(3).Cast<TextMessage>().Select(m => m.Text));
        Assert.All(messages.Skip(3).Cast<TextMessage>(), m => Assert.Same(me, m.Author));
        // After sending, the editor is empty and shows its placeholder again.
        Assert.Contains("Editor: (Type Message...)", Screen);

        // Whitespace-only text raises no SendMessage through either the button or the keyboard
        // send.
        device.Type(Handle("Editor:"), "   ");
        device.Tap("sendMessageView");
        device.Send(Handle("Editor:"));
        Assert.Equal(2, sent.Count);

        // Setting Handled in the command keeps the message out of the collection, so the count
        // stays 3 + 2 = 5.
        chat.SendMessageCommand = new Command<SendMessageEventArgs>(e => { sent.Add("command: " + e.Message.Text); e.Handled = true; });
        device.Type(Handle("Editor:"), "Only for the command");
        device.Tap("sendMessageView");
        Assert.Equal("command: Only for the command", sent.Last());
        Assert.Equal(5, messages.Count);
    }

    [Fact]
    public void C3_SuggestionsAboveTheInputAndUnderAMessageAreSentWhenPicked()
    {
        ((TextMessage)messages[2]).Suggestions = new ChatSuggestions { Items = new List<ISuggestion> { new Suggestion { Text = "Morning!" } } };
        // One suggestion list sits above the input and one under the last message; picking either
        // sends it as an outgoing message.
        chat.Suggestions = new ChatSuggestions { Items = new List<ISuggestion> { new Suggestion { Text = "Where shall we go?" } } };
        var picked = new List<SuggestionType>();
        chat.SuggestionItemSelected += (_, e) => picked.Add(e.SuggestionType);
        Show();
        device.Tap(Handle("Where shall we go?"));
        device.Tap(Handle("Morning!"));
        Assert.Equal(new[] { "Where shall we go?", "Morning!" }, messages.Skip(3).Cast<TextMessage>().Select(m => m.Text));
        Assert.Equal(2, picked.Count);
        // Only one of the two picks is checked to be Inline; the other's type is not asserted.
        Assert.Contains(SuggestionType.Inline, picked);
    }

    [Fact]
    public void C4_TheTypingIndicatorShowsAndHides()
    {
        chat.TypingIndicator = new ChatTypingIndicator { Text = "Nancy is typing...", Authors = new List<Author> { bot } };
        Show();
        Assert.DoesNotContain("Nancy is typing...", Screen);
        chat.ShowTypingIndicator = true;
        Assert.Contains("Nancy is typing...", Screen);
        chat.ShowTypingIndicator = false;
        Assert.DoesNotContain("Nancy is typing...", Screen);
    }

    [Fact]
    public void C5_MessagesAreGroupedByDayUnderATimeBreak()
    {
        Show();
        // Dated two days back, so it gets a day header of its own above yesterday's.
        device.Invoke(() => messages.Insert(0, new TextMessage { Author = bot, Text = "Older news", DateTime = yesterday.AddDays(-1) }));
        var lines = Screen.Split('\n').Select(l => l.Trim()).ToList();
        // This local function shadows the Line method: it returns the index of the first trimmed
        // line holding the text, or -1.
        int Line(string text) => lines.FindIndex(l => l.Contains(text));
        // Earlier days print as "dd MMMM yyyy" headers, and the current day prints as "Today".
        Assert.True(Line(yesterday.AddDays(-1).ToString("dd MMMM yyyy")) < Line("Older news"));
        Assert.True(Line("Older news") < Line(yesterday.ToString("dd MMMM yyyy")));
        Assert.True(Line("Long, but good.") < Line("Today") && Line("Today") < Line("Good morning!"));
    }

    [Fact]
    public void C6_LoadMoreRunsItsCommandAndShowsTheOlderMessages()
    {
        chat.LoadMoreBehavior = LoadMoreOption.Auto;
        // The command inserts an older message at the top, bringing the count to 4.
        chat.LoadMoreCommand = new Command(() => messages.Insert(0, new TextMessage { Author = bot, Text = "From last week", DateTime = yesterday.AddDays(-6) }));
        Show();
        device.Tap(Handle("Load More"));
        Assert.Equal(4, messages.Count);
        Assert.Contains("From last week", Screen);
        // While lazy loading, a loading text replaces the Load More button.
        chat.IsLazyLoading = true;
        Assert.Contains("(loading...)", Screen);
        Assert.DoesNotContain("Load More", Screen);
    }

    record Note(string Who, string Says, DateTime When);

    class NoteConverter : IChatMessageConverter
    {
        /// <summary>
        /// A name equal to CurrentUser's maps to that same Author instance, so the note shows as
        /// outgoing; anything that is not a Note converts to null.
        /// </summary>
        public IMessage ConvertToChatMessage(object data, SfChat chat) => data is Note n
            ? new TextMessage { Author = n.Who == chat.CurrentUser.Name ? chat.CurrentUser : new Author { Name = n.Who }, Text = n.Says, DateTime = n.When, Data = n } : null;

        /// <summary>
        /// A sent TextMessage becomes a Note, which the chat adds to the source collection.
        /// </summary>
        public object ConvertToData(object chatMessage, SfChat chat) =>
            chatMessage is TextMessage m ? new Note(m.Author.Name, m.Text, m.DateTime) : null;
    }

    [Fact]
    public void C7_OwnItemsShowThroughTheConverterAndSentMessagesReachThem()
    {
        var notes = new ObservableCollection<Note> { new("Nancy", "From my own list", yesterday) };
        chat.ItemsSourceConverter = new NoteConverter();
        chat.ItemsSource = notes;
        Show();
        Assert.Contains("Nancy | ", Screen);
        Assert.Contains("From my own list", Screen);
        notes.Add(new("Nancy", "One more", DateTime.Now));
        Assert.Contains("One more", Screen);
        device.Type(Handle("Editor:"), "Noted");
        device.Tap("sendMessageView");
        // Records compare by value; When is copied from the added note because the exact send time
        // is not known to the test.
        Assert.Equal(new Note("You", "Noted", notes.Last().When), notes.Last());
        notes.Insert(0, new("Nancy", "Older history", yesterday.AddDays(-1)));
        Assert.Equal("Older history", ((TextMessage)chat.Messages[0]).Text);
        // A plain sequence replaces the messages as a whole; null then empties them without
        // touching notes, which keeps 1 + 1 + 1 + 1 = 4.
        chat.ItemsSource = notes.Take(1);
        Assert.Equal(new[] { "Older history" }, chat.Messages.Cast<TextMessage>().Select(m => m.Text));
        chat.ItemsSource = null;
        Assert.Empty(chat.Messages);
        Assert.Equal(4, notes.Count);
    }

    [Fact]
    public void C8_TapDoubleTapLongPressSwipeScrollAndScrollToMessage()
    {
        var seen = new List<string>();
        chat.MessageTapped += (_, e) => seen.Add("tap " + ((TextMessage)e.Message).Text);
        chat.MessageDoubleTapped += (_, e) => seen.Add("double " + ((TextMessage)e.Message).Text);
        chat.MessageLongPressed += (_, e) => seen.Add("hold " + ((TextMessage)e.Message).Text);
        chat.SwipeEnded += (_, e) => seen.Add("swipe " + ((TextMessage)e.Message).Text);
        chat.AllowSwiping = true;
        // Swiping a message shows this template, which the screen prints beside the message as
        // "Reply".
        chat.EndSwipeTemplate = new DataTemplate(() => new Label { Text = "Reply" });
        Show();
        device.Tap(Line("How was your day?"));
        device.DoubleTap(Line("Long, but good."));
        device.Hold(Line("Good morning!"));
        device.Swipe(Line("Good morning!"));
        Assert.Contains("Good morning! | Reply", Screen);
        // Subscribed after the gestures, so the single "scrolled" entry comes from
        // ScrollToMessage.
        chat.Scrolled += (_, e) => seen.Add("scrolled");
        device.Invoke(() => chat.ScrollToMessage(messages[0]));
        Assert.Equal(new[] { "tap How was your day?", "double Long, but good.", "hold Good morning!", "swipe Good morning!", "scrolled" }, seen);
    }

    [Fact]
    public void C13_TheAttachmentButtonRaisesItsCommandElseItsEvent()
    {
        var seen = new List<object>();
        chat.ShowAttachmentButton = true;
        chat.AttachmentButtonClicked += (_, _) => seen.Add("clicked");
        Show();
        device.Tap("AttachmentIconView");
        // Once a command is set, the tap goes to it with this parameter and the event is not
        // raised again, giving exactly two entries.
        chat.AttachmentButtonCommandParameter = "photo";
        chat.AttachmentButtonCommand = new Command<string>(p => seen.Add(p));
        device.Tap("AttachmentIconView");
        Assert.Equal(new object[] { "clicked", "photo" }, seen);
    }

    [Fact]
    public void C14_ThemeKeysRestyleTheChat()
    {
        var app = new Application();
        // Theme keys are set on the Application before Show; the first incoming text label and the
        // editor pick them up.
        app.Resources["SfChatIncomingMessageTextColor"] = Colors.DarkGreen;
        app.Resources["SfChatEditorTextColor"] = Colors.Purple;
        Show(app);
        var incoming = Below(chat).OfType<IncomingMessageTextView>().First();
        Assert.Equal(Colors.DarkGreen, Below(incoming).OfType<Label>().First().TextColor);
        Assert.Equal(Colors.Purple, chat.Editor.TextColor);
    }

    class Texts : ResourceManager
    {
        /// <summary>
        /// Only "Today" is overridden; null for every other name lets the default texts through, as
        /// the placeholder check shows.
        /// </summary>
        public override string GetString(string name, CultureInfo culture) => name == "Today" ? "Heute" : null;
    }

    [Fact]
    public void C15_DefaultTextsComeFromTheResourcesAndTheAppsManagerOverridesThem()
    {
        chat.LoadMoreBehavior = LoadMoreOption.Auto;
        Show();
        Assert.Contains("(Type Message...)", Screen);
        Assert.Contains("Today", Screen);
        Assert.Contains("Load More", Screen);
        LocalizationResourceAccessor.ResourceManager = new Texts();
        try
        {
            // A chat built after the manager is replaced shows the overridden text.
            var other = new SfChat { Messages = new ObservableCollection<object> { new TextMessage { Text = "Hallo", Author = bot } }, ShowTimeBreak = true };
            device.Invoke(() => ((ContentPage)device.CurrentPage).Content = other);
            Assert.Contains("Heute", Screen);
            Assert.Contains("(Type Message...)", Screen);
        }
        finally { LocalizationResourceAccessor.ResourceManager = null; }
    }

    [Fact]
    public void C9_ACardButtonRaisesCardTappedAndSendsItsValue()
    {
        var tapped = new List<string>();
        chat.CardTapped += (_, e) => tapped.Add(e.Card.Title + ": " + e.Action.Title);
        Show();
        device.Invoke(() => messages.Add(new CardMessage
        {
            Author = bot, Text = "Where to?", Cards = new List<Card>
            {
                new() { Title = "Amsterdam", Subtitle = "3 days", Description = "Canals and museums", Image = "amsterdam.png", Buttons = new List<CardButton> { new() { Title = "Choose", Value = "Amsterdam, please" } } },
                new() { Title = "Lisbon", Description = "Sea and sun", Buttons = new List<CardButton> { new() { Title = "Choose", Value = "Lisbon, please" } } },
            },
        }));
        Assert.Contains("[image amsterdam.png] | Amsterdam | 3 days | Canals and museums", Screen);
        Assert.Contains("Lisbon | Sea and sun", Screen);
        // The first Choose handle belongs to the first card, and its button value is sent as a
        // text message. After the pick the other card no longer shows.
        device.Tap(Handle("Choose"));
        Assert.Equal(new[] { "Amsterdam: Choose" }, tapped);
        Assert.Equal("Amsterdam, please", ((TextMessage)messages.Last()).Text);
        Assert.DoesNotContain("Lisbon", Screen);
    }

    [Fact]
    public void C10_AHyperlinkShowsThePagesPreviewAndOpensWhenTapped_APageWithoutOneIsFetchedOnce()
    {
        // Binding port 0 on loopback reserves a free port, which is released at once so
        // HttpListener can take it.
        var port = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        port.Start();
        var url = $"http://127.0.0.1:{((System.Net.IPEndPoint)port.LocalEndpoint).Port}/trip/";
        port.Stop();
        using var server = new System.Net.HttpListener { Prefixes = { url } };
        server.Start();
        // Counts requests for the bare page; Interlocked because they are handled on pool threads.
        int bareFetches = 0;
        // Completed once the /new response is written; /old waits for it plus 200 ms, so the old
        // page arrives after the new one.
        var newServed = new TaskCompletionSource();
        _ = Task.Run(async () =>
        {
            while (server.IsListening)
            {
                var context = await server.GetContextAsync();
                var path = context.Request.Url.AbsolutePath;
                // The increment always yields at least 1, so this is true for every /bare request
                // and counts each one.
                var bare = path.EndsWith("/bare") && Interlocked.Increment(ref bareFetches) > 0;
                var title = path.EndsWith("/old") ? "Old page" : path.EndsWith("/new") ? "New page" : "Trip notes";
                // The bare page has no title, description or image; the others carry all three,
                // with a title chosen by path.
                var page = System.Text.Encoding.UTF8.GetBytes(bare ? "<html></html>" : $"<html><head><title>{title}</title><meta name=\"description\" content=\"Where to go next\"><meta property=\"og:image\" content=\"{url}map.png\"></head></html>");
                // Each response runs on its own task, so a waiting /old request does not block the
                // accept loop.
                _ = Task.Run(async () =>
                {
                    if (path.EndsWith("/old"))
                    {
                        await newServed.Task;
                        await Task.Delay(200);
                    }

                    context.Response.OutputStream.Write(page);
                    context.Response.Close();
                    if (path.EndsWith("/new"))
                        newServed.TrySetResult();
                });
            }
        });
        Show();
        device.Invoke(() =>
        {
            messages.Add(new HyperlinkMessage { Author = bot, Text = "Have a look", Url = url });
            messages.Add(new HyperlinkMessage { Author = me, Url = url });
        });
        Assert.Contains($"[image {url}map.png]", Screen);
        Assert.Contains("Where to go next", Screen);
        // Both the incoming and the outgoing bubble show the preview title.
        Assert.Equal(2, Regex.Matches(Screen, "Trip notes").Count);
        device.Tap(Handle(url));
        Assert.Contains("[launcher] " + url, device.Reports);
        device.Invoke(() => messages.Add(new HyperlinkMessage { Author = bot, Url = url + "bare" }));
        // Only one request for the bare page, and it adds no title to the screen.
        Assert.Equal(1, bareFetches);
        Assert.Equal(2, Regex.Matches(Screen, "Trip notes").Count);

        // Bubbles given another message (as the list recycles them) while their first page loads show the new page only.
        device.Invoke(() =>
        {
            messages.Add(new HyperlinkMessage { Author = bot, Url = url + "old" });
            messages.Add(new HyperlinkMessage { Author = me, Url = url + "old" });
            // ToList is taken before rebinding, so changing BindingContext does not disturb the
            // tree walk.
            foreach (var bubble in Below(chat).Where(e => e is HyperlinkMessageTemplate or OutgoingHyperlinkMessageTemplate).ToList())
                if (((IHyperlinkMessage)bubble.BindingContext).Url.EndsWith("old"))
                    bubble.BindingContext = new HyperlinkMessage { Author = bot, Url = url + "new" };
        });
        // Both rebound bubbles show the new page, and the old page, arriving later, is never
        // shown.
        Assert.Equal(2, Regex.Matches(Screen, "New page").Count);
        Assert.DoesNotContain("Old page", Screen);

        // A message type of one's own that implements the hyperlink interface opens too.
        device.Invoke(() => messages.Add(new OwnLink { Author = bot, Url = url + "own" }));
        device.Tap(Handle(url + "own"));
        Assert.Contains("[launcher] " + url + "own", device.Reports);
    }

    /// <summary>
    /// A custom message type shown only through the hyperlink interface.
    /// </summary>
    class OwnLink : TextMessage, IHyperlinkMessage
    {
        public string Url { get; set; }
    }

    [Fact]
    public void C11_ImagesShowAndRaiseImageTappedOrItsCommand()
    {
        var tapped = new List<string>();
        chat.ImageTapped += (_, e) => tapped.Add("event " + e.Message.Text);
        Show();
        device.Invoke(() => messages.Add(new ImageMessage { Author = bot, Source = "hotel.png", Text = "Our hotel" }));
        // With no command, ImageTapped is raised; after ImageTappedCommand is set, the command
        // receives the tap instead.
        device.Tap(Handle("[image hotel.png]"));
        chat.ImageTappedCommand = new Command<ImageTappedEventArgs>(e => tapped.Add("command " + e.Message.Text));
        device.Invoke(() => messages.Add(new ImageMessage { Author = me, Source = "beach.png", Text = "The beach" }));
        device.Tap(Handle("[image beach.png]"));
        Assert.Equal(new[] { "event Our hotel", "command The beach" }, tapped);
    }

    [Fact]
    public void C12_DateTimeAndCalendarPicksAreSentAsReplies_CancelSendsNothing()
    {
        Show();
        device.Invoke(() =>
        {
            messages.Add(new DatePickerMessage { Author = bot, Text = "Leaving when?" });
            messages.Add(new TimePickerMessage { Author = bot, Text = "At what time?" });
            messages.Add(new CalendarMessage { Author = bot, Text = "Back when?" });
        });
        // Cancel closes the time picker without a reply, so the count stays 3 + 3 = 6.
        device.Tap(Handle("Choose Time"));
        device.Type(Handle("Entry:"), "9:30");
        device.Tap(Handle("<Cancel>"));
        Assert.Equal(6, messages.Count);

        device.Tap(Handle("Choose Date"));
        device.Type(Handle("Entry:"), "2027-01-05");
        device.Tap(Handle("<OK>"));
        device.Tap(Handle("Choose Time"));
        device.Type(Handle("Entry:"), "9:30");
        device.Tap(Handle("<OK>"));
        // The calendar shows an entry with a yyyy-MM-dd hint, and the keyboard send submits it.
        var calendar = Handle("Entry: (yyyy-MM-dd)");
        device.Type(calendar, "2027-02-01");
        device.Send(calendar);
        // Skip(1) drops "Long, but good."; the replies are the picker message types themselves,
        // authored by CurrentUser.
        var replies = messages.OfType<TextMessage>().Where(m => m.Author == me).Skip(1).ToList();
        // The calendar reply is the date part of the current culture's default DateTime text.
        Assert.Equal(new[] { "05 January 2027", "9:30 AM", new DateTime(2027, 2, 1).ToString().Split(' ')[0] }, replies.Select(m => m.Text));
        Assert.True(replies[0] is DatePickerMessage && replies[1] is TimePickerMessage && replies[2] is CalendarMessage);
        Assert.Contains("05 January 2027", Screen);

        // A culture that does not write its dates with slashes.
        var culture = CultureInfo.CurrentCulture;
        // German culture writes dates with dots, so the same pick must come back as "01.02.2027".
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            device.Invoke(() => messages.Add(new CalendarMessage { Author = bot, Text = "And back?" }));
            calendar = Handle("Entry: (yyyy-MM-dd)");
            device.Type(calendar, "2027-02-01");
            device.Send(calendar);
            Assert.Equal("01.02.2027", ((TextMessage)messages.Last()).Text);
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }
}
