using Microsoft.Extensions.DependencyInjection;
using RaldeVex.Services.Firebase.Authenticator;
using RaldeVex.ViewModel;

namespace RaldeVex;

public partial class AppShell : Shell
{
    /// <summary>
    /// The view model may receive a null auth service if no platform application is current or the
    /// service is unregistered.
    /// </summary>
    public AppShell()
    {
        InitializeComponent();
        
        // Get services from dependency injection
        var authService = IPlatformApplication.Current?.Services.GetService<FirebaseAuthenticatorService>();
        
        // Set the binding context with services
        BindingContext = new AppShellViewModel(authService);
    }
}
