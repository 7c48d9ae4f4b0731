/*
 * Shows a chat's messages as a list and keeps the list scrolled, grouped and synchronized with the
 * host chat. The constructor binds the list to the chat's Messages and hooks display, tap, swipe
 * and Loaded events. On Loaded, SetupLoadMore runs once: it sets the initial scroll, subscribes to
 * scrolling and wires the header row, whose visibility or a scroll to the top then runs the chat's
 * load-more command. Changes to the displayed messages are copied back into a user-supplied
 * ItemsSource through ItemsSourceConverter, and new or reset items scroll the chat to the bottom.
 * Row indexes reserve row 0 for the load-more row unless LoadMoreBehavior is None.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Syncfusion.Maui.Chat.Helpers;
using Syncfusion.Maui.Chat.Internals;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.DataSource;
using Syncfusion.Maui.GridCommon.ScrollAxis;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.ListView.Helpers;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Rectangle = Microsoft.Maui.Graphics.Rect;
using Thickness = Microsoft.Maui.Thickness;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// <see cref="ChatListView"/> inherits <see cref="SfListView"/>.
    /// This class represents the ListView in <see cref="SfChat"/>.
    /// </summary>
    internal class ChatListView : SfListView
    {
        #region Fields

        /// <summary>
        /// Owning chat, set by the constructor; most handlers dereference it with ! and so rely on
        /// it being present.
        /// </summary>
        internal SfChat? Chat;
        /// <summary>
        /// Row axis of the visual container; OnScrolled reads its first and last visible line
        /// indexes from it. Reassigned at load on iOS and MacCatalyst.
        /// </summary>
        internal ScrollAxisBase? ScrollRows;
        /// <summary>
        /// Snapshot of the container's total extent, refreshed in RaiseLoadMoreCommand just before
        /// the load-more command can run.
        /// </summary>
        internal double TotalExtent;
        /// <summary>
        /// Makes SetupLoadMore run only once, even if Loaded is raised again, so Scrolled is not
        /// subscribed twice.
        /// </summary>
        bool isLoadMoreInitialized;
        /// <summary>
        /// False at start and whenever OnScrolled sees the last row visible, true after any other
        /// scroll; while it is false, a height change re-anchors the list on its last item.
        /// </summary>
        bool isScrolledToBottom;
        VisualContainer? container;
        /// <summary>
        /// Header row of the visual container, null until WireHeaderItemEvent finds it; its
        /// IsVisible value decides automatic load more.
        /// </summary>
        ListViewHeaderItem? headerItem;
        /// <summary>
        /// Overwritten each time the button form of the load-more template builds its content, so
        /// it and LoadMoreLabel point at the most recent instance.
        /// </summary>
        SfBorder? loadMoreBorder;
        internal Label? LoadMoreLabel;
        internal double ImageMessageWidth;
        internal double ImageMessageHeight;
        /// <summary>
        /// Assigned in SetupLoadMore; its Scrolled event drives OnScrolled.
        /// </summary>
        internal ListViewScrollView ScrollView;

        #endregion

        #region Constructor

        internal ChatListView(SfChat chat)
        {
            isLoadMoreInitialized = false;
            isScrolledToBottom = false;
            Chat = chat;
            this.Background = Colors.Transparent;
            // Only the top edge gets spacing, so each item is separated from the one above it by
            // the chat's MessageSpacing.
            this.ItemSpacing = new Thickness(0, Chat.MessageSpacing, 0, 0);
            this.AutoFitMode = AutoFitMode.DynamicHeight;
            this.IsStickyFooter = true;
            this.SelectionMode = Syncfusion.Maui.ListView.SelectionMode.None;
            this.ScrollBarVisibility = ScrollBarVisibility.Never;
            this.MouseHoverColor = Colors.Transparent;
            this.RippleColor = Colors.Transparent;

            // The binding has a Source and no path, so ItemsSource becomes the Messages collection
            // itself.
            this.SetBinding(ItemsSourceProperty, new Binding() { Source = chat.Messages });
            // This subscription drives both the copy back into ItemsSource and the automatic
            // scrolling to the bottom.
            DataSource.DisplayItems.CollectionChanged += OnDisplayItemsCollectionChanged;
            ItemTapped += OnChatListViewItemTapped;
            ItemDoubleTapped += OnChatListViewItemDoubleTapped;
            ItemLongPress += OnChatListViewItemLongPress;
            // Live data shaping lets added items be sorted and grouped as they arrive, which the
            // day grouping depends on.
            DataSource.LiveDataUpdateMode = LiveDataUpdateMode.AllowDataShaping;
            Swiping += OnChatListViewSwiping;
            SwipeStarting += OnChatListViewSwipeStarting;
            SwipeEnded += OnChatListViewSwipeEnded;
            Loaded += OnListViewLoaded;
            // Fetched here so ScrollRows is usable before load; the Loaded handler fetches it
            // again on Apple platforms.
            container = this.GetVisualContainer();
            ScrollRows = container!.ScrollRows;
        }

        #endregion

        #region Override Properties

        internal override bool IsViewLoaded
        {
            get { return base.IsViewLoaded; }

            // Only true is passed through, and only once the chat itself is loaded; false, or true
            // before the chat loads, is ignored.
            set
            {
                if (value && Chat != null && Chat.IsViewLoaded)
                    base.IsViewLoaded = value;
            }
        }

        #endregion
        
        #region Internal Methods

        /// <summary>
        /// When canGroup is true, adds a day grouping and a DateTime sort; when false, clears every
        /// sort and group descriptor.
        /// </summary>
        internal void GroupChatMessagesByDay(bool canGroup)
        {
            if (canGroup)
            {
                IsStickyGroupHeader = Chat!.StickyTimeBreak;
                DataSource.GroupDescriptors.Add(new GroupDescriptor()
                {
                    PropertyName = "DateTime",
                    KeySelector = (object obj) =>
                    {
                        var details = (obj as MessageBase)!;
                        // Keys are unpadded day/month/year text, so any time on 5 March 2024 gives
                        // "5/3/2024" and each calendar day forms one group. The cast assumes every
                        // item derives from MessageBase.
                        return (details.DateTime.Day.ToString() + "/" + details.DateTime.Month.ToString() + "/" + details.DateTime.Year.ToString());
                    }
                });
                GroupHeaderTemplate = new TimeBreakTemplateSelector(Chat);
                // The sort uses CustomSortComparer instead of the default comparison of the
                // DateTime property.
                DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = "DateTime", Comparer = new CustomSortComparer() });
            }
            else
            {
                DataSource.SortDescriptors.Clear();
                DataSource.GroupDescriptors.Clear();
            }
        }

        internal void InitLoadMoreTop()
        {
            // Wires the header only when a header template exists, the container has realized
            // children and no header is wired yet, so PropertyChanged is never subscribed twice.
            if (HeaderTemplate != null)
            {
                if (container!.Children.Count > 0)
                {
                    if (headerItem == null)
                        WireHeaderItemEvent();
                }
            }
        }

        /// <summary>
        /// The header form shows only a spinner while IsLazyLoading is true. The other form shows a
        /// rounded Load More button while IsLazyLoading is false and swaps it for a spinner while
        /// loading.
        /// </summary>
        internal DataTemplate CreateLoadMoreTemplate(bool isHeader = false)
        {
            if (isHeader)
            {
                return new DataTemplate(() =>
                {
                    SfGrid grid = new SfGrid()
                    {
                        Padding = new Thickness(0, 16, 0, 16),
                    };
                    ListViewLoadMoreIndicator indicator = new ListViewLoadMoreIndicator()
                    {
                        HeightRequest = 36,
                        WidthRequest = 36
                    };
                    indicator.SetBinding(ActivityIndicator.ColorProperty, new Binding("LoadMoreIndicatorColor", source: this.Chat!.ChatStyle));
                    // Both spinner bindings read IsLazyLoading from this list, so the spinner runs
                    // and shows only during loading.
                    indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsLazyLoading", source: this));
                    indicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLazyLoading", source: this));
                    grid.Children.Add(indicator);
                    return grid;
                });
            }
            else
            {
                return new DataTemplate(() =>
                {
                    SfGrid grid = new SfGrid();
                    loadMoreBorder = new SfBorder()
                    {
                        WidthRequest = 210,
                        HeightRequest = 40,
                        StrokeThickness = 1
                    };
                    loadMoreBorder.StrokeShape = new RoundRectangle() { CornerRadius = 49 };
                    LoadMoreLabel = new SfLabel()
                    {
                        Text = SfChatResources.GetLocalizedString("Load More"),
                        FontSize = 14,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        FontAttributes = FontAttributes.Bold,
                        CharacterSpacing = 0.1
                    };
                    LoadMoreLabel.SetBinding(Label.TextColorProperty, new Binding("LoadMoreTextColor", source: this.Chat!.ChatStyle));
                    loadMoreBorder.SetBinding(VisualElement.BackgroundProperty, new Binding("LoadMoreBackground", source: this.Chat!.ChatStyle));
                    loadMoreBorder.SetBinding(Border.StrokeProperty, new Binding("LoadMoreStroke", source: this.Chat!.ChatStyle));
                    loadMoreBorder.Content = LoadMoreLabel;
                    // The inverse converter hides the button and label exactly when the spinner
                    // bound below becomes visible, so only one is shown at a time.
                    loadMoreBorder.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLazyLoading", converter: new InverseBoolConverter(), source: this));
                    LoadMoreLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLazyLoading", converter: new InverseBoolConverter(), source: this));
                    ListViewLoadMoreIndicator indicator = new ListViewLoadMoreIndicator()
                    {
                        HeightRequest = 36,
                        WidthRequest = 36
                    };
                    indicator.SetBinding(ActivityIndicator.ColorProperty, new Binding("LoadMoreIndicatorColor", source: this.Chat!.ChatStyle));
                    indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsLazyLoading", source: this));
                    indicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLazyLoading", source: this));
                    grid.Children.Add(loadMoreBorder);
                    grid.Children.Add(indicator);
                    SemanticProperties.SetDescription(loadMoreBorder, "Load more button");
                    SemanticProperties.SetHint(loadMoreBorder, "Double tap to load more messages");
                    return grid;
                });
            }
        }

        #endregion

        #region Overrides

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
        {
            // Reacts only to Height changes; every property change still reaches the base
            // implementation at the end.
            if (propertyName == nameof(Height))
            {
                if (Chat != null && DataSource != null)
                {
                    // Re-anchors only when auto-scroll is on, there are items and the last row was
                    // last seen visible.
                    if ((Chat?.CanAutoScrollToBottom == true) && DataSource.DisplayItems.Count > 0 && !isScrolledToBottom)
                    {
                        // With LoadMoreBehavior Auto and 10 items, the index is 1 + 9 + 0 = 10,
                        // because row 0 is the load-more row. With None and a non-sticky header
                        // template it is 0 + 9 + 1 = 10, and with None and no header it is 9.
                        int scrollIndex = (Chat?.LoadMoreBehavior == LoadMoreOption.None ? 0 : 1) + (DataSource.DisplayItems.Count - 1) +
                            (Chat?.LoadMoreBehavior == LoadMoreOption.None && this.HeaderTemplate != null
                             && IsStickyHeader == false ? 1 : 0);

                        ItemsLayout.ScrollIndex = scrollIndex;
                        ItemsLayout.ScrollToPosition = ScrollToPosition.End;
                        // The jump is not animated.
                        ItemsLayout.DisableAnimaion = true;
                    }
                }
            }
            base.OnPropertyChanged(propertyName);
        }

        #endregion

        #region Private methods

        private void SetupLoadMore()
        {
            if (!isLoadMoreInitialized)
            {
                isLoadMoreInitialized = true;
                // Sets the initial position before Scrolled is subscribed and the header is wired.
                ScrollListViewOnInitialLoading();
                ScrollView = this.GetScrollView();
                ScrollView.Scrolled += OnScrolled;
                InitLoadMoreTop();
            }
        }

        private void ScrollListViewOnInitialLoading()
        {
            LinearLayout? linearLayout = ItemsLayout as LinearLayout;
            if (Chat!.CanAutoScrollToBottom == false)
            {
                // With auto-scroll off, the first message row is shown at the top without
                // animation: row 1 when row 0 holds the load-more row, otherwise row 0.
                linearLayout!.ScrollToRowIndex(Chat.LoadMoreBehavior == LoadMoreOption.None ? 0 : 1, ScrollToPosition.Start, false);
            }
        }

        private void LoadMoreOnTop()
        {
            // The command runs only if it exists and CanExecute accepts LoadMoreCommandParameter.
            if (LoadMoreCommand != null && LoadMoreCommand.CanExecute(LoadMoreCommandParameter))
            {
                LoadMoreCommand.Execute(LoadMoreCommandParameter);
            }
        }

        private void OnDisplayItemsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        if (Chat!.CanAutoScrollToBottom)
                        {
                            if (e.NewItems != null)
                            {
                                foreach (object? item in e.NewItems)
                                {
                                    ITextMessage? message = item as ITextMessage;
                                    // message is non-null only when the item implements
                                    // ITextMessage as well as IImageMessage. An image sent by the
                                    // current user with no text takes the editor's pending text as
                                    // its text, and the editor is emptied.
                                    if (item is IImageMessage && message?.Author == Chat.CurrentUser && string.IsNullOrEmpty(message.Text)
                                        && !string.IsNullOrEmpty(Chat.Editor!.Text))
                                    {
                                        message!.Text = Chat.Editor.Text;
                                        Chat.Editor.Text = string.Empty;
                                    }

                                    // Runs once for each added item, and is skipped while the chat
                                    // is lazy loading.
                                    if (!Chat.IsLazyLoading)
                                    {
                                        Chat.ScrollToBottom();
                                    }
                                }
                            }
                        }

                        // Copies changes into ItemsSource only when a converter exists and the
                        // chat is not itself changing ItemsSource, so that changes started from
                        // ItemsSource do not come back as duplicates.
                        if (Chat!.ItemsSource != null && Chat!.ItemsSourceConverter != null && Chat!.isItemsSourceChanging == false)
                        {
                            Chat!.dataSource!.BeginInit();
                            if (e.NewItems != null)
                            {
                                foreach (var item in e.NewItems)
                                {
                                    IMessage? result = item as IMessage;
                                    if (result == null)
                                        continue;
                                    IList? list = Chat!.ItemsSource as IList;
                                    // Each new message gets its converted data object in Data,
                                    // which the Remove branch later uses to find the matching
                                    // ItemsSource entry. If ItemsSource is not an IList, Data is
                                    // still set but nothing is appended.
                                    object? value = Chat.ItemsSourceConverter.ConvertToData(result, Chat);
                                    result.Data = value;
                                    list?.Add(value);
                                }
                            }
                            Chat!.dataSource!.EndInit();
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        if (Chat!.ItemsSource != null && Chat!.ItemsSourceConverter != null && Chat!.isItemsSourceChanging == false)
                        {
                            Chat!.dataSource!.BeginInit();
                            if (e.OldItems != null)
                            {
                                foreach (var item in e.OldItems)
                                {
                                    MessageBase? result = item as MessageBase;
                                    // Looks up the stored Data object among the chat data source's
                                    // display items and removes that object from ItemsSource. The
                                    // ! assumes every removed item derives from MessageBase.
                                    object? targetItem = Chat.dataSource!.DisplayItems.FirstOrDefault(x => x.Equals(result!.Data));
                                    if (targetItem != null)
                                    {
                                        IList? list = Chat!.ItemsSource as IList;
                                        list?.Remove(targetItem);
                                    }
                                }
                            }
                            Chat!.dataSource!.EndInit();
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Replace:
                    {
                        if (Chat!.ItemsSource != null && Chat!.ItemsSourceConverter != null && Chat!.isItemsSourceChanging == false)
                        {
                            Chat!.dataSource!.BeginInit();
                            IList? list = Chat!.ItemsSource as IList;
                            if (e.NewItems != null)
                            {
                                // Only the first replacement item is converted, and it is written
                                // at OldStartingIndex, so replacing message 3 sets ItemsSource[3];
                                // message and ItemsSource positions must line up.
                                IMessage? result = e.NewItems[0] as IMessage;
                                object? value = Chat.ItemsSourceConverter.ConvertToData(e.NewItems[0], Chat);
                                result!.Data = value;
                                if (list != null)
                                    list[e.OldStartingIndex] = value;
                            }
                            Chat!.dataSource!.EndInit();
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Reset:
                    {
                        IList? list = Chat?.ItemsSource as IList;
                        // When Messages becomes empty while ItemsSource is a non-empty list, the
                        // list is cleared to match. If either collection still has items, the chat
                        // scrolls to the bottom unless it is lazy loading.
                        if (Chat!.ItemsSource != null && Chat!.ItemsSourceConverter != null && ((Chat.Messages?.Count == 0) && (list == null || list.Count != 0)))
                        {
                            if (list != null)
                                list.Clear();
                        }
                        else if ((Chat!.Messages?.Count > 0 || (list != null && list.Count > 0)))
                        {
                            if (!Chat.IsLazyLoading)
                            {
                                Chat.ScrollToBottom();
                            }
                        }
                        break;
                    }
            }
        }

        private void OnListViewLoaded(object? sender, ListViewLoadedEventArgs e)
        {
            // On iOS and MacCatalyst the container and its row axis are read again from the loaded
            // view before load more is set up.
            if (DeviceInfo.Platform == DevicePlatform.iOS || DeviceInfo.Platform == DevicePlatform.MacCatalyst)
            {
                container = this.GetVisualContainer();
                ScrollRows = container!.ScrollRows;
            }
            SetupLoadMore();
        }
        
        private void OnHeaderItemPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Fires on both showing and hiding; RaiseLoadMoreCommand checks IsVisible, so only
            // showing the header can load more.
            if (e.PropertyName == nameof(VisualElement.IsVisible))
            {
                RaiseLoadMoreCommand();
            }
        }

        private void RaiseLoadMoreCommand()
        {
            // Requires headerItem to be wired already, because it is dereferenced below. Only Auto
            // and AutoOnScroll load automatically.
            TotalExtent = base.VisualContainer.TotalExtent;
            if ((Chat!.LoadMoreBehavior == LoadMoreOption.Auto || Chat!.LoadMoreBehavior == LoadMoreOption.AutoOnScroll) && headerItem!.IsVisible)
            {
                LoadMoreOnTop();
            }
        }

        private void WireHeaderItemEvent()
        {
            // Takes the first container child whose runtime type name contains "header" in any
            // letter case; the result is null if no child matches or the match is not a
            // ListViewHeaderItem.
            headerItem = container!.Children.FirstOrDefault(x => x.GetType().ToString().ToLower().Contains("header")) as ListViewHeaderItem;

            if (headerItem != null)
            {
                // A header that is already visible raises no IsVisible change, so loading is
                // started here directly.
                if (headerItem.IsVisible && (Chat!.LoadMoreBehavior == LoadMoreOption.Auto || Chat!.LoadMoreBehavior == LoadMoreOption.AutoOnScroll))
                {
                    RaiseLoadMoreCommand();
                }
                headerItem.PropertyChanged += OnHeaderItemPropertyChanged;
            }
        }

        private void OnScrolled(object? sender, ScrolledEventArgs e)
        {
            // Example with LoadMoreBehavior Auto, no footer template and 20 items: headerLine is 1
            // and lastBodyLine is 20 + 0 + 0 + 1 = 21, so the bottom is reached when
            // LastBodyVisibleLineIndex is 20.
            int lastVisibleBodyLine = ScrollRows!.LastBodyVisibleLineIndex, firstBodyLine = ScrollRows.ScrollLineIndex;
            int headerLine = Chat!.LoadMoreBehavior == LoadMoreOption.None ? 0 : 1;
            int headerTemplateLine = Chat!.LoadMoreBehavior == LoadMoreOption.None && this.HeaderTemplate != null
                         && IsStickyHeader == false ? 1 : 0;
            int footerLine = this.FooterTemplate != null && IsStickyFooter == false ? 1 : 0;
            int lastBodyLine = DataSource.DisplayItems.Count + headerTemplateLine + footerLine + headerLine;
            
            if (firstBodyLine == 0 && this.headerItem == null && (Chat!.LoadMoreBehavior == LoadMoreOption.Auto || Chat!.LoadMoreBehavior == LoadMoreOption.AutoOnScroll))
            {
                WireHeaderItemEvent();
                if (this.headerItem != null && headerItem!.IsVisible)
                {
                    RaiseLoadMoreCommand();
                }
            }
            // The first flag passed to the chat marks the last row as visible and the second marks
            // the first message row at the top. Bottom is checked first, so a list that fits
            // entirely on screen reports the bottom.
            if (lastVisibleBodyLine == lastBodyLine - 1)
            {
                isScrolledToBottom = false;
                Chat?.RaiseChatScrolledEvent(true, false, e);
            }
            else if (firstBodyLine == headerLine)
            {
                isScrolledToBottom = true;
                Chat?.RaiseChatScrolledEvent(false, true, e);
            }
            else
            {
                isScrolledToBottom = true;
                Chat?.RaiseChatScrolledEvent(false, false, e);
            }
        }

        private void OnChatListViewItemLongPress(object? sender, ItemLongPressEventArgs e)
        {
            // Only message rows are forwarded; header, footer and group rows are ignored.
            if (e.ItemType == ItemType.Record)
            {
                this.Chat!.RaiseMessageLongPressed(e.DataItem, e.Position);
            }
        }

        private void OnChatListViewItemDoubleTapped(object? sender, ItemDoubleTappedEventArgs e)
        {
            if (e.ItemType == ItemType.Record)
            {
                Chat!.RaiseMessageDoubleTapped(e);
            }
        }

        private void OnChatListViewItemTapped(object? sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
        {
            Chat!.ShouldRetainFocusInEditor = true;

            // Tapping the list closes the keyboard and unfocuses the typing area unless the chat
            // keeps the keyboard always shown.
            if (!Chat.ShowKeyboardAlways && Chat.FooterView!.TypingArea!.IsFocused)
            {
                Chat!.FooterView!.TypingArea!.HideKeyboardFromWindow();
                Chat!.FooterView!.TypingArea!.Unfocus();
            }

            if (e.ItemType == ItemType.Record)
            {
                Chat!.RaiseMessageTapped(e.DataItem, e.Position);
            }
        }

        private void OnChatListViewSwiping(object? sender, SwipingEventArgs e)
        {
            // The swipe handlers pass the list's swipe events unchanged to the chat's matching
            // message swipe events.
            Chat!.RaiseMessageSwipingEvent(e);
        }

        private void OnChatListViewSwipeStarting(object? sender, SwipeStartingEventArgs e)
        {
            Chat!.RaiseMessageSwipeStartedEvent(e);
        }

        private void OnChatListViewSwipeEnded(object? sender, SwipeEndedEventArgs e)
        {
            Chat!.RaiseMessageSwipeEndedEvent(e);
        }

        #endregion

    }
}
