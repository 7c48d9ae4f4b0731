/*
 * Builds the sign-in page without a navigation bar, bound to a new view model.
 */
using RaldeVex.ViewModel;

namespace elvotor.Views;

public partial class SignInPage
{
    public SignInPage()
    {
        InitializeComponent();
        NavigationPage.SetHasNavigationBar(this, false);
        BindingContext = new SignInPageViewModel();
    }
}
