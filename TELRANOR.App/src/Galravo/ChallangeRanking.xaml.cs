/*
 * Each time the page appears, it loads the challenge ranking with the member's security key, puts
 * the selected student's entry first and binds the list to the ranking view.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;

namespace TELRANOR.App.Views.Galravo;

public partial class ChallangeRanking : ContentPage
{
	List<Student> lstParticipant = new List<Student>();
	Student selectedparticipant = new Student();
	public ChallangeRanking()
	{
		InitializeComponent();
    }
    protected override async void OnAppearing()
    {
		base.OnAppearing();
		try
		{
			lstParticipant =await selectedparticipant.GetChallengeRanking(App.Member.SecurityKey);
            Student? s = lstParticipant.Where(x => x.StudentId == App.Member.SelectedStudent.StudentId).FirstOrDefault();
            if (s != null)
			{
				// The entry also keeps its ranked position, so it is listed twice.
				lstParticipant.Insert(0, s);
            }
            cvRanking.ItemsSource = lstParticipant;
        }
		catch (Exception ex)
		{
			// Failures are only logged, and the view keeps whatever list it had before.
			ExceptionLog.SaveErrorLog(ex, App.Member, "ChallangeRanking.OnAppearing");
		}
    }
}
