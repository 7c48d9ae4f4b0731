namespace elvotor.Controls
{
    // The app's search bar: a SearchBar that raises SearchbarTextChanged as the text changes and SearchPressed on the keyboard's search action.
    public class DefaultSearchBar : SearchBar
    {
        public event EventHandler<TextChangedEventArgs> SearchbarTextChanged;
        public event EventHandler SearchPressed;

        public DefaultSearchBar()
        {
            TextChanged += (sender, e) => SearchbarTextChanged?.Invoke(this, e);
            SearchButtonPressed += (sender, e) => SearchPressed?.Invoke(this, e);
        }
    }
}
