/*
 * Home page whose state lives in a resolved DashboardPageViewModel; two of its properties, the
 * strain of the day and the carousels, are copied into controls by hand from PropertyChanged.
 * OnAppearing loads the dashboard once: loaded is set before the await, so appearing again during
 * the load starts no second load, and it is cleared on failure, so the next appearance retries.
 * Taps on a carousel item and on the strain of the day are logged and both go to
 * CarouselItemSelectedCommand.
 */
using System.ComponentModel;
using elvotor.Controls;
using elvotor.Enum;
using elvotor.Helpers;
using elvotor.ViewModel;
using RaldeVex.Utility;
using RaldeVex.ViewModel.Home;

namespace RaldeVex.Views.Home;

public partial class DashboardPage : ContentPage
{
    readonly DashboardPageViewModel viewModel;
    bool loaded;

    public DashboardPage()
    {
        InitializeComponent();
        BindingContext = viewModel = ServiceCollectionUtility.Resolve<DashboardPageViewModel>();
        viewModel.PropertyChanged += ViewModel_PropertyChanged;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        if (loaded)
            return;
        loaded = true;
        try
        {
            await viewModel.LoadDashboard(CancellationToken.None);
        }
        catch (Exception)
        {
            loaded = false;
            await DisplayAlert("Error", "There was an issue loading the home page. Please try again later.", "Ok");
        }
    }

    void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(DashboardPageViewModel.SingleStrainView))
        {
            strainOfDay.ItemSource = viewModel.SingleStrainView;
            strainOfDay.IsVisible = viewModel.SingleStrainView != null;
        }
        else if (e.PropertyName == nameof(DashboardPageViewModel.Carousels))
        {
            carousels.Children.Clear();
            foreach (var carousel in viewModel.Carousels)
            {
                // Each carousel is its own BindingContext, so its bindings read the carousel's own
                // properties.
                carousel.BindingContext = carousel;
                carousel.OnCarouselItemTapped += Carousel_ItemTapped;
                carousels.Children.Add(carousel);
            }
        }
    }

    void Carousel_ItemTapped(object sender, EventArgs e)
    {
        // Only a tap from a TLScrollView whose selected item is a StrainsModel goes on; any other
        // sender or selection is ignored.
        if (sender is TLScrollView scrollView && scrollView.SelectedItem is elvotor.StrainsModel strain)
        {
            AnalyticsHelper.LogEvent(AnalyticsOptions.StrainSelected, AnalyticsOptions.DashboardPage, strain.name2);
            viewModel.CarouselItemSelectedCommand.Execute(strain);
        }
    }

    void StrainOfDay_Tapped(object sender, EventArgs e)
    {
        if (viewModel.SingleStrainView is { } strain)
        {
            AnalyticsHelper.LogEvent(AnalyticsOptions.StrainOfTheDaySelected, AnalyticsOptions.DashboardPage, strain.name2);
            viewModel.CarouselItemSelectedCommand.Execute(strain);
        }
    }
}
