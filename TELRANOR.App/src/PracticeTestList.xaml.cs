/*
 * Loads the selected student's practice tests each time the page appears, sets a language-specific
 * title on each, shows the no-record label when the list is empty, and binds the tests to the list
 * view. Selecting a test opens its result page by exam number, and the new-test button pushes a
 * practice test page. Back navigates to the main route. Any exception during loading is logged
 * rather than rethrown.
 */
using TELRANOR.App.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;

namespace TELRANOR.App.Views;

public partial class PracticeTestList : ContentPage
{
    /// <summary>
    /// Replaced by a fresh service result on every appearance, so tests added since the last visit
    /// show up on return.
    /// </summary>
    List<Exam> lstExam = new List<Exam>();
    readonly ExamDataService examDataService = new ExamDataService();
    readonly Utilities utilities = new Utilities();
    public PracticeTestList()
	{
		InitializeComponent();
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            lstExam = examDataService.GetSubjectTestListByAdmissionId(App.Member.SecurityKey,
                    App.Member.SelectedStudent.StudentId);
            foreach (Exam exam in lstExam)
            {
                // Only Marathi and English ids set a title; for any other language id, ExamTitle
                // stays as the service returned it.
                switch (App.Member.SelectedStudent.Language.LanguageId)
                {
                    case (long)TELRANOR.Core.Enum.Lists.Language.Marathi:
                        exam.ExamTitle = "परीक्षा क्र.: " + exam.ExamNo.ToString();
                        break;
                    case (long)TELRANOR.Core.Enum.Lists.Language.English:
                        exam.ExamTitle = "Test No: " + exam.ExamNo.ToString();
                        break;
                }
                
            }
            if(lstExam.Count==0)
            {
                lblNoRecord.IsVisible = true;
            }
            else
            {
                lblNoRecord.IsVisible = false;
            }
            // Newest first: exams numbered 1, 2, 3 display as 3, 2, 1.
            lvPracticeTests.ItemsSource = lstExam.OrderByDescending(x => x.ExamNo);
        }
        catch (Exception ex)
        {
            TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "PracticeTestList.OnAppearing");
        }
        
    }
    
    protected override bool OnBackButtonPressed()
    {
        base.OnBackButtonPressed();
        // Returning true suppresses the default back handling; the route change is started without
        // being awaited.
        Shell.Current.GoToAsync("//main");
        return true;
    }
    private async void btnNewPracticeTest_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new PracticeTest());
    }

    private void lvPracticeTests_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        var item = e.SelectedItem as Exam;
        // A null selection returns without navigating.
        if (item == null)
            return;
        Navigation.PushAsync(new PracticeTestResult(item.ExamNo));
    }
}
