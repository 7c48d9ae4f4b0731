// Stand-in for MAUI's app host (MauiApp, MauiAppBuilder, UseMauiApp): the services the app registers, built into a provider.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Microsoft.Maui.Hosting
{
    public sealed class MauiAppBuilder
    {
        internal MauiAppBuilder() { }
        public IServiceCollection Services { get; } = new ServiceCollection();

        public MauiApp Build() => new MauiApp(Services.BuildServiceProvider());
    }

    /// <summary>The built app: its services; the Application is resolved from them as IApplication.</summary>
    public sealed class MauiApp : IDisposable, IAsyncDisposable
    {
        internal MauiApp(IServiceProvider services) { Services = services; }
        public IServiceProvider Services { get; }
        public static MauiAppBuilder CreateBuilder(bool useDefaults = true) => new MauiAppBuilder();
        public void Dispose() => (Services as IDisposable)?.Dispose();
        public ValueTask DisposeAsync() => Services is IAsyncDisposable d ? d.DisposeAsync() : ValueTask.CompletedTask;
    }
}

namespace Microsoft.Maui.Controls.Hosting
{
    using Microsoft.Maui.Hosting;

    public static class AppHostBuilderExtensions
    {
        public static MauiAppBuilder UseMauiApp<TApp>(this MauiAppBuilder builder) where TApp : class, IApplication
        {
            builder.Services.TryAddSingleton<IApplication, TApp>();
            return builder;
        }
    }
}
