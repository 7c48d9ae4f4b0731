// Stand-in for the phone's screen: writes the page a user sees as text lines, giving each element a user can act on a handle.
using System.Collections;
using System.Text;
using Microsoft.Maui.Controls;

namespace StandIn.Device
{
    /// <summary>What a user can do to an element on screen.</summary>
    public sealed class ConsoleAction
    {
        public Action Tap;
        public Action<string> Type;
        public Action Send;
        public Action Swipe;
        public Action Refresh;
        public Action DoubleTap;
        public Action Hold;
    }

    /// <summary>A control that shows itself its own way on the console (e.g. a list that realizes its items).</summary>
    public interface IConsoleView
    {
        void Render(ScreenBuilder screen);
    }

    public sealed class ScreenPart
    {
        public string Text;
        public ConsoleAction Action;
        public Element Source;
        public string Handle;
    }

    public sealed class ScreenLine
    {
        public List<ScreenPart> Parts = new();
        public int Indent;
        public override string ToString()
        {
            var sb = new StringBuilder(new string(' ', Indent * 2));
            foreach (var p in Parts)
            {
                if (sb.Length > Indent * 2 && !char.IsWhiteSpace(sb[^1]) && !string.IsNullOrEmpty(p.Text ?? p.Handle)) sb.Append(' ');
                if (p.Handle != null) sb.Append('[').Append(p.Handle).Append(']').Append(string.IsNullOrEmpty(p.Text) ? "" : " ");
                sb.Append(p.Text);
            }
            return sb.ToString().TrimEnd();
        }
    }

    /// <summary>Builds the screen's lines from the element tree (visible elements only, in order).</summary>
    public sealed class ScreenBuilder
    {
        List<ScreenLine> lines = new();
        public IReadOnlyList<ScreenLine> Lines => lines;

        public void Text(string text, ConsoleAction action = null, Element source = null)
        {
            if (string.IsNullOrWhiteSpace(text) && action == null) return;
            lines.Add(new ScreenLine { Parts = { new ScreenPart { Text = text?.Trim(), Action = action, Source = source } } });
        }

        public void Line(IEnumerable<ScreenPart> parts) => lines.Add(new ScreenLine { Parts = parts.ToList() });

        /// <summary>Renders what <paramref name="build"/> adds as one unit: joined on one line when short (or <paramref name="join"/>), with the action's handle first.</summary>
        public void Block(ConsoleAction action, Element source, Action build, bool join = true)
        {
            var outer = lines;
            lines = new List<ScreenLine>();
            try { build(); }
            finally { var inner = lines; lines = outer; Add(inner, action, source, join); }
        }

        void Add(List<ScreenLine> inner, ConsoleAction action, Element source, bool join)
        {
            if (inner.Count == 0)
            {
                if (action != null) Text("(" + (source?.GetType().Name ?? "item") + ")", action, source);
                return;
            }
            if (join && inner.Count > 1 && inner.All(l => l.Indent == 0) && inner.Sum(l => l.ToString().Length) < 110)
            {
                var one = new ScreenLine();
                foreach (var l in inner)
                {
                    if (one.Parts.Count > 0) one.Parts.Add(new ScreenPart { Text = "|" });
                    one.Parts.AddRange(l.Parts);
                }
                inner = new List<ScreenLine> { one };
            }
            if (action != null)
            {
                inner[0].Parts.Insert(0, new ScreenPart { Text = "", Action = action, Source = source });
                for (int i = 1; i < inner.Count; i++) inner[i].Indent++;
            }
            lines.AddRange(inner);
        }

        /// <summary>Renders an element the way a user sees it.</summary>
        public void View(object element)
        {
            switch (element)
            {
                case null: return;
                case string s: Text(s); return;
                case VisualElement ve when !ve.IsVisible: return;
                case IConsoleView cv: cv.Render(this); return;
            }
            if (element is not Element e) { Text(element.ToString()); return; }
            var gestures = e is View v ? Gestures(v) : null;
            switch (e)
            {
                case Label l: LabelLine(l, gestures); return;
                case Button b: Text("<" + (TextOf(b) ?? "") + ">", new ConsoleAction { Tap = b.SendClicked }, b); return;
                case ImageButton ib: Text("<" + ImageName(ib.Source) + ">", new ConsoleAction { Tap = ib.SendClicked }, ib); return;
                case InputView iv: InputLine(iv); return;
                case CheckBox cb: Text(cb.IsChecked ? "[x]" : "[ ]", gestures ?? new ConsoleAction { Tap = () => { if (cb.IsEnabled) cb.IsChecked = !cb.IsChecked; } }, cb); return;
                case Image img: if (img.Source != null && !img.Source.IsEmpty || gestures != null) Text(ImageName(img.Source), gestures, img); return;
                case ActivityIndicator ai: if (ai.IsRunning) Text("(loading...)"); return;
                case ListView lv: Block(gestures, lv, () => ListViewLines(lv), false); return;
                case ItemsView iv2: Block(gestures, iv2, () => ItemsViewLines(iv2), false); return;
                case TableView tv: Block(gestures, tv, () => TableLines(tv), false); return;
                case RefreshView rv:
                    Text("(pull to refresh)", new ConsoleAction { Refresh = () => rv.IsRefreshing = true, Tap = () => rv.IsRefreshing = true }, rv);
                    Block(gestures, rv, () => View(rv.Content), false);
                    return;
            }
            var horizontal = e is HorizontalStackLayout || e is StackLayout { Orientation: StackOrientation.Horizontal };
            Block(gestures, e, () => { foreach (var c in Children(e)) View(c); }, gestures != null || horizontal);
        }

        static IEnumerable<object> Children(Element e) => e switch
        {
            Grid g => g.Children.OfType<BindableObject>().Select((c, i) => (c, i)).OrderBy(x => Grid.GetRow(x.c)).ThenBy(x => Grid.GetColumn(x.c)).ThenBy(x => x.i).Select(x => (object)x.c),
            Layout l => l.Children,
            ContentView cv => new object[] { cv.Content },
            ScrollView sv => new object[] { sv.Content },
            Border b => new object[] { b.Content },
            ViewCell vc => new object[] { vc.View },
            _ => e.LogicalChildren.Where(c => c is VisualElement),
        };

        /// <summary>The taps and swipes the view's gesture recognizers answer (null when it has none).</summary>
        public static ConsoleAction Gestures(View v) => Gestures(v, v.GestureRecognizers);

        static ConsoleAction Gestures(object sender, IList<IGestureRecognizer> recognizers)
        {
            var taps = recognizers.OfType<TapGestureRecognizer>().ToList();
            var swipes = recognizers.OfType<SwipeGestureRecognizer>().ToList();
            if (taps.Count == 0 && swipes.Count == 0) return null;
            // A tap fires the single-tap recognizers, or, when the view has none, every tap
            // recognizer, including those that need two or more taps, which MAUI fires only after
            // that many taps; a double tap fires just those that need exactly two.
            var single = taps.Where(t => t.NumberOfTapsRequired <= 1).ToList();
            var doubles = taps.Where(t => t.NumberOfTapsRequired == 2).ToList();
            return new ConsoleAction
            {
                Tap = taps.Count == 0 ? null : () => { foreach (var t in single.Count > 0 ? single : taps) t.SendTapped(sender); },
                DoubleTap = doubles.Count == 0 ? null : () => { foreach (var t in doubles) t.SendTapped(sender); },
                Swipe = swipes.Count == 0 ? null : () => { foreach (var s in swipes) s.SendSwiped(sender, s.Direction); },
            };
        }

        void LabelLine(Label l, ConsoleAction gestures)
        {
            if (l.FormattedText is { } fs && fs.Spans.Any(s => s.GestureRecognizers.Count > 0))
            {
                var parts = fs.Spans.Select(s => new ScreenPart { Text = s.ShownText, Action = Gestures(s, s.GestureRecognizers), Source = s }).ToList();
                if (gestures != null) parts.Insert(0, new ScreenPart { Text = "", Action = gestures, Source = l });
                Line(parts);
                return;
            }
            Text(l.ShownText, gestures, l);
        }

        void InputLine(InputView iv)
        {
            var kind = iv switch { SearchBar => "Search", Editor => "Editor", _ => "Entry" };
            var text = string.IsNullOrEmpty(iv.Text) ? "(" + (iv.Placeholder ?? "") + ")" : iv is Entry { IsPassword: true } ? new string('*', iv.Text.Length) : iv.Text;
            Action send = iv switch { Entry en => en.SendCompleted, SearchBar sb => sb.OnSearchButtonPressed, Editor ed => ed.SendCompleted, _ => null };
            Text(kind + ": " + text, new ConsoleAction { Tap = () => iv.Focus(), Type = iv.SendTyped, Send = send }, iv);
        }

        void ListViewLines(ListView lv)
        {
            View(lv.HeaderElement ?? (object)(lv.Header as string));
            if (lv.IsPullToRefreshEnabled) Text("(pull to refresh)", new ConsoleAction { Refresh = lv.BeginRefresh, Tap = lv.BeginRefresh }, lv);
            foreach (var (group, items) in lv.Groups())
            {
                if (group != null) View(lv.RealizeGroupHeader(group));
                foreach (var item in items)
                {
                    var cell = lv.RealizeCell(item);
                    Block(new ConsoleAction { Tap = () => lv.NotifyRowTapped(group, item), Swipe = ContextAction(cell) }, cell, () => View(cell));
                }
            }
            View(lv.FooterElement ?? (object)(lv.Footer as string));
        }

        /// <summary>
        /// Swiping a cell runs only its first context action, at once; MAUI instead shows all of
        /// the cell's context actions and runs the one the user picks.
        /// </summary>
        static Action ContextAction(Cell cell) => cell.HasContextActions ? () => cell.ContextActions.First().OnClicked() : null;

        void ItemsViewLines(ItemsView iv)
        {
            View(iv.Header);
            var any = false;
            if (iv.ItemsSource != null)
                foreach (var item in iv.ItemsSource)
                {
                    any = true;
                    var view = iv.RealizeItem(item);
                    Block(iv is SelectableItemsView s && s.SelectionMode != SelectionMode.None ? new ConsoleAction { Tap = () => s.NotifyItemTapped(item) } : null, view, () => View(view));
                }
            if (!any) View(iv.EmptyView);
            View(iv.Footer);
        }

        void TableLines(TableView tv)
        {
            foreach (var section in tv.Root ?? new TableRoot())
            {
                Text(section.Title);
                foreach (var cell in section)
                    View(cell);
            }
        }

        static string TextOf(Button b) => b.ImageSource != null && string.IsNullOrEmpty(b.Text) ? ImageName(b.ImageSource) : TextShownOf(b.Text, b.TextTransform);
        static string TextShownOf(string text, Microsoft.Maui.TextTransform t) => t == Microsoft.Maui.TextTransform.Uppercase ? text?.ToUpperInvariant() : t == Microsoft.Maui.TextTransform.Lowercase ? text?.ToLowerInvariant() : text;

        /// <summary>"[image name]": the file name or address of an image source.</summary>
        public static string ImageName(object source) => "[image " + (source switch
        {
            null => "",
            FileImageSource f => f.File,
            UriImageSource u => u.Uri?.ToString(),
            _ => source.ToString(),
        }) + "]";
    }
}
