namespace TELRANOR.App;

/// <summary>
/// The start every MAUI host calls. App takes the host's IServiceProvider; nothing else here is
/// resolved from services, so nothing else is registered.
/// </summary>
public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder.UseMauiApp<App>();
        return builder.Build();
    }
}
