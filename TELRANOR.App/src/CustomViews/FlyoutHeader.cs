namespace TELRANOR.App.Views.CustomViews
{
    /// <summary>
    /// Top of the shell's flyout: the signed-in member's name, else the app's name. Read once,
    /// when AppShell is built, as AppShell reads App.Member.
    /// </summary>
    public class FlyoutHeader : ContentView
    {
        public FlyoutHeader()
        {
            Padding = 10;
            Content = new Label
            {
                Text = App.Member != null ? App.Member.FullName : App.AppName,
                FontAttributes = FontAttributes.Bold
            };
        }
    }
}
