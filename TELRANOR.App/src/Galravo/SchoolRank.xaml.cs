/*
 * Shows a school's student ranking for one class at a time, six students per page. When the page
 * appears it loads the school list and fills the picker with the class names of the first returned
 * school. Setting the picker's index triggers the change handler, which fetches ranks for the
 * constructor's school and the chosen class, resets paging and renders the first page. Back and
 * Next shift the shared from/to window by one page and re-render. Search filters the whole fetched
 * list by name without paging.
 */
using System.Linq;
using System.Collections.Generic;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Galravo;
using TELRANOR.Core.Services;
namespace TELRANOR.App.Views.Galravo;

public partial class SchoolRank : ContentPage
{
    SchoolDataService schoolDataService=new SchoolDataService();
    List<UserLevel> lstUserLevel =new();
    UserLevel userLevel = new();
    School selectedSchool = new();
    School school = new School();
    List<School> lstSchool = new();
    /// <summary>
    /// displyItemFrom is the zero-based index of the first shown item and displyItemTo the
    /// exclusive end; on the last page the end is clamped to the list count.
    /// </summary>
    int displyItemFrom = 0;
    int displyItemTo = 0;
    int onePageItems = 6;
	public SchoolRank(School selectedSchool)
	{
		InitializeComponent();
        this.selectedSchool = selectedSchool;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // Class names come from the first returned entry, not from selectedSchool.
        this.lstSchool = await school.GetStandardMediumBoard(App.Member.SecurityKey);
        pickClass.ItemsSource = lstSchool[0].lstClass.Select(x => x.ClassName).ToArray();
        pickClass.SelectedIndex = 0;
    }

    


    private async void pickClass_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            displyItemFrom = 0;
            displyItemTo =onePageItems;
            // An index of -1 means no class is selected.
            if (pickClass.SelectedIndex != -1)
            {
                // The picker was filled from lstSchool[0].lstClass in the same order, so the
                // picker index maps directly to the class whose id is sent.
                lstUserLevel = await userLevel.GetSchoolStandardRank(App.Member.SecurityKey, selectedSchool.SchoolId, lstSchool[0].lstClass[pickClass.SelectedIndex].ClassId);
                DisplayItems();
            }
        }
        catch (Exception ex)
        {
            // If the fetch fails, the error is logged and the previously shown list stays in
            // place.
            ExceptionLog.SaveErrorLog(ex, App.Member, "SchoolRank.pickClass_SelectedIndexChanged");
        }
    }

    private void DisplayItems()
    {
        // This starts as a full page and is shrunk only on a short last page.
        int itemsToDisplay = onePageItems;
        if (this.lstUserLevel.Count <= itemsToDisplay)
        {
            slPaging.IsVisible = false;
            cvStudents.ItemsSource = lstUserLevel;
        }
        else
        {
            slPaging.IsVisible = true;
            if (displyItemFrom == 0)
            {
                btnBack.IsEnabled = false;
            }
            else
            {
                btnBack.IsEnabled = true;
            }
            if (displyItemTo >= lstUserLevel.Count)
            {
                btnNext.IsEnabled = false;
                // Example with 14 items: the third page has from=12 and to=18, so itemsToDisplay =
                // 14 - (18 - 6) = 2 and to becomes 14, giving the label "From 13 to 14 out of 14".
                itemsToDisplay = this.lstUserLevel.Count - (displyItemTo - itemsToDisplay);
                displyItemTo = this.lstUserLevel.Count;
            }
            else
            {
                btnNext.IsEnabled = true;
            }
            lblPagingStatus.Text = "From " + (displyItemFrom + 1) + " to " + displyItemTo + " out of " + this.lstUserLevel.Count;
            cvStudents.ItemsSource = null;
            // This guard keeps GetRange from getting an out-of-range window; otherwise the full
            // list is shown.
            if (displyItemFrom >= 0 && displyItemFrom < lstUserLevel.Count && itemsToDisplay >= 0 && displyItemFrom + itemsToDisplay <= lstUserLevel.Count)
            {
                List<UserLevel> lstResult = lstUserLevel.GetRange(displyItemFrom, itemsToDisplay);
                cvStudents.ItemsSource = lstResult;
            }
            else
            {
                cvStudents.ItemsSource = lstUserLevel;
            }
        }
    }

    private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Clearing the search restores the full list rather than the current page.
        if (string.IsNullOrWhiteSpace(e.NewTextValue))
        {
            cvStudents.ItemsSource = lstUserLevel;
        }
    }

    private void sbSearch_SearchButtonPressed(object sender, EventArgs e)
    {
        // The search text and the names are lowercased to match. Results are not paged and leave
        // the paging bar as it was.
        cvStudents.ItemsSource = lstUserLevel.Where(list => list.Student.FullName.ToLower().Contains(sbSearch.Text.ToLower()));
    }

    private async void btnHelp_Clicked(object sender, EventArgs e)
    {
        // Only medium ids 1 to 4 show a notice, in English for 1 and 4 and in Marathi for 2 and 3.
        // Any other id shows nothing.
        switch (App.Member.SelectedStudent.LearningMedium.LearningMediumId)
        {
            case 1:
            case 4:
                await DisplayAlert(App.AppName, "Cash prizes and digital certificates will be given to the students who come in the first 5 ranks according to each grade on May 1 every year through School Rank. The rank is determined by the total number of Assessments and Revision Tests completely solved. If the number is equal, the points obtained are taken into account to decide the rank.", "Ok");
                break;
            case 2:
            case 3:
                await DisplayAlert(App.AppName, "स्कूल रॅंक च्या माध्यमातून दरवर्षी १ मे ला प्रत्येक इयत्तेनुसार पहिल्या ५ रॅंक मध्ये येणाऱ्या विद्यार्थ्याना रोख बक्षिसे आणि डिजिटल प्रशस्तीपत्र दिले जाणार आहे. पूर्णपणे सोडविलेल्या Assessments आणि Revision Tests ची एकूण संख्या वरून रॅंक ठरविली जाते. सारखी संख्या आली तर मिळालेले points रॅंक ठरविण्यासाठी लक्षात घेतले जातात.", "Ok");
                break;
        }
    }

    private void btnBack_Clicked(object sender, EventArgs e)
    {
        displyItemFrom -= onePageItems;
        // This undoes the last-page clamp. For example, with to=14 and from=12 the remainder is 2,
        // so to becomes 12 and from becomes 6, which is items 7 to 12. When to is a multiple of
        // six, a full page is subtracted.
        int remainder = displyItemTo % onePageItems;
        if (remainder == 0)
        {
            displyItemTo -= onePageItems;
        }
        else
        {
            displyItemTo -= remainder;
        }

        DisplayItems();
    }

    private void btnNext_Clicked(object sender, EventArgs e)
    {
        // Both ends move by a page, and DisplayItems clamps the end. Next is disabled on the last
        // page, so from stays below the count.
        displyItemFrom += onePageItems;
        displyItemTo += onePageItems;
        DisplayItems();
    }
}
