/*
 * Lists the user's notes: builds its own view model as binding context, loads notes each time the
 * page appears, refreshes on pull and pushes an edit page for a tapped item.
 */
using System;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.ListView;
using RaldeVex.Services.Navigation;
using RaldeVex.ViewModel.Notes;

namespace RaldeVex.Views.Notes;

public partial class MyNotesPage : ContentPage
{
    MyNotesPageViewModel viewModel;

    public MyNotesPage()
    {
        InitializeComponent();
        NavigationPage.SetHasNavigationBar(this, false);
        // The field keeps the same instance the bindings use, so the handlers below act on the
        // bound view model.
        this.BindingContext = viewModel = new MyNotesPageViewModel();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // Runs on every appearance, including when the page shows again after the pushed edit
        // page.
        await viewModel.GetNotesAsync();

    }
    async void RefreshView_Refreshing(object sender, EventArgs e)
    {
        await viewModel.RefreshCommand.ExecuteAsync(null);
    }

    async void listView_ItemSelected(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs itemTappedEventArgs)
    {
        // The "as" cast passes null when the tapped item is not a StrainsModel.
        await NavigationService.PushNavigation(new elvotor.MyNoteEdit(itemTappedEventArgs.DataItem as elvotor.StrainsModel, null));
        // Runs after the push completes and clears the list's selection.
        listView.SelectedItem = null;
    }

    void MenuItem_Clicked(System.Object sender, System.EventArgs e)
    {
    }
}
