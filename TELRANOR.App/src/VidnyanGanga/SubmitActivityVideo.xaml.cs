/*
 * Lets the signed-in member submit a titled video link for one session on behalf of the member's
 * selected student. Sessions are fetched each time the page appears, and their names fill the
 * picker in list order. On submit, the picker's index therefore maps straight back into lstSession
 * to find the SessionId. Failures are written to the error log rather than shown.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.VidnyanGanga;

namespace TELRANOR.App.Views.VidnyanGanga;

public partial class SubmitActivityVideo : ContentPage
{
	/// <summary>
	/// Its order must match the picker items, because submit indexes it with the picker's
	/// SelectedIndex.
	/// </summary>
	List<VGHCSession> lstSession = new List<VGHCSession>();
	public SubmitActivityVideo()
	{
		InitializeComponent();
        
    }

	protected async override void OnAppearing()
	{
		base.OnAppearing();

		try
		{
			// This runs on every appearance, so coming back to the page reloads the sessions and
			// resets the picker to the first one.
			lstSession = await new VGHCSession().GetHCSession();
            pickSessionName.ItemsSource = lstSession.Select(x => x.SessionName).ToArray();
			pickSessionName.SelectedIndex = 0;
        }
		catch (Exception ex)
		{
            ExceptionLog.SaveErrorLog(ex,App.Member, $"SubmitActivityVideo.OnAppearing");
        }
	}

	private async void btnSubmit_Clicked(object sender, EventArgs e)
	{
		try
		{
            VGHCActivityVideo vgActivityVideo = new VGHCActivityVideo();

			// The title, the link and a chosen session are all required, and whitespace-only text
			// counts as empty.
			if(!string.IsNullOrWhiteSpace(txtTitle.Text) && (!string.IsNullOrWhiteSpace(txtLink.Text) && pickSessionName.SelectedIndex!=-1))
			{
				// Disabled while saving to stop repeat submissions; it is re-enabled only on the
				// success, failure and exception paths.
				btnSubmit.IsEnabled  =false;

				vgActivityVideo.Title = txtTitle.Text;
				vgActivityVideo.VideoLink = txtLink.Text;

				vgActivityVideo.Session = new VGHCSession();
				// Only the SessionId is sent, taken from lstSession at the picker's position.
				vgActivityVideo.Session.SessionId = lstSession[pickSessionName.SelectedIndex].SessionId;

				vgActivityVideo.SecurityKey  =App.Member.SecurityKey;
				vgActivityVideo.Student = new Student();
				// This reads the member's current selection; if SelectedStudent is null, the
				// exception goes to the catch below.
				vgActivityVideo.Student.StudentId = App.Member.SelectedStudent.StudentId;

                if (await vgActivityVideo.Save(vgActivityVideo))
				{
					await DisplayAlert(App.AppName, "Video link saved successfully.", "Ok");
					btnSubmit.IsEnabled  =true;
					// The fields are cleared only on success, so after a failed save the user can
					// retry without retyping.
					txtLink.Text = "";
                    txtTitle.Text = "";
                }
				else
				{
					btnSubmit.IsEnabled  =true;
                    await DisplayAlert(App.AppName, $"Video link not saved successfully. Please contact on 5550100100", "Ok");
                }

            }
			else
			{
                await DisplayAlert(App.AppName, $"Please fill all red color information.", "Ok");
            }
		}
        catch (Exception ex)
        {
            // Re-enabling here keeps the button usable after an error, which is logged but not
            // shown to the user.
            btnSubmit.IsEnabled = true;
            ExceptionLog.SaveErrorLog(ex,App.Member, $"SubmitActivityVideo.btnSubmit_Clicked");
        }
    }
}
