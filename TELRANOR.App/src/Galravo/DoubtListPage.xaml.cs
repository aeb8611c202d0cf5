/*
 * Shows the selected student's doubts in cvDoubtList, reloading them from the member's security
 * key and student id each time the page appears, and opens NewDoubtPage from a button.
 */
using System.Collections.Generic;
using TELRANOR.Core.Model.Galravo;

namespace TELRANOR.App.Views.Galravo;

public partial class DoubtListPage : ContentPage
{
	Doubt doubt = new Doubt();
	List<Doubt> lstDoubt = new List<Doubt>();
	public DoubtListPage()
	{
		InitializeComponent();
	}
    protected async override void OnAppearing()
    {
		base.OnAppearing();
		// Loading here rather than in the constructor re-runs the query whenever the page
		// reappears, such as after popping back from NewDoubtPage.
		lstDoubt = await doubt.GetDoubtByStudentId( App.Member.SecurityKey, App.Member.SelectedStudent.StudentId);
		cvDoubtList.ItemsSource = lstDoubt;
    }

	private async void btnNewDoubt_Clicked(object sender, System.EventArgs e)
	{
		await Navigation.PushAsync(new NewDoubtPage());
	}
}
