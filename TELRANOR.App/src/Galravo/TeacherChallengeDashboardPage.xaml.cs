/*
 * Lists the teacher challenges for the member's selected student and sends each card's taps to
 * other pages. Each card button carries its TeacherChallenge as CommandParameter, so the handlers
 * act on that item. The list is fetched again every time the page appears. Publishing needs
 * exactly 10 questions and, on success, updates the matching item in the cached list.
 */
using TELRANOR.Core;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Galravo;

namespace TELRANOR.App.Views.Galravo;

public partial class TeacherChallengeDashboardPage : ContentPage
{
	/// <summary>
	/// Used only to call GetChallengeByTeacherId.
	/// </summary>
	TeacherChallenge teacherChallenge = new TeacherChallenge();
	/// <summary>
	/// Holds the last fetched list so publish can edit an item without another fetch.
	/// </summary>
	List<TeacherChallenge> lstTeacherChallenge = new List<TeacherChallenge>();
	public TeacherChallengeDashboardPage()
	{
		InitializeComponent();
	}


	/// <summary>
	/// Runs again after returning from pushed pages, so challenges or questions added there show
	/// up; the member's security key and the selected student's id go with the request.
	/// </summary>
	protected override async void OnAppearing()
	{
		base.OnAppearing();		

        lstTeacherChallenge = await teacherChallenge.GetChallengeByTeacherId(App.Member.SecurityKey, App.Member.SelectedStudent.StudentId);
        cvChallenge.ItemsSource = lstTeacherChallenge;
    }

    private async void btnNewTeacherChallenge_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new NewTeacherChallengePage());
    }


    private async void Button_Clicked(object sender, EventArgs e)
    {
        var btnQuestions = sender as Button;
        var challenge = btnQuestions.CommandParameter as TeacherChallenge;
        await Navigation.PushAsync(new ChallengeQB(challenge));
    }

    private async void btnPublish_Clicked(object sender, EventArgs e)
    {
        Button btnPublish = sender as Button;
        var selChallenge = btnPublish.CommandParameter as TeacherChallenge;

        // The count must be exactly 10: a challenge with 9 or 11 questions gets the alert below
        // instead.
        if (selChallenge.TotalQuestions == 10)
        {
            // The key is put on the challenge itself because the challenge object is what goes to
            // PublishChallange.
            selChallenge.SecurityKey = App.Member.SecurityKey;

            if (await selChallenge.PublishChallange(selChallenge))
            {
                await DisplayAlert(App.AppName, "Teacher challenge published successfully.", "Ok");

                // After the server accepts the publish, only the matching local item's status is
                // replaced and it is marked published (the card reads IsPublish: Share in place of
                // Publish), so the list is not reloaded from the server; a new list rebinds the cards.
                foreach (var item in lstTeacherChallenge)
                {
                    if (item.TeacherChallengeId == selChallenge.TeacherChallengeId)
                    {
                        item.Status = new Status();
                        item.Status.StatusId = 180L;
                        item.IsPublish = true;
                        break;
                    }
                }

                cvChallenge.ItemsSource = lstTeacherChallenge.ToList();
            }
            else
            {
                await DisplayAlert(App.AppName, "Teacher challenge not published successfully. Please contact on 9000000000", "Ok");
            }
        }
        else
        {
            await DisplayAlert(App.AppName, "Complete 10 question in challenge. Then publish it.", "Ok");
        }
    }


    private async void btnShare_Clicked(object sender, EventArgs e)
    {
        Button btnPublish = sender as Button;
        var selChallenge = btnPublish.CommandParameter as TeacherChallenge;

        Helper.Utilities utility = new Helper.Utilities();
        await utility.ShareTeacherChallange(selChallenge);
    }

    private async void cvChallenge_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var teacherChallent = new TeacherChallenge();
        // FirstOrDefault yields null when the selection is cleared, so the new TeacherChallenge
        // made on the line above is always replaced.
        teacherChallent = e.CurrentSelection.FirstOrDefault() as TeacherChallenge;
        if (teacherChallent == null)
            return;

        await Navigation.PushAsync(new ChallengeParticipant(teacherChallent));
    }
}
