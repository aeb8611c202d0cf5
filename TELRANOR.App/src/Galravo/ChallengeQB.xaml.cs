/*
 * Lists the questions of one teacher challenge. Each time the page appears it fetches them, binds
 * them to the list and allows adding only below ten. The add and edit handlers open the same
 * question editor with the challenge and the current list, and coming back re-runs the fetch.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Galravo;

namespace TELRANOR.App.Views.Galravo;

public partial class ChallengeQB : ContentPage
{
	TeacherChallenge selectedAssignment = new TeacherChallenge();
	List<TeacherChallengeQuestion> lstQuestion= new List<TeacherChallengeQuestion>();
	public ChallengeQB(TeacherChallenge assignment)
	{
		InitializeComponent();
		selectedAssignment = assignment;
	}

	protected override async void OnAppearing()
	{
		base.OnAppearing();
		try
		{

			lstQuestion= await new TeacherChallengeQuestion().GetTeacherChallengeQB(App.Member.SecurityKey , selectedAssignment.TeacherChallengeId);
			cvQuestion.ItemsSource = lstQuestion;

			// Ten or more questions disables adding, while nine still allows one more.
			if(lstQuestion.Count<10)
			{
			btnNewQuestion.IsEnabled = true;
			}
			else
			{
				btnNewQuestion.IsEnabled = false;
			}


			int tm=0;
			foreach (var item in lstQuestion)
			{
				// For example, marks 5 with bonus 2 plus marks 3 with bonus 0 give 10.
				tm = tm + item.Marks +item.TimeBonus;


                // Only non-empty names get the image base prefix and the flag set.
                if (item.QuestionImageName != "")
                {
                    item.QuestionImageName = Setting.GalravoImage + item.QuestionImageName;
                    item.IsQueImageAvailable = true;
                }
                else
                {
                    item.IsQueImageAvailable = false;
                }

            }
			

		}
		catch (Exception ex)
		{

			ExceptionLog.SaveErrorLog(ex, App.Member, "ChallengeQB.OnAppearing");
		}
	}
    private async void btnNewQuestion_Clicked(object sender, EventArgs e)
    {
		// Passes no question, while the edit handler passes the tapped one.
		await Navigation.PushAsync(new NewTeacherChallengeQuestion(selectedAssignment , null , lstQuestion));
    }

    private async void btnEdit_Clicked(object sender, EventArgs e)
    {
		// The tapped button's CommandParameter carries the question of its row.
		TeacherChallengeQuestion selectedQuestion = (sender as Button).CommandParameter as TeacherChallengeQuestion;
		await Navigation.PushAsync(new NewTeacherChallengeQuestion(selectedAssignment, selectedQuestion , lstQuestion));
    }
}
