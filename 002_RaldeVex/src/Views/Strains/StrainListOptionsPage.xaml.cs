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

    void Option_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        if (((BindableObject)sender).BindingContext is StrainListOption option)
        {
            option.IsSelected = e.Value;
            viewModel.RadioButtonCheckedChangedCommand.Execute(option);
        }
    }
}
