/*
 * Loads sessions when the page appears and opens a session's link in the system browser, either
 * from a row's button or by selecting the row.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model.VidnyanGanga;

namespace TELRANOR.App.Views.VidnyanGanga;

public partial class HCSession : ContentPage
{
	public HCSession()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Runs on every appearance, so the list is refetched each time; fetch errors are logged and
	/// the old list stays.
	/// </summary>
	protected override async void OnAppearing()
	{
		base.OnAppearing();
		try
		{
			List<VGHCSession> lstVidyanGangaSessions = await new VGHCSession().GetHCSession();
			cvSession.ItemsSource = lstVidyanGangaSessions;
		}
		catch (Exception ex)
		{
			ExceptionLog.SaveErrorLog(ex, App.Member, nameof(HCSession) + "." + nameof(OnAppearing));
		}
	}

	private async void btnViewVideo_Clicked(object sender, EventArgs e)
	{
		// The link comes from the session passed in the button's CommandParameter.
		await Browser.OpenAsync(((sender as Button).CommandParameter as VGHCSession).Link, BrowserLaunchMode.SystemPreferred);
	}

	private async void cvSession_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		await Browser.OpenAsync((e.CurrentSelection.FirstOrDefault() as VGHCSession).Link, BrowserLaunchMode.SystemPreferred);
	}
}
