namespace TELRANOR.App.Views.CustomViews
{
    /// <summary>
    /// Bottom of the shell's flyout: the app's name and version.
    /// </summary>
    public class FlyoutFooter : ContentView
    {
        public FlyoutFooter()
        {
            Padding = 10;
            Content = new Label { Text = App.AppName + " " + AppInfo.Current.VersionString };
        }
    }
}
