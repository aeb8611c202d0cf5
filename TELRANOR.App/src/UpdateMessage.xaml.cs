namespace TELRANOR.App.Views;

public partial class UpdateMessage : ContentPage
{
	public UpdateMessage()
	{
		InitializeComponent();
	}

    //Update Button Clicked
    private async void btnUpdate_Clicked(object sender, EventArgs e)
    {
        // Cache is emptied before the store opens, so stale records are gone even if the launch
        // fails; any failure is silently ignored.
        try
        {
            //Empty all DB Records from MonkeyCache
            MonkeyCache.FileStore.Barrel.Current.EmptyAll();
            //Open PlayStore App
            await Launcher.OpenAsync("https://play.google.com/store/apps/details?id=com.example.learningapp");
        }
        catch (Exception) { }
    }
}
