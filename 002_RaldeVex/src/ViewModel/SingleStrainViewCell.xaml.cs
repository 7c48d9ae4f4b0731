/*
 * Displays a single strain entry. A Title value is copied straight into the titleText element by
 * its change callback. An ItemSource model becomes the view's binding context, so the bindings in
 * its markup read from that model.
 */
using elvotor.ViewModel;
using RaldeVex.AppConstants;

namespace elvotor.ViewModel;

public partial class SingleStrainViewCell : ContentView
{
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title),
            typeof(string),
            typeof(SingleStrainViewCell),
            string.Empty,
            propertyChanged: TitleTextPropertyChanged);

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set
        {
            SetValue(TitleProperty, value);
            OnPropertyChanged();
        }
    }

    private static void TitleTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = bindable as SingleStrainViewCell;
        // This callback fires only when the value actually changes, so the default empty title is
        // never written here; titleText is assigned by InitializeComponent.
        control.titleText.Text = (string)newValue;
    }

    /// <summary>
    /// The property is registered under the name ItemSource rather than Data, so bindings must
    /// target ItemSource.
    /// </summary>
    public static readonly BindableProperty DataProperty =
        BindableProperty.Create(nameof(ItemSource),
            typeof(StrainsModel),
            typeof(SingleStrainViewCell),
            propertyChanged: DataPropertyChanged);

    public StrainsModel ItemSource
    {
        get => (StrainsModel)GetValue(DataProperty);
        set
        {
            SetValue(DataProperty, value);
            OnPropertyChanged();
        }
    }

    private static void DataPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = bindable as SingleStrainViewCell;
        control.BindingContext = (StrainsModel)newValue;
    }

    public SingleStrainViewCell()
    {
        InitializeComponent();
    }
}
