// Stands in for Syncfusion.Maui.Popup's SfPopup: while open, its content is shown as a modal page over the current one.
namespace Syncfusion.Maui.Popup
{
    public enum PopupAutoSizeMode { None, Width, Height, Both }

    public enum PopupRelativePosition { AlignTop, AlignBottom, AlignToLeftOf, AlignToRightOf, AlignTopLeft, AlignTopRight, AlignBottomLeft, AlignBottomRight }

    public class PopupStyle
    {
        public double CornerRadius { get; set; }
        public bool HasShadow { get; set; }
    }

    public class SfPopup : ContentView
    {
        ContentPage page;
        bool isOpen;

        public bool ShowHeader { get; set; } = true;
        public string HeaderTitle { get; set; }
        /// <summary>
        /// AutoSizeMode, RelativeView, RelativePosition, ShowOverlayAlways, PopupStyle and
        /// ShowHeader are kept but never read in this stub, which always shows a full modal page,
        /// unlike Syncfusion, which sizes, places and styles the popup with them.
        /// </summary>
        public PopupAutoSizeMode AutoSizeMode { get; set; }
        public View RelativeView { get; set; }
        public PopupRelativePosition RelativePosition { get; set; }
        public bool ShowOverlayAlways { get; set; } = true;
        public PopupStyle PopupStyle { get; set; } = new PopupStyle();
        public DataTemplate ContentTemplate { get; set; }

        public event EventHandler Opened;
        public event EventHandler Closed;

        public bool IsOpen
        {
            get => isOpen;
            set
            {
                if (isOpen == value)
                    return;
                isOpen = value;
                if (value)
                    Open();
                else
                    Close();
            }
        }

        async void Open()
        {
            var content = ContentTemplate?.CreateContent();
            var view = content is ViewCell cell ? cell.View : content as View ?? Content;
            if (view?.Parent is ContentPage oldPage)
                oldPage.Content = null;
            page = new ContentPage { Title = HeaderTitle, Content = view };
            var navigation = Application.Current?.Windows.FirstOrDefault()?.Page?.Navigation;
            if (navigation != null)
                await navigation.PushModalAsync(page);
            Opened?.Invoke(this, EventArgs.Empty);
        }

        async void Close()
        {
            var navigation = Application.Current?.Windows.FirstOrDefault()?.Page?.Navigation;
            if (page != null && navigation != null && navigation.ModalStack.Contains(page))
                await navigation.PopModalAsync();
            page = null;
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }
}
