/*
 * Lets the selected student submit a doubt about a chapter. On appearing, the page loads subjects
 * for the student's class, board and learning medium into the subject picker. Choosing a subject
 * loads that subject's chapters into the chapter picker. Both pickers show only names, so a
 * selected index is used to find the matching item in the parallel list fields. Submitting checks
 * the three inputs, builds and saves a doubt, and pops the page on success.
 */
using TELRANOR.App.Views.AdViews;

namespace TELRANOR.App.Views.Galravo;

public partial class NewDoubtPage : ContentPage
{
	
	/// <summary>
	/// Holds subjects in the same order as the subject picker's names, so a picker index maps
	/// straight to an entry here.
	/// </summary>
	List<TELRANOR.Core.Model.Subject> lstSubject = new List<Core.Model.Subject>();
	TELRANOR.Core.Model.Subject subject = new TELRANOR.Core.Model.Subject();
	
	TELRANOR.Core.Model.SyllabusChapter syllabusChapter= new TELRANOR.Core.Model.SyllabusChapter();
	/// <summary>
	/// Chapters for the current subject, index-aligned with the chapter picker's items.
	/// </summary>
	List<TELRANOR.Core.Model.SyllabusChapter> lstChapter = new List<Core.Model.SyllabusChapter>();
	public NewDoubtPage()
	{
		InitializeComponent();
	}
	protected async override void OnAppearing()
	{
		base.OnAppearing();
		// Reloads on every appearance, using the selected student's class, board and medium ids.
		lstSubject = await subject.GetGalravoSubject(App.Member.SecurityKey, App.Member.SelectedStudent.SchoolClass.ClassId,App.Member.SelectedStudent.SchoolBoard.BoardId,App.Member.SelectedStudent.LearningMedium.LearningMediumId);
		pickSubject.ItemsSource = lstSubject.Select(x => x.SubjectName).ToArray();
		
	}

    private async void pickSubject_SelectedIndexChanged(object sender, EventArgs e)
    {
       // An index of -1 means nothing is selected, so the chapter lookup is skipped.
       if(pickSubject.SelectedIndex != -1)
       {
            lstChapter = await syllabusChapter.GetGalravoSubjectwiseChapter(App.Member.SecurityKey, lstSubject[pickSubject.SelectedIndex].SubjectId);
        	pickChapter.ItemsSource = lstChapter.Select(x => x.ChapterName).ToArray();
       }
			
    }

    private async void btnSubmitDoubt_Clicked(object sender, EventArgs e)
    {
    	try
    	{
            // Each check stops at the first missing input, marks that control Invalid and shows
            // one alert.
            if (pickSubject.SelectedIndex == -1)
            {
                await DisplayAlert(TELRANOR.Core.Model.Setting.ProductName, "Please select Subject.", "Ok");
                VisualStateManager.GoToState(pickSubject, "Invalid");
                return;
            }
            if (pickChapter.SelectedIndex == -1)
            {
                await DisplayAlert(TELRANOR.Core.Model.Setting.ProductName, "Please select Chapter", "Ok");
                VisualStateManager.GoToState(pickChapter, "Invalid");
                return;
            }
            if (string.IsNullOrWhiteSpace(txtDoubt.Text))
            {
                await DisplayAlert(TELRANOR.Core.Model.Setting.ProductName, "Please enter your Doubt.", "Ok");
                VisualStateManager.GoToState(txtDoubt, "Invalid");
                return;
            }

            // Disabled while saving to block repeated submits; each path after this point enables
            // it again.
            btnSubmitDoubt.IsEnabled = false;
            TELRANOR.Core.Model.Galravo.Doubt doubt = new TELRANOR.Core.Model.Galravo.Doubt();
            doubt.DoubtText = txtDoubt.Text;
            doubt.Chapter = new TELRANOR.Core.Model.SyllabusChapter();
            // Only the chapter id is sent; index 2 in the chapter picker selects lstChapter[2].
            doubt.Chapter.ChapterId = lstChapter[pickChapter.SelectedIndex].ChapterId;
            doubt.Student = new TELRANOR.Core.Model.Student();
            doubt.Student = App.Member.SelectedStudent;
            doubt.SecurityKey = App.Member.SecurityKey;
            if (await doubt.Save(doubt))
            {
                await DisplayAlert(TELRANOR.Core.Model.Setting.ProductName, "Doubt saved successfully.", "Ok");
                btnSubmitDoubt.IsEnabled = true;
     			// On success the text is cleared and the page returns to the previous one.
     			txtDoubt.Text = "";
                await this.Navigation.PopAsync();

            }
            else
            {
                await DisplayAlert(TELRANOR.Core.Model.Setting.ProductName, "Doubt not saved successfully. Try again.", "Ok");
                btnSubmitDoubt.IsEnabled = true;
            }
        }catch (Exception)
        {
            // Any exception while saving gets the same message as a failed save.
            await DisplayAlert(TELRANOR.Core.Model.Setting.ProductName, "Doubt not saved successfully. Try again.", "Ok");
            btnSubmitDoubt.IsEnabled = true;
        
        }
    }
}
