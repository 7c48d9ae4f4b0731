namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Chooses the template for the date separator rows that appear between groups of chat
    /// messages.
    /// </summary>
    internal class TimeBreakTemplateSelector : DataTemplateSelector
    {
        #region Constructor
        /// <summary>
        /// The chat whose TimeBreakTemplate, Background and ChatStyle drive every template this
        /// selector returns.
        /// </summary>
        private SfChat? chat;

        public TimeBreakTemplateSelector(SfChat chat)
        {
            this.chat = chat;
        }
        #endregion

        #region Methods

        /// <summary>
        /// A user-set TimeBreakTemplate takes priority. Otherwise a built-in separator is created
        /// from the group key, which is a date string.
        /// </summary>
        protected override DataTemplate? OnSelectTemplate(object item, BindableObject container)
        {
            if (this.chat!.TimeBreakTemplate != null)
            {
               // A nested selector is asked to choose per item, so user selectors still get the
               // item and container.
               if(this.chat.TimeBreakTemplate is DataTemplateSelector)
                {
                    return (this.chat.TimeBreakTemplate as DataTemplateSelector)?.SelectTemplate(item, container);
                }
                else
                {
                    return this.chat.TimeBreakTemplate;
                }
            }
            else
            {
                // The factory runs each time the template is instantiated, so the date text and
                // the "Today" check are worked out at that moment.
                return new DataTemplate(() =>
                {
                    // The item is expected to be a GroupResult. Its Key is formatted as
                    // day/month/year without leading zeros.
                    var groupResult = item as Syncfusion.Maui.DataSource.Extensions.GroupResult;
                    var strDate = groupResult!.Key.ToString();
                    // ParseExact with the invariant culture accepts only that "d/M/yyyy" shape.
                    // Any other key text throws a FormatException.
                    var date = DateTime.ParseExact(strDate!, "d/M/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    // The displayed form uses a two-digit day, the full month name and a
                    // four-digit year.
                    var formattedDate = $"{date:dd MMMM yyyy}";

                    var grid = new Helpers.SfGrid() { Padding = new Thickness(0, 8, 0, 8) };
                    // To set Background to grid here.
                    grid.SetBinding(VisualElement.BackgroundProperty, new Binding("Background", source: this.chat));
                    // The star, auto and star columns center the date pill. The two side lines
                    // share the leftover width equally.
                    grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                    grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

                    // Each line is inset from the outer edge of the view: 60 on Android and iOS,
                    // 132 on other platforms. The right line mirrors this on its right side.
                    var leftViewLine = new Helpers.SfStackLayout() { HeightRequest = 1, Margin = (DeviceInfo.Platform == DevicePlatform.Android || DeviceInfo.Platform == DevicePlatform.iOS) ? new Thickness(60, 0, 0, 0) : new Thickness(132, 0, 0, 0) };
                    leftViewLine.SetBinding(VisualElement.BackgroundProperty, new Binding("TimeBreakViewStroke", source: this.chat.ChatStyle));
                    var rightViewLine = new Helpers.SfStackLayout() { HeightRequest = 1, Margin = (DeviceInfo.Platform == DevicePlatform.Android || DeviceInfo.Platform == DevicePlatform.iOS) ? new Thickness(0, 0, 60, 0) : new Thickness(0, 0, 132, 0) };
                    rightViewLine.SetBinding(VisualElement.BackgroundProperty, new Binding("TimeBreakViewStroke", source: this.chat.ChatStyle));
                    var labelView = new Helpers.SfBorder()
                    {
                        StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle() { CornerRadius = 25 },
                        StrokeThickness = 1,
                        HeightRequest = 24
                    };

                    var label = new Helpers.SfLabel()
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        Padding = new Thickness(12, 0, 12, 0),
                        CharacterSpacing = 0.5,
                        Margin = new Thickness(8, 0, 8, 0),
                        BackgroundColor = Colors.Transparent
                    };

                    // Compared against the local current date, so a group for the current day
                    // shows the localized "Today" text instead of the formatted date.
                    if (date.Date == DateTime.Now.Date)
                    {
                        label.Text = SfChatResources.GetLocalizedString("Today");
                    }
                    else
                    {
                        label.Text = formattedDate;
                    }

                    labelView.Content = label;
                    Grid.SetColumn(leftViewLine, 0);
                    Grid.SetColumn(labelView, 1);
                    Grid.SetColumn(rightViewLine, 2);

                    grid.Children.Add(leftViewLine);
                    grid.Children.Add(labelView);
                    grid.Children.Add(rightViewLine);

                    // The bindings point at ChatStyle, so changes to its time-break properties
                    // restyle existing separators without rebuilding them.
                    labelView.SetBinding(VisualElement.BackgroundProperty, new Binding("TimeBreakViewBackground", source: this.chat.ChatStyle));
                    labelView.SetBinding(Border.StrokeProperty, new Binding("TimeBreakViewStroke", source: this.chat.ChatStyle));
                    label.SetBinding(Label.TextColorProperty, new Binding("TimeBreakViewTextColor", source: this.chat.ChatStyle));
                    label.SetBinding(Label.FontAttributesProperty, new Binding("TimeBreakViewFontAttributes", source: this.chat.ChatStyle));
                    label.SetBinding(Label.FontSizeProperty, new Binding("TimeBreakViewFontSize", source: this.chat.ChatStyle));
                    label.SetBinding(Label.FontFamilyProperty, new Binding("TimeBreakViewFontFamily", source: this.chat.ChatStyle));
                    // This keeps the label itself transparent, so the bound background of the
                    // surrounding border shows through.
                    label.BackgroundColor = Microsoft.Maui.Graphics.Colors.Transparent;
                    return grid;
                });
            }
        }
        #endregion
    }
    /// <summary>
    /// Orders chat messages by their DateTime and date groups by their parsed key, following
    /// SortDirection.
    /// </summary>
    internal class CustomSortComparer : IComparer<object>
    {
        #region Properties

        public System.ComponentModel.ListSortDirection SortDirection { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Both arguments are expected to be the same kind as x. A y of another type would be null
        /// after the cast.
        /// </summary>
        public int Compare(object? x, object? y)
        {
            // If x is neither a message nor a group, both values stay MaxValue and the result is
            // 0.
            DateTime dateTime1 = DateTime.MaxValue;
            DateTime dateTime2 = DateTime.MaxValue;
            if (x is MessageBase)
            {
                var messageBase = y as MessageBase;
                dateTime1 = ((MessageBase)x)!.DateTime;
                dateTime2 = messageBase!.DateTime;
            }
            else if (x is Syncfusion.Maui.DataSource.Extensions.GroupResult)
            {
                var groupResult = y as Syncfusion.Maui.DataSource.Extensions.GroupResult;
                dateTime1 = DateTime.ParseExact(((Syncfusion.Maui.DataSource.Extensions.GroupResult)x)!.Key.ToString()!, "d/M/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                dateTime2 = DateTime.ParseExact(groupResult!.Key.ToString()!, "d/M/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            }

            // With x later than y, Ascending returns 1 and puts x after y. Descending returns -1
            // and puts it first, so the newest comes first.
            if (DateTime.Compare(dateTime1, dateTime2) > 0)
            {
                return SortDirection == System.ComponentModel.ListSortDirection.Ascending ? 1 : -1;
            }
            else if (DateTime.Compare(dateTime1, dateTime2) < 0)
            {
                return SortDirection == System.ComponentModel.ListSortDirection.Ascending ? -1 : 1;
            }

            // Equal timestamps or equal group dates compare as equal, leaving their relative order
            // to the sort itself.
            return 0;
        }
        #endregion
    }
}
