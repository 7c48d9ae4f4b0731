// Stand-in for MAUI's pages and navigation (Page, ContentPage, NavigationPage, INavigation) and the alerts and prompts a user answers on the console.
using System.Collections.ObjectModel;
using StandIn.Device;

namespace Microsoft.Maui.Controls
{
    public interface INavigation
    {
        IReadOnlyList<Page> ModalStack { get; }
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task PushModalAsync(Page page);
        Task PushModalAsync(Page page, bool animated);
        Task<Page> PopModalAsync();
        Task<Page> PopModalAsync(bool animated);
    }

    /// <summary>A stack of pages (NavigationPage, Shell tab) whose pages are logical children of the owner.</summary>
    internal sealed class NavStack
    {
        readonly Element owner;
        readonly int root;
        internal readonly List<Page> Pages = new();
        /// <param name="root">How many pages stay when popping (a NavigationPage keeps its root; a Shell tab's content is not in its stack).</param>
        public NavStack(Element owner, int root = 1) { this.owner = owner; this.root = root; }
        public Element Owner => owner;
        public IReadOnlyList<Page> Items => Pages.AsReadOnly();
        public Page Top => Pages.Count > 0 ? Pages[^1] : null;

        public void Push(Page page)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            // Only a second push onto this same stack is refused here; MAUI's NavigationPage also
            // refuses a page that already has a parent anywhere else.
            if (Pages.Contains(page)) throw new InvalidOperationException("Page must not already have a parent.");
            Pages.Add(page);
            owner.AddLogicalChild(page);
            Window.UpdateVisible(owner);
        }

        public Page Pop()
        {
            if (Pages.Count <= root) return null;
            var page = Pages[^1];
            Pages.RemoveAt(Pages.Count - 1);
            owner.RemoveLogicalChild(page);
            Window.UpdateVisible(owner);
            UiLoop.Main.PagePopped();
            return page;
        }
    }

    /// <summary>A page's Navigation: the stack of the NavigationPage or Shell tab it is in; modal pages go to its window.</summary>
    internal sealed class PageNavigation : INavigation
    {
        readonly Element element;
        public PageNavigation(Element element) { this.element = element; }

        NavStack Stack
        {
            get
            {
                for (var e = element; e != null; e = e.Parent)
                {
                    if (e is NavigationPage np) return np.Stack;
                    if (e is ShellSection ss) return ss.Stack;
                    if (e is Shell shell) return shell.CurrentItem?.CurrentItem?.Stack;
                    if (e is Window w && w.Page != null && w.Page != element) return new PageNavigation(w.Page).Stack;
                }
                return null;
            }
        }

        NavStack Required => Stack ?? throw new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");
        Window Window => Window.Of(element) ?? Application.Current?.Windows.FirstOrDefault();

        public IReadOnlyList<Page> ModalStack => Window?.ModalPages.AsReadOnly() ?? (IReadOnlyList<Page>)Array.Empty<Page>();
        public Task PushAsync(Page page) => PushAsync(page, true);
        /// <summary>
        /// The animated argument is ignored and the returned task is already complete. In MAUI the
        /// task finishes only once the page transition is done, and that transition is animated
        /// when asked.
        /// </summary>
        public Task PushAsync(Page page, bool animated)
        {
            var stack = Required;
            stack.Push(page);
            (stack.Owner as NavigationPage)?.RaisePushed(page);
            UiLoop.Main.PagePushed();
            return Task.CompletedTask;
        }
        public Task<Page> PopAsync() => PopAsync(true);
        /// <summary>
        /// Here too animated is ignored, and the task is complete on return.
        /// </summary>
        public Task<Page> PopAsync(bool animated)
        {
            var stack = Required;
            var page = stack.Pop();
            if (page != null) (stack.Owner as NavigationPage)?.RaisePopped(page);
            return Task.FromResult(page);
        }
        public Task PushModalAsync(Page page) => PushModalAsync(page, true);
        /// <summary>
        /// The animated argument is ignored, and the modal page is handed straight to the window.
        /// </summary>
        public Task PushModalAsync(Page page, bool animated)
        {
            var w = Window ?? throw new InvalidOperationException("There is no window to show the page in.");
            w.PushModal(page);
            return Task.CompletedTask;
        }
        public Task<Page> PopModalAsync() => PopModalAsync(true);
        public Task<Page> PopModalAsync(bool animated) => Task.FromResult(Window?.PopModal());
    }

    public partial class Page : VisualElement
    {
        public static readonly BindableProperty TitleProperty = BP.Make<Page, string>(nameof(Title));
        public static readonly BindableProperty IconImageSourceProperty = BP.Make<Page, ImageSource>(nameof(IconImageSource));
        public static readonly BindableProperty IsBusyProperty = BP.Make<Page, bool>(nameof(IsBusy));
        public static readonly BindableProperty PaddingProperty = BP.Make<Page, Thickness>(nameof(Padding));

        bool hasAppeared;
        INavigation navigation;

        public Page() { ToolbarItems = new ElementCollection<ToolbarItem>(this); }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public ImageSource IconImageSource { get => (ImageSource)GetValue(IconImageSourceProperty); set => SetValue(IconImageSourceProperty, value); }
        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public IList<ToolbarItem> ToolbarItems { get; }
        public INavigation Navigation => navigation ??= new PageNavigation(this);

        public event EventHandler Appearing, Disappearing;

        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }
        protected virtual bool OnBackButtonPressed() => false;

        public void SendAppearing()
        {
            if (hasAppeared) return;
            hasAppeared = true;
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
        }

        public void SendDisappearing()
        {
            if (!hasAppeared) return;
            hasAppeared = false;
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
        }

        public bool SendBackButtonPressed() => OnBackButtonPressed();

        /// <summary>
        /// No native alert is shown, unlike MAUI. The task completes only when someone answers the
        /// Dialog through Dialog.Answer, and until then the main loop counts as waiting for the
        /// user.
        /// </summary>
        public Task DisplayAlert(string title, string message, string cancel) => Dialog.Show(new Dialog(DialogKind.Alert, title, message, null, cancel));
        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
            => Dialog.Show(new Dialog(DialogKind.Alert, title, message, accept, cancel)).ContinueWith(t => t.Result == accept, TaskContinuationOptions.ExecuteSynchronously);
        /// <summary>
        /// The keyboard argument is ignored, unlike MAUI, which gives the prompt's entry that
        /// keyboard. MaxLength is stored but Answer does not cut the typed text to it, whereas
        /// MAUI's prompt limits input to maxLength.
        /// </summary>
        public Task<string> DisplayPromptAsync(string title, string message, string accept = "OK", string cancel = "Cancel", string placeholder = null,
            int maxLength = -1, Keyboard keyboard = null, string initialValue = "")
            => Dialog.Show(new Dialog(DialogKind.Prompt, title, message, accept, cancel) { Placeholder = placeholder, InitialValue = initialValue, MaxLength = maxLength });
    }

    public partial class TemplatedPage : Page { }

    [ContentProperty(nameof(Content))]
    public partial class ContentPage : TemplatedPage
    {
        public static readonly BindableProperty ContentProperty = BP.Make<ContentPage, View>(nameof(Content), changed: ContentSlot.Changed);
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Page page) { Page = page; }
        public Page Page { get; }
    }

    public partial class NavigationPage : Page
    {
        public static readonly BindableProperty HasNavigationBarProperty = BP.Attached<NavigationPage, bool>("HasNavigationBar", true);
        public static readonly BindableProperty TitleViewProperty = BP.Attached<NavigationPage, View>("TitleView", changed: (b, o, n) => { if (n is Element e) e.Parent = (Element)b; });

        internal NavStack Stack { get; }

        public NavigationPage() { Stack = new NavStack(this); }
        public NavigationPage(Page root) : this() { Stack.Push(root); }

        public Page CurrentPage => Stack.Top;

        public event EventHandler<NavigationEventArgs> Pushed, Popped;
        internal void RaisePushed(Page p) => Pushed?.Invoke(this, new NavigationEventArgs(p));
        internal void RaisePopped(Page p) => Popped?.Invoke(this, new NavigationEventArgs(p));

        public static bool GetHasNavigationBar(BindableObject page) => (bool)page.GetValue(HasNavigationBarProperty);
        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
        public static View GetTitleView(BindableObject page) => (View)page.GetValue(TitleViewProperty);

        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage?.SendBackButtonPressed() == true) return true;
            if (Stack.Pages.Count <= 1) return false;
            Navigation.PopAsync();
            return true;
        }
    }

    public enum DialogKind { Alert, Prompt }

    /// <summary>An open alert or prompt; the user's answer (the button text, or the prompt's text) completes it.</summary>
    public sealed class Dialog
    {
        static readonly List<Dialog> open = new();
        readonly TaskCompletionSource<string> answer = new(TaskCreationOptions.RunContinuationsAsynchronously);

        public Dialog(DialogKind kind, string title, string message, string accept, string cancel)
        {
            Kind = kind; Title = title; Message = message; Accept = accept; Cancel = cancel;
        }

        public DialogKind Kind { get; }
        public string Title { get; }
        public string Message { get; }
        public string Accept { get; }
        public string Cancel { get; }
        public string Placeholder { get; init; }
        public string InitialValue { get; init; }
        public int MaxLength { get; init; } = -1;

        /// <summary>The dialogs waiting for an answer, oldest first.</summary>
        public static IReadOnlyList<Dialog> Open { get { lock (open) return open.ToList(); } }

        public IEnumerable<string> Choices => new[] { Accept, Cancel }.Where(b => b != null);

        /// <summary>Drops the open dialogs unanswered (their app is gone).</summary>
        public static void Forget() { lock (open) open.Clear(); }

        internal static Task<string> Show(Dialog d)
        {
            lock (open) open.Add(d);
            UiLoop.Main.WaitingForUser = () => Open.Count > 0;
            return d.answer.Task;
        }

        /// <summary>Answers with a button's text (an alert) or the text typed (a prompt; the cancel text cancels).</summary>
        public void Answer(string text)
        {
            text = text?.Trim() ?? "";
            string result;
            if (Kind == DialogKind.Prompt)
                result = Cancel != null && text.Equals(Cancel, StringComparison.OrdinalIgnoreCase) ? null
                    : Accept != null && text.Equals(Accept, StringComparison.OrdinalIgnoreCase) ? InitialValue ?? "" : text;
            else
            {
                result = Choices.FirstOrDefault(c => c.Equals(text, StringComparison.OrdinalIgnoreCase));
                if (result == null && text.Length == 0 && Choices.Count() == 1) result = Choices.First();
                if (result == null) throw new ArgumentException($"\"{text}\" is not one of: {string.Join(", ", Choices)}");
            }
            lock (open) open.Remove(this);
            answer.TrySetResult(result);
        }

        public override string ToString()
        {
            var head = $"[{Kind.ToString().ToLowerInvariant()}] " + string.Join(": ", new[] { Title, Message }.Where(s => !string.IsNullOrEmpty(s)));
            if (Kind == DialogKind.Prompt)
                return head + (string.IsNullOrEmpty(Placeholder) ? "" : $" ({Placeholder})") + $"  -> answer TEXT, or {Cancel}";
            return head + "  -> answer " + string.Join(" | ", Choices);
        }
    }
}
