/*
 * Wraps a titled carousel as a reusable view. Its two bindable properties push each new value
 * straight into the titleText label and the carousel control through change callbacks. Item
 * selection on the inner carousel is passed outward as the OnCarouselItemTapped event.
 */
namespace elvotor.ViewModel;

using System.Collections.Generic;
using Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CarouselViewCell : ContentView
{
    #region Bindable Properties

    /// <summary>
    /// The change callback runs only when the stored value changes, so assigning an empty title to
    /// a new cell leaves titleText untouched.
    /// </summary>
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(CarouselViewCell), string.Empty, BindingMode.OneWay, null, TitleTextPropertyChanged);

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set
        {
            SetValue(TitleProperty, value);
            OnPropertyChanged();
        }
    }

    static void TitleTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is CarouselViewCell item)
            item.titleText.Text = (string)newValue;
    }

    public static readonly BindableProperty DataProperty = BindableProperty.Create(nameof(ItemSource), typeof(IEnumerable<object>), typeof(CarouselViewCell), null, BindingMode.OneWay, null, DataPropertyChanged);

    public IEnumerable<object> ItemSource
    {
        get => (IEnumerable<object>)GetValue(DataProperty);
        set
        {
            SetValue(DataProperty, value);
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The same sequence object is handed to the carousel, so a collection that raises change
    /// notifications keeps updating it without this property being set again.
    /// </summary>
    static void DataPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is CarouselViewCell item)
            item.carousel.ItemsSource = (IEnumerable<object>)newValue;
    }

    #endregion

    #region EventHandlers

    public event EventHandler? OnCarouselItemTapped;

    /// <summary>
    /// The sender is the inner control, not this cell.
    /// </summary>
    void carousel_ItemSelected(object? sender, EventArgs e)
    {
        OnCarouselItemTapped?.Invoke(sender, e);
    }

    #endregion

    #region Constructor

    public CarouselViewCell()
    {
        InitializeComponent();
    }

    #endregion
}
