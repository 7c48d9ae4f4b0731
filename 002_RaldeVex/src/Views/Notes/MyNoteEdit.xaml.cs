/*
 * Loads the page layout, then binds a view model made from a resolved database service, the given
 * strain and an optional event handler.
 */
namespace elvotor;

using RaldeVex.Services.Firebase.Database;
using RaldeVex.Utility;
using RaldeVex.ViewModel.Notes;

public partial class MyNoteEdit : ContentPage
{
    public MyNoteEdit(StrainsModel strain, EventHandler @event = null)
    {
        InitializeComponent();
        BindingContext = new MyNoteEditViewModel(ServiceCollectionUtility.Resolve<FirebasDataBaseService>(), strain, @event);
    }
}
