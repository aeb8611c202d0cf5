namespace TELRANOR.App.Views.AdViews
{
    /// <summary>
    /// Ad banner placed on the pages (HeightRequest set in XAML). It carries no properties of its
    /// own: on Android, Platforms/Android/Handlers/AdViewHandler maps it to a banner AdView that
    /// loads an ad when it is created. Without that handler nothing is shown in its place.
    /// </summary>
    public class AdViewControl : View
    {
    }
}
