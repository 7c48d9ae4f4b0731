// Stand-in for MAUI's app host (MauiApp, MauiAppBuilder, UseMauiApp, ConfigureFonts): the services the app registers, built into a provider.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Microsoft.Maui.Hosting
{
    public interface IFontCollection
    {
        IFontCollection AddFont(string filename, string alias = null);
    }

    internal sealed class FontCollection : List<(string File, string Alias)>, IFontCollection
    {
        public IFontCollection AddFont(string filename, string alias = null) { Add((filename, alias)); return this; }
    }

    public sealed class MauiAppBuilder
    {
        internal MauiAppBuilder() { }
        public IServiceCollection Services { get; } = new ServiceCollection();
        internal readonly FontCollection Fonts = new();

        public MauiAppBuilder ConfigureFonts(Action<IFontCollection> configureDelegate)
        {
            configureDelegate?.Invoke(Fonts);
            return this;
        }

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

        public static MauiAppBuilder UseMauiApp<TApp>(this MauiAppBuilder builder, Func<IServiceProvider, TApp> implementationFactory) where TApp : class, IApplication
        {
            builder.Services.TryAddSingleton<IApplication>(implementationFactory);
            return builder;
        }
    }
}
