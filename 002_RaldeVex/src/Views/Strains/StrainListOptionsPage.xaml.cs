/*
 * Hands the TaskCompletionSource straight to its view model, which owns the options and their
 * results. Each checkbox change becomes RadioButtonCheckedChangedCommand, and leaving the page
 * forwards to the view model's OnDisappearing.
 */
using elvotor;
using RaldeVex.Model;
using RaldeVex.ViewModel.Strains;

namespace RaldeVex.Views.Strains;

public partial class StrainListOptionsPage : ContentPage
{
    readonly StrainListOptionsPageViewModel viewModel;

    public StrainListOptionsPage(TaskCompletionSource<Dictionary<string, List<StrainsModel>>> tcs)
    {
        InitializeComponent();
        BindingContext = viewModel = new StrainListOptionsPageViewModel(tcs);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        viewModel.OnDisappearing();
    }

    // Reset unticks every ticked option; the view model recounts once the last filter is gone.
    void Reset_Clicked(object sender, EventArgs e)
    {
        // Walks option rows and their inner layouts, takes each inner layout's first child if it
        // is a CheckBox, and keeps the ticked ones.
        var ticked = options.Children.OfType<Layout>().SelectMany(l => l.Children).OfType<Layout>().Select(l => l.Children[0]).OfType<CheckBox>().Where(c => c.IsChecked).ToList();
        // Set before the command and the unticking, since each untick raises
        // Option_CheckedChanged. It stays false when nothing was ticked.
        viewModel.Resetting = ticked.Count > 0;
        viewModel.ResetCommand.Execute(null);
        foreach (var box in ticked)
            box.IsChecked = false;
    }

    void Option_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        // Boxes without a StrainListOption context are ignored.
        if (((BindableObject)sender).BindingContext is StrainListOption option)
        {
            option.IsSelected = e.Value;
            viewModel.RadioButtonCheckedChangedCommand.Execute(option);
        }
    }
}
