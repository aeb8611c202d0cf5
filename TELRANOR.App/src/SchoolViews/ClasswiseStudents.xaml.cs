/*
 * Shows the students of one class division as a paged list of six per page, with case-insensitive
 * search, calling, sharing, approval and rejection. Each time the page appears, LoadStudentsList
 * fetches the students from StudentDataService, sets their photo paths and resets paging before
 * DisplayItems fills the list. The back and next buttons move the shared displyItemFrom and
 * displyItemTo bounds and then call DisplayItems again. Approve, reject and delete reload the list
 * afterwards, so the view returns to page one.
 */
using TELRANOR.App.Views.Galravo;
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;
using System.Collections.Generic;
using System.Linq;

namespace TELRANOR.App.Views.SchoolViews;

public partial class ClasswiseStudents : ContentPage
{
	List<Student> lstStudent = new List<Student>();
	StudentDataService studentDataService = new StudentDataService();
	/// <summary>
	/// Division whose students are listed; the constructor replaces this default with the one
	/// passed in.
	/// </summary>
	SchoolDivision selectedSection = new SchoolDivision();
    /// <summary>
    /// Zero-based index of the first student on the current page; displyItemTo is the exclusive end
    /// index, which is also the last one-based number shown in the label.
    /// </summary>
    int displyItemFrom;
    int displyItemTo;
    int onePageItems = 6;
    public ClasswiseStudents(SchoolDivision selectedSection)
	{
		InitializeComponent();		

		this.selectedSection = selectedSection;
	}

  	protected override void OnAppearing()
		{ 
		base.OnAppearing();
		LoadStudentsList();
    }

    private void DisplayItems()
    { 
        int itemToDisplay = onePageItems;
        // When everything fits on one page, the paging bar is hidden and the full list is bound.
        if(lstStudent.Count <= itemToDisplay)
        { 
            slPaging.IsVisible = false;
            cvStudents.ItemsSource = lstStudent;
        }
        else
        {
            slPaging.IsVisible = true;
            if (displyItemFrom == 0) 
                btnBack.IsEnabled = false;
            else
                btnBack.IsEnabled = true;

            if (displyItemTo >= lstStudent.Count)
            {
                btnNext.IsEnabled = false;
                // On the last page, the end may pass the count, so the item count is cut back.
                // With 14 students the third page has from 12 and to 18, giving 14 - (18 - 6) = 2
                // items, and to becomes 14.
                itemToDisplay = lstStudent.Count - (displyItemTo-itemToDisplay);
                displyItemTo = lstStudent.Count;                
            }
            else
                btnNext.IsEnabled = true;

            lblPagingStatus.Text = "From " + (displyItemFrom + 1).ToString() + " to " + displyItemTo.ToString() + " out of " + lstStudent.Count.ToString();
            cvStudents.ItemsSource = null;

            // GetRange throws if the range falls outside the list, so an out-of-range page shows
            // the whole list instead.
            if(displyItemFrom >= 0 && displyItemFrom < (lstStudent.Count) && itemToDisplay >= 0 && (displyItemFrom + itemToDisplay) <= lstStudent.Count)
            { 
                List<Student> lstItems = lstStudent.GetRange(displyItemFrom, itemToDisplay);
                cvStudents.ItemsSource = lstItems;
            }
            else
            {
                cvStudents.ItemsSource = lstStudent;
            }

        }

    }
        private void LoadStudentsList()
	{
	    try
	    { 
            // Paging restarts at the first page on every load, including reloads after an approve
            // or delete.
            displyItemFrom = 0;
            displyItemTo = onePageItems;
            lstStudent.Clear();
            lblClassName.Text = selectedSection.SchoolClass.ClassName + " ("+selectedSection.DivisionName+")";
            lstStudent = studentDataService.GetClassSectionStudent(App.Member.SecurityKey, selectedSection.DivisionId);
            foreach (Student lst in lstStudent)
            {
                // A non-empty name gets the image base URI in front of it, and an empty one gets
                // the local placeholder image.
                if (lst.PhotoFileName != "" )                              
                {                    
                    lst.PhotoFileName = Setting.studentImageURI + lst.PhotoFileName;                    
                }
                else
                   lst.PhotoFileName = "ic_profile.png";

            }
            DisplayItems();
        }
        catch (Exception ex)
        {
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "ClasswiseStudents.LoadStudentsList");
        }		
	}

    private async void btnNewAdmission_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new StudentProfile(null, selectedSection));
    }
    private async void btnApprove_Clicked(object sender, EventArgs e)
    {
        var btn = sender as Button;
        var selectedStudent = btn.CommandParameter as Student; 

        try
        {
            Student stu = new Student();
            // DisplayAlert returns true for "Approval" and false for "Reject", so choosing reject
            // deletes the student.
            if (await DisplayAlert(App.AppName, "Please approve " + selectedStudent.FullName + " as student of your class.", "Approval", "Reject"))
            {
                stu = selectedStudent;
                stu.SecurityKey = App.Member.SecurityKey;
                stu.IsApproved = true;
                stu.School = new School();
                stu.School.SchoolId = App.Member.SelectedStudent.School.SchoolId;
                // The list is reloaded and the message shown only when the service reports
                // success.
                if (studentDataService.ChangeStudentStatus(stu))
                {
                    this.LoadStudentsList();
                    await this.DisplayAlert(App.AppName, "Student's status changed successfully.", "Ok");
                }
            }
            else
            {
                // delete user it means not teacher's students.
                stu = selectedStudent;
                stu.SecurityKey = App.Member.SecurityKey;
                stu.IsApproved = false;
                stu.School = new School();
                stu.School.SchoolId = 1;
                if (studentDataService.DeleteStudent(stu))
                {
                    this.LoadStudentsList();
                    await this.DisplayAlert(App.AppName, "This student removed from your list.", "Ok");
                }

            }


        }
        catch (Exception ex)
        {
            TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "ClasswiseStudents.btnApprove_Clicked");
        }
    }

    private async void cvStudents_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Opens the report card for the first selected item.
        var student = e.CurrentSelection.FirstOrDefault() as Student;
        await Navigation.PushAsync(new ReportCard(student, true));
    }

    private async void ibCall_Clicked(object sender, EventArgs e)
    {
        var ibtn = sender as ImageButton;
        var student = ibtn.CommandParameter as Student;
        // Dialling is offered only when the number is exactly ten characters long.
        if (student.MobileNo != string.Empty && student.MobileNo.Length == 10)
            PhoneDialer.Open(student.MobileNo);
        else
            await DisplayAlert(App.AppName, "Mobile No not available.","Ok");
    }

    private async void ibShare_Clicked(object sender, EventArgs e)
    {
        var ibtn = sender as ImageButton;
        var student = ibtn.CommandParameter as Student;
        // The shared link is the app's download URI, not student data. It is still offered only to
        // students with a ten-character mobile number.
        if (student.MobileNo != string.Empty && student.MobileNo.Length == 10)
            await ShareUri(Setting.appURI);
        else
            await DisplayAlert(App.AppName, "Mobile No not available.", "Ok");
    }
   
    public async Task ShareUri(string uri)
    {
        await Share.Default.RequestAsync(new ShareTextRequest
        {
            Text = "Bright Acorn mobile app download link.",
            Uri = uri,
            Title = "Bright Acorn mobile app download link."
        });
    }


    private async void ImageButton_Clicked(object sender, EventArgs e)
    {
        var ibtn = sender as ImageButton;
        var student = ibtn.CommandParameter as Student;
        await Navigation.PushAsync(new StudentDetail(student, selectedSection));
    }

    private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Clearing the search binds the full list instead of returning to the current page.
        if (string.IsNullOrWhiteSpace(e.NewTextValue))
            cvStudents.ItemsSource = lstStudent;
    }

    private void sbSearch_SearchButtonPressed(object sender, EventArgs e)
    {
        // The search text and the fields are lowered, so the match is case-insensitive. Results
        // are taken from the full list, not the current page.
        cvStudents.ItemsSource = lstStudent.Where(list => list.FullName.ToLower().Contains(sbSearch.Text.ToLower()) || list.MobileNo.ToLower().Contains(sbSearch.Text.ToLower()));        
    }

    private void btnBack_Clicked(object sender, EventArgs e)
    {
        displyItemFrom = displyItemFrom - onePageItems;        
        // Moves the end back to the previous page boundary. From a short last page with to 14, the
        // remainder is 2, so to becomes 12. From a full page with to 12, the remainder is 0, so to
        // becomes 6.
        var remainder = displyItemTo % onePageItems;
        if (remainder == 0)
            displyItemTo = displyItemTo - onePageItems;
        else
            displyItemTo = displyItemTo - remainder;

        DisplayItems();
    }

    private void btnNext_Clicked(object sender, EventArgs e)
    {
        // Both bounds move forward by one page. DisplayItems later trims the end if it passes the
        // student count.
        displyItemFrom = displyItemFrom + onePageItems;
        displyItemTo = displyItemTo + onePageItems;
        DisplayItems();
    }
}
