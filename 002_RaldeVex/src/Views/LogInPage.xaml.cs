/*
 * Sets up the login screen with its navigation bar hidden, binds it to a view model taken from the
 * app's service container, and opens the sign-up or password-recovery page on tap.
 */
namespace elvotor.Views;
using RaldeVex.Services.Navigation;
using RaldeVex.ViewModel;

public partial class LogInPage : ContentPage
{
    private bool SignInChecked { get; set; } = false;

    public LogInPage()
    {
        InitializeComponent();
        NavigationPage.SetHasNavigationBar(this, false);
        // GetService returns null if LogInViewModel is not registered, which leaves the page
        // without bindings.
        BindingContext = IPlatformApplication.Current.Services.GetService<LogInViewModel>();
    }

    private async void SignUp_Tapped(object sender, EventArgs e)
    {
        await NavigationService.PushNavigation(new SignUpPage());
    }

    private async void ForgotPassword_Tapped(object sender, EventArgs e)
    {
        // Pushes onto this page's own navigation stack rather than going through NavigationService
        // as sign-up does.
        await Navigation.PushAsync(new ForgotPasswordPage());
    }
}
