using Microsoft.Extensions.DependencyInjection;
using elvotor;
using elvotor.Repositories;
using elvotor.Services;
using elvotor.Views;
using RaldeVex.Platforms.Android;
using RaldeVex.Services.Firebase.Authenticator;
using RaldeVex.Services.Firebase.Database;
using RaldeVex.Services.Google;
using RaldeVex.Services.Pages;
using RaldeVex.Utility;
using RaldeVex.ViewModel;

namespace RaldeVex
{
    public static class MauiProgram
    {
        public static MauiApp CreateMauiApp()
        {
            var builder = MauiApp.CreateBuilder();
            builder.UseMauiApp<App>();

            builder.Services.AddTransient<LogInPage>();
            builder.Services.AddTransient<LogInViewModel>();
            builder.Services.AddTransient<SignUpPageViewModel>();
            builder.Services.AddSingleton<FirebaseAuthenticatorService>();
            builder.Services.AddSingleton<GoogleAuthService>();
            builder.Services.AddSingleton<GoogleSignService>();
            builder.Services.AddSingleton<FirebasDataBaseService>();
            builder.Services.AddSingleton<CacheRepository>();
            builder.Services.AddSingleton<ParseManager>();
            builder.Services.AddSingleton<DashboardService>();
            builder.Services.AddSingleton<ChatService>();

            var app = builder.Build();

            // Pages and view models resolve services in their field initialisers: the provider is set before any page is built.
            ServiceCollectionUtility.InitServices(app.Services);

            return app;
        }
    }
}
