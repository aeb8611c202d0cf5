/*
 * A page that lists the staff of one school, lets the user search the list, call or share with a
 * staff member, open a staff record for editing or create a new one, and approve or remove staff.
 * The full list loaded from the service is kept in lstStaff. Searching only swaps the collection
 * view's ItemsSource for a filtered copy, and clearing the search restores the full list. After an
 * approval or removal that returns results, the list is reloaded from the service.
 */
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;
using TELRANOR.App.Views.StudentViews;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using System.Collections.Generic;
using System.Linq;

namespace TELRANOR.App.Views.SchoolViews;
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class StaffMaster : ContentPage
{
    #region Variables
    SchoolStaff schoolStaff = new SchoolStaff();
    School selectedSchool = new School();
    List<SchoolStaff> lstStaff = new List<SchoolStaff>();
    SchoolDataService schoolDataService = new SchoolDataService();
    #endregion

    #region Constructor
    /// <summary>
    /// The school is kept so that every reload queries its SchoolId and every NewStaff page opened
    /// from here gets the same school.
    /// </summary>
    public StaffMaster(School selectedSchool)
	{
		InitializeComponent();
        this.selectedSchool = selectedSchool;
    }
    #endregion

    /// <summary>
    /// Reloading on each appearance means that returning from a NewStaff page shows the current
    /// data.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();
        LoadStaffList();
    }

    /// <summary>
    /// Being async void, this cannot be awaited by callers; any failure is logged under this
    /// method's name and the view keeps its previous items.
    /// </summary>
    private async void LoadStaffList()
    {
        try
        {
            lstStaff = await schoolStaff.GetTeacherBySchoolId(App.Member.SecurityKey, selectedSchool.SchoolId);

            foreach (SchoolStaff staff in lstStaff)
            {
                // A non-empty file name becomes a full image address; for example "a.jpg" becomes
                // Setting.studentImageURI followed by "a.jpg", while an empty name stays empty.
                if (staff.PhotoFileName != "")
                {
                    staff.PhotoFileName = Setting.studentImageURI + staff.PhotoFileName;
                }
            }
            cvStaff.ItemsSource = lstStaff;
        }
        catch (Exception ex)
        {
            TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "StaffMaster.LoadStaffList");
        }
    }

    private async void btnNewStaff_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new NewStaff(null, selectedSchool));
    }

    /// <summary>
    /// When the selection is cleared, FirstOrDefault yields null, so NewStaff gets null here just
    /// as it does from the new-staff button.
    /// </summary>
    private async void cvStaff_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        SchoolStaff param = e.CurrentSelection.FirstOrDefault() as SchoolStaff;
        await Navigation.PushAsync(new NewStaff(param, selectedSchool));
    }

    private void ibCall_Clicked(object sender, EventArgs e)
    {
        SchoolStaff param = (sender as ImageButton).CommandParameter as SchoolStaff;
        // The dialer opens only for a number of exactly ten characters, such as "9876543210"; any
        // other length does nothing.
        if(param.MobileNo != "" && param.MobileNo.Length == 10)
        {
            PhoneDialer.Open(param.MobileNo);
        }
    }

    private async void ibShare_Clicked(object sender, EventArgs e)
    {
        SchoolStaff param = (sender as ImageButton).CommandParameter as SchoolStaff;
        // The same ten-character check gates sharing, but what is shared is the app download link,
        // not the staff member's number.
        if(param.MobileNo != "" && param.MobileNo.Length == 10)
        {
            await ShareUri(Setting.appURI);
        }
    }
    public async Task ShareUri(string uri)
    {
        ShareTextRequest shareText = new ShareTextRequest
        {
            Uri = uri,
            Title = "Bright Sprouts mobile app download link.",
            Text = "Bright Sprouts mobile app download link."
        };

        await Share.RequestAsync(shareText);
    }

    private async void ImageButton_Clicked(object sender, EventArgs e)
    {
        SchoolStaff param = (sender as ImageButton).CommandParameter as SchoolStaff;
        await Navigation.PushAsync(new NewStaff(param, selectedSchool));

    }

    private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Typing text does not filter the list; only clearing the box restores the full list, and
        // filtering waits for the search button.
        if (string.IsNullOrWhiteSpace(e.NewTextValue))
        {
            cvStaff.ItemsSource = lstStaff;
        }
    }
    private void sbSearch_SearchButtonPressed(object sender, EventArgs e)
    {
        // Fields and the search text are lowercased, so matching ignores case. FullName,
        // TeacherType.Type and MobileNo must be non-null or this throws.
        cvStaff.ItemsSource = lstStaff.Where(list =>
                                    (list.FullName.ToLower().Contains(sbSearch.Text.ToLower())) ||
                                    (list.TeacherType.Type.ToLower().Contains(sbSearch.Text.ToLower())) ||
                                    (list.MobileNo.ToLower().Contains(sbSearch.Text.ToLower()))
                                    ).ToList();
    }

    private async void btnApprove_Clicked(object sender, EventArgs e)
    {
        Button btn = sender as Button;
        SchoolStaff staff = btn.CommandParameter as SchoolStaff;
        if (await DisplayAlert(App.AppName, "Do you want to add this teacher in your school staff?", "yes", "no") == true)
        {
            // The staff list is reloaded only when the call returns at least one entry; an empty
            // result leaves the view unchanged.
            List<Student> lstValidation = await new Student().ApproveSchoolStaff(App.Member.SecurityKey, staff.StaffId);
            if (lstValidation.Count > 0)
            {
                LoadStaffList();
            }
        }
    }

    private async void btnRemove_Clicked(object sender, EventArgs e)
    {
        Button btn = sender as Button;
        SchoolStaff staff = btn.CommandParameter as SchoolStaff;
        if (await DisplayAlert(App.AppName, "Do you want to remove from your school staff?", "yes", "no") == true)
        {
            // Same rule as approval: only a non-empty returned list triggers a reload.
            List<Student> lstValidation = await new Student().RemoveFromSchoolStaff(App.Member.SecurityKey, staff.StaffId);
            if (lstValidation.Count > 0)
            {
                LoadStaffList();
            }
        }
    }
}
