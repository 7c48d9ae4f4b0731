/*
 * Holds everything one chat control binds to: two authors, a seeded message list, suggestions, a
 * typing indicator and two commands. Sending runs OnSendMessage, which shows the typing indicator
 * for ReplyDelay and then appends a reply. Loading more runs OnLoadMore, which prepends two
 * messages per call, each call one day further back. ShowTypingIndicator and IsLazyLoading raise
 * PropertyChanged on every set so bound views follow them, while the message list reports its own
 * changes as an ObservableCollection.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Syncfusion.Maui.Chat;

namespace ChatExample
{
    /// <summary>
    /// The example's conversation: a current user and a bot over two days, suggestions, load more of older messages,
    /// and a reply, after a typing indicator, to each message the user sends.
    /// </summary>
    public class ChatViewModel : INotifyPropertyChanged
    {
        private bool showTypingIndicator;
        private bool isLazyLoading;
        /// <summary>
        /// Days back for the next batch that load more inserts. It starts at 2 because the seeded
        /// messages already cover yesterday and today, and it grows by one per load.
        /// </summary>
        private int olderDay = 2;

        public ChatViewModel()
        {
            this.CurrentUser = new Author { Name = "You" };
            this.Bot = new Author { Name = "Nancy", Avatar = "nancy.png" };
            // Midnight yesterday plus 18 hours is 18:00 yesterday, so the first two messages fall
            // on an earlier date than the rest.
            var yesterday = DateTime.Now.Date.AddDays(-1).AddHours(18);
            // Ten minutes ago. The seeded messages step one minute apart from here up to seven
            // minutes later, so none lies in the future.
            var today = DateTime.Now.AddMinutes(-10);
            this.Messages = new ObservableCollection<object>
            {
                new TextMessage { Author = this.Bot, Text = "Hi! I am Nancy. How was your day?", DateTime = yesterday },
                new TextMessage { Author = this.CurrentUser, Text = "Long, but good.", DateTime = yesterday.AddMinutes(2) },
                new TextMessage { Author = this.Bot, Text = "Good morning! Shall we plan the trip?", DateTime = today },
                new TextMessage { Author = this.CurrentUser, Text = "Yes, let's.", DateTime = today.AddMinutes(1) },
                new CardMessage
                {
                    Author = this.Bot, Text = "Where to?", DateTime = today.AddMinutes(2), Cards = new List<Card>
                    {
                        new Card { Title = "Lisbon", Subtitle = "3 days", Description = "Trams, hills and the sea.", Image = "lisbon.png", Buttons = new List<CardButton> { new CardButton { Title = "Choose", Value = "Lisbon" } } },
                        new Card { Title = "Vienna", Description = "Coffee houses and music.", Buttons = new List<CardButton> { new CardButton { Title = "Choose", Value = "Vienna" } } },
                    },
                },
                new HyperlinkMessage { Author = this.Bot, Text = "The city guide:", Url = "https://en.wikipedia.org/wiki/Lisbon", DateTime = today.AddMinutes(3) },
                new ImageMessage { Author = this.Bot, Text = "Our hotel", Source = "hotel.png", DateTime = today.AddMinutes(4) },
                new DatePickerMessage { Author = this.Bot, Text = "When do we leave?", DateTime = today.AddMinutes(5) },
                new TimePickerMessage { Author = this.Bot, Text = "At what time?", DateTime = today.AddMinutes(6) },
                new CalendarMessage { Author = this.Bot, Text = "And when do we come back?", DateTime = today.AddMinutes(7) },
            };
            this.Suggestions = new ChatSuggestions
            {
                Items = new List<ISuggestion> { new Suggestion { Text = "Where shall we go?" }, new Suggestion { Text = "When do we leave?" } },
            };
            this.TypingIndicator = new ChatTypingIndicator { Text = "Nancy is typing...", Authors = new List<Author> { this.Bot } };
            this.SendMessageCommand = new Command<SendMessageEventArgs>(this.OnSendMessage);
            // CanExecute runs this check each time it is asked. It is true for olderDay 2, 3 and
            // 4, so three loads succeed before it reports false.
            this.LoadMoreCommand = new Command(this.OnLoadMore, () => this.olderDay <= 4);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Author CurrentUser { get; }

        public Author Bot { get; }

        public ObservableCollection<object> Messages { get; }

        public ChatSuggestions Suggestions { get; }

        public ChatTypingIndicator TypingIndicator { get; }

        public ICommand SendMessageCommand { get; }

        public ICommand LoadMoreCommand { get; }

        public bool ShowTypingIndicator
        {
            get => this.showTypingIndicator;
            // Raises PropertyChanged even when the value is unchanged.
            set { this.showTypingIndicator = value; this.OnPropertyChanged(); }
        }

        public bool IsLazyLoading
        {
            get => this.isLazyLoading;
            set { this.isLazyLoading = value; this.OnPropertyChanged(); }
        }

        /// <summary>How long the bot "types" before it replies.</summary>
        public TimeSpan ReplyDelay { get; set; } = TimeSpan.FromMilliseconds(300);

        private async void OnSendMessage(SendMessageEventArgs e)
        {
            // Read before the await so the reply quotes the message that triggered it.
            var text = e.Message.Text;
            this.ShowTypingIndicator = true;
            // The indicator stays visible for ReplyDelay (300 ms unless reset) before the reply is
            // appended.
            await Task.Delay(this.ReplyDelay);
            this.ShowTypingIndicator = false;
            // Sending "hi" adds a bot message reading: You said "hi". Tell me more.
            this.Messages.Add(new TextMessage { Author = this.Bot, Text = $"You said \"{text}\". Tell me more.", DateTime = DateTime.Now });
        }

        private async void OnLoadMore()
        {
            // Stays true across the delay so a bound busy indicator shows while the batch is
            // built.
            this.IsLazyLoading = true;
            await Task.Delay(100);
            // With olderDay 2 this is 09:00 two days before today.
            var day = DateTime.Now.Date.AddDays(-this.olderDay).AddHours(9);
            // Both inserts go to index 0. The user message goes in first and is then pushed down
            // by the bot message, so the pair reads bot at 09:00, then user at 09:01, ahead of
            // everything already in the list.
            this.Messages.Insert(0, new TextMessage { Author = this.CurrentUser, Text = $"See you on {day:dddd}.", DateTime = day.AddMinutes(1) });
            this.Messages.Insert(0, new TextMessage { Author = this.Bot, Text = $"Hello from {day:dd MMMM}.", DateTime = day });
            this.olderDay++;
            this.IsLazyLoading = false;
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters pass no argument.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string name = null) =>
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
