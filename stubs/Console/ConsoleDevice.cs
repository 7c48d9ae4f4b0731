// Stand-in for the phone itself: shows the app's current page on the console and takes a user's commands (tap, type, send, swipe, back, tab, menu, answer...).
using System.Text;
using Microsoft.Maui.Controls;

namespace StandIn.Device
{
    /// <summary>
    /// The console device. <see cref="Run"/> reads one command a line and prints the page after each;
    /// tests use the same actions as methods (Tap, Type, Send, Swipe, Refresh, Back, Tab, Menu, Answer) and read <see cref="Screen"/>.
    /// </summary>
    public sealed class ConsoleDevice
    {
        readonly Dictionary<string, ScreenPart> handles = new(StringComparer.OrdinalIgnoreCase);

        public ConsoleDevice(Application app = null)
        {
            App = app ?? Application.Current ?? throw new InvalidOperationException("There is no application to show.");
            UiLoop.Main.Attach();
        }

        public Application App { get; }
        public Window Window => App.Windows.FirstOrDefault();
        /// <summary>The page a user sees (top of the navigation and modal stacks, the Shell's current tab).</summary>
        public Page CurrentPage => Window?.CurrentPage;
        /// <summary>Browser, share and error reports, as printed.</summary>
        public IReadOnlyList<string> Reports { get { lock (DeviceLog.Lines) return DeviceLog.Lines.ToList(); } }

        /// <summary>Opens the app's window (its page appears, then OnStart) and runs until idle.</summary>
        public ConsoleDevice Start()
        {
            Invoke(() => { if (Window == null) App.OpenWindow(); });
            return this;
        }

        /// <summary>Runs posted work and started async work until idle (see UiLoop.IdleCap).</summary>
        public void RunUntilIdle() => UiLoop.Main.RunUntilIdle();

        /// <summary>Runs an action on the UI loop as a user's input, then until idle.</summary>
        public void Invoke(Action action)
        {
            UiLoop.Main.Attach();
            UiLoop.Main.Post(_ => action(), null);
            RunUntilIdle();
        }

        public void Tap(string handle) => Act(handle, a => a.Tap, "tap", f => f());
        public void Type(string handle, string text) => Act(handle, a => a.Type, "type in", f => f(text));
        public void Send(string handle) => Act(handle, a => a.Send, "send", f => f());
        public void Swipe(string handle) => Act(handle, a => a.Swipe, "swipe", f => f());
        public void Refresh(string handle) => Act(handle, a => a.Refresh, "refresh", f => f());
        public void DoubleTap(string handle) => Act(handle, a => a.DoubleTap, "double-tap", f => f());
        public void Hold(string handle) => Act(handle, a => a.Hold, "hold (long-press)", f => f());

        void Act<T>(string handle, Func<ConsoleAction, T> pick, string verb, Action<T> run) where T : Delegate
        {
            Screen();
            if (!handles.TryGetValue(handle?.Trim() ?? "", out var part)) throw new ArgumentException($"no element \"{handle}\" on the screen");
            var f = pick(part.Action) ?? throw new ArgumentException($"can not {verb} \"{handle}\"");
            Invoke(() => run(f));
        }

        /// <summary>Answers the open alert or prompt (the newest): a button's text, or the prompt's text.</summary>
        public void Answer(string text)
        {
            var d = Dialog.Open.LastOrDefault() ?? throw new ArgumentException("no alert is open");
            UiLoop.Main.Attach();
            d.Answer(text);
            RunUntilIdle();
        }

        /// <summary>The back button: the page may handle it, else the top modal page or navigation page is popped.</summary>
        public void Back() => Invoke(() =>
        {
            var w = Window;
            if (w == null) return;
            var top = w.ModalPages.LastOrDefault();
            if (top != null) { if (!top.SendBackButtonPressed()) w.Navigation.PopModalAsync(); return; }
            // On Android, back with nothing left to pop leaves the app. This stub only prints a
            // report.
            if (w.Page?.SendBackButtonPressed() != true) DeviceLog.Report("(nothing to go back to)");
        });

        /// <summary>Selects a Shell tab by its number (from 1) or its name.</summary>
        public void Tab(string tab) => Invoke(() =>
        {
            var item = Shell?.CurrentItem ?? throw new ArgumentException("this page has no tabs");
            var sections = item.Items.Where(s => s.IsVisible).ToList();
            var section = int.TryParse(tab, out var n) && n >= 1 && n <= sections.Count ? sections[n - 1]
                : sections.FirstOrDefault(s => s.ShownName.Equals(tab?.Trim(), StringComparison.OrdinalIgnoreCase)) ?? throw new ArgumentException($"no tab \"{tab}\"");
            item.CurrentItem = section;
        });

        /// <summary>Opens (or closes) the Shell's flyout menu.</summary>
        public void Menu() => Invoke(() =>
        {
            var shell = Shell ?? throw new ArgumentException("this page has no menu");
            shell.FlyoutIsPresented = !shell.FlyoutIsPresented;
        });

        Shell Shell => Window?.VisiblePages.OfType<Shell>().LastOrDefault();

        /// <summary>The current page as text, as a user sees it (also fixes the handles the actions take).</summary>
        public string Screen()
        {
            handles.Clear();
            var b = new ScreenBuilder();
            var page = CurrentPage;
            var shell = Shell;
            if (page == null) b.Text("(no page)");
            else
            {
                var nav = Window.VisiblePages.OfType<NavigationPage>().LastOrDefault();
                var barShown = nav != null ? NavigationPage.GetHasNavigationBar(page) : shell != null && Shell.GetNavBarIsVisible(page);
                var canGoBack = Window.ModalPages.Count > 0 || nav?.Stack.Pages.Count > 1 || shell?.CurrentItem?.CurrentItem?.Stack.Pages.Count > 0;
                if (barShown)
                {
                    var titleView = (nav != null ? NavigationPage.GetTitleView(page) : null) ?? (shell != null ? Shell.GetTitleView(page) : null);
                    b.Text($"=== {(canGoBack ? "< " : "")}{page.Title} ===");
                    if (titleView != null) b.View(titleView);
                    foreach (var t in page.ToolbarItems)
                        b.Text("(toolbar) " + (t.Text ?? ScreenBuilder.ImageName(t.IconImageSource)), new ConsoleAction { Tap = t.OnClicked }, t);
                }
                else b.Text($"=== {page.Title} ===");
                b.View(page switch { ContentPage cp => cp.Content, _ => null });
                if (page is not ContentPage) foreach (var c in page.LogicalChildren.OfType<View>()) b.View(c);
                if (shell != null && shell.FlyoutIsPresented)
                {
                    b.Text("--- menu ---");
                    foreach (var item in shell.FlyoutItems)
                    {
                        b.Text(item.ShownName, new ConsoleAction { Tap = () => { shell.FlyoutIsPresented = false; shell.CurrentItem = item; } }, item is MenuShellItem m ? (Element)m.MenuItem : item);
                    }
                }
                if (shell?.CurrentItem is { } current && Shell.GetTabBarIsVisible(page) && current.Items.Count(s => s.IsVisible) > 1)
                {
                    var sections = current.Items.Where(s => s.IsVisible).ToList();
                    b.Text("--- tabs: " + string.Join(" | ", sections.Select((s, i) => $"{i + 1} {s.ShownName}{(s == current.CurrentItem ? "*" : "")}")) + " ---");
                }
            }
            foreach (var d in Dialog.Open) b.Text(d.ToString());
            AssignHandles(b.Lines);
            var sb = new StringBuilder();
            foreach (var l in b.Lines) sb.AppendLine(l.ToString());
            return sb.ToString();
        }

        // A handle is the element's x:Name, else the name of the app's own control that holds it as its only actionable element, else a number.
        void AssignHandles(IReadOnlyList<ScreenLine> lines)
        {
            var parts = lines.SelectMany(l => l.Parts).Where(p => p.Action != null).ToList();
            var counts = new Dictionary<Element, int>();
            foreach (var p in parts)
                for (var e = p.Source?.Parent; e != null && e is not Page; e = e.Parent) counts[e] = counts.GetValueOrDefault(e) + 1;
            var stubs = typeof(ConsoleDevice).Assembly;
            foreach (var p in parts)
            {
                var names = new List<string>();
                for (var e = p.Source?.Parent; e != null && e is not Page; e = e.Parent)
                    if (e.StyleId != null && e.GetType().Assembly != stubs && counts[e] == 1) { names.Add(e.StyleId); break; }
                names.Add(p.Source?.StyleId);
                p.Handle = names.FirstOrDefault(n => !string.IsNullOrEmpty(n) && !handles.ContainsKey(n) && !int.TryParse(n, out _));
                if (p.Handle != null) handles[p.Handle] = p;
            }
            int next = 1;
            foreach (var p in parts.Where(p => p.Handle == null))
            {
                while (handles.ContainsKey(next.ToString())) next++;
                p.Handle = next.ToString();
                handles[p.Handle] = p;
            }
        }

        /// <summary>Runs one command line; returns false on "quit".</summary>
        public bool Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return true;
            var sp = line.IndexOf(' ');
            var cmd = (sp < 0 ? line : line[..sp]).ToLowerInvariant();
            var rest = sp < 0 ? "" : line[(sp + 1)..].Trim();
            string Arg() { var i = rest.IndexOf(' '); return i < 0 ? rest : rest[..i]; }
            string Text() { var i = rest.IndexOf(' '); return i < 0 ? "" : rest[(i + 1)..]; }
            switch (cmd)
            {
                case "tap": Tap(rest); break;
                case "type": Type(Arg(), Text()); break;
                case "send": Send(rest); break;
                case "swipe": Swipe(rest); break;
                case "refresh": Refresh(rest); break;
                case "doubletap": DoubleTap(rest); break;
                case "hold": Hold(rest); break;
                case "back": Back(); break;
                case "tab": Tab(rest); break;
                case "menu": Menu(); break;
                case "answer": Answer(rest); break;
                case "show": RunUntilIdle(); break;
                case "quit": case "exit": return false;
                default: throw new ArgumentException($"unknown command \"{cmd}\" (tap H, type H TEXT, send H, swipe H, refresh H, doubletap H, hold H, back, tab N, menu, answer TEXT, show, quit)");
            }
            return true;
        }

        /// <summary>The console: prints the page, then reads one command a line until the input ends or "quit", printing the page after each.</summary>
        public void Run(TextReader input, TextWriter output)
        {
            var previous = DeviceLog.Output;
            DeviceLog.Output = output;
            try
            {
                if (Window == null) Start();
                output.Write(Screen());
                for (string line; (line = input.ReadLine()) != null;)
                {
                    output.WriteLine("> " + line);
                    try { if (!Execute(line)) break; }
                    catch (ArgumentException e) { output.WriteLine("? " + e.Message); continue; }
                    output.Write(Screen());
                }
                output.Flush();
            }
            finally { DeviceLog.Output = previous; }
        }
    }
}
