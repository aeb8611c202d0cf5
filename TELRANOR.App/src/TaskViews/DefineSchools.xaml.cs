/*
 * A MAUI page that lets the member attach a school to the selected student as part of a task.
 * Cascading pickers load states, districts, sub-districts and pincodes from service calls keyed by
 * the member's security key. A keyword search within the chosen sub-district lists matching
 * schools, and confirming one updates the student, reloads the member and closes the modal. When a
 * search finds nothing, a register button appears that switches to a form for saving a new school
 * under a chosen pincode, after which the search runs again. Each lst* field holds the last
 * fetched list, and picker indices are used directly as positions in it.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Task;
using TELRANOR.Core.Services;

namespace TELRANOR.App.Views.TaskViews;

public partial class DefineSchools : ContentPage
{
    /// <summary>
    /// Used only after a successful school update, to reload the member.
    /// </summary>
    MemberDataService memberDataService = new MemberDataService();
    /// <summary>
    /// These entity instances serve only to call their fetch methods; the matching lists keep
    /// results in the same order as the picker items built from them.
    /// </summary>
    State state = new State();
    List<State> lstState = new List<State>();
    District district = new District();
    List<District> lstDistrict = new List<District>();
    SubDistrict subDistrict = new SubDistrict();
    List<SubDistrict> lstSubDistrict = new List<SubDistrict>();
    Village village = new Village();
    List<Village> lstVillage = new List<Village>();
    School school = new School();
    List<School> lstSchool = new List<School>();
    Pincode pincode = new Pincode();
    List<Pincode> lstPincode = new List<Pincode>();
    /// <summary>
    /// Supplied by the constructor and attached to the student sent with the school update.
    /// </summary>
    StudentTask selectedTask = new StudentTask();

    public DefineSchools(StudentTask selectedTask)
    {
        InitializeComponent();
        this.selectedTask = selectedTask;
    }

    protected override async void OnAppearing()
    {
        try
        {
            base.OnAppearing();

            // States are fetched each time the page appears; the picker shows names only, so the
            // selected index is later mapped back to lstState to get the id.
            lstState = await state.GetState(App.Member.SecurityKey);
            pickerState.ItemsSource = lstState.Select(x => x.StateName).ToArray();

            // The register option stays hidden until a search returns no schools.
            slRegisterButton.IsVisible = false;
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineSchools.OnAppearing");
        }
    }

    private async void StatePicker_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // An index of -1 means nothing is selected, and using it would be an invalid position
            // in lstState.
            if(pickerState.SelectedIndex != -1)
            {
                // The index maps straight into lstState because the picker items were projected
                // from it in order; for example, index 2 gives the third state's StateId.
                lstDistrict = await district.GetDistrict(App.Member.SecurityKey, lstState[pickerState.SelectedIndex].StateId);
                pickerDistrict.ItemsSource = lstDistrict.Select(x => x.DistrictName).ToArray();
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineSchools.StatePicker_SelectedIndexChanged");
        }
    }

    private async void DistrictPicker_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if (pickerDistrict.SelectedIndex != -1)
            {
                lstSubDistrict = await subDistrict.GetSubDistrict(App.Member.SecurityKey, lstDistrict[pickerDistrict.SelectedIndex].DistrictId);
                pickerSubDistrict.ItemsSource = lstSubDistrict.Select(x => x.SubDistrictName).ToArray();
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineSchools.DistrictPicker_SelectedIndexChanged");
        }
    }

    private async void SubDistrictPicker_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if (pickerSubDistrict.SelectedIndex != -1)
            {
                // Pincodes are loaded per sub-district and are used only by the new-school form.
                lstPincode = await pincode.GetPincodeBySubDistrictId(App.Member.SecurityKey, lstSubDistrict[pickerSubDistrict.SelectedIndex].SubDistrictId);
                pickerPincode.ItemsSource = lstPincode.Select(x => x.PincodeNumber).ToArray();
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineSchools.SubDistrictPicker_SelectedIndexChanged");
        }
    }

    private async void SearchButton_Clicked(object sender, EventArgs e)
    {
        try
        {
            // The search is scoped by SubDistrictId, so a sub-district must be chosen first.
            if (pickerSubDistrict.SelectedIndex == -1)
            {
                await DisplayAlert(App.AppName, "Please select Tahsil.", "Ok");
                return;
            }
            // A null or empty keyword shows a short toast instead of searching.
            if (!string.IsNullOrEmpty(txtSchoolNameKeyword.Text))
            {
                // Runs without being awaited; LoadSchool logs its own exceptions.
                LoadSchool();
            }
            else
            {
                _ = CommunityToolkit.Maui.Alerts.Toast.Make("Please enter school any word of your school name.", CommunityToolkit.Maui.Core.ToastDuration.Short, 14).Show();
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineSchools.SearchButton_Clicked");
        }
    }

    private async void LoadSchool()
    {
        try
        {
            lstSchool = await school.SearchSchool(App.Member.SecurityKey, lstSubDistrict[pickerSubDistrict.SelectedIndex].SubDistrictId, txtSchoolNameKeyword.Text);
            cvSchool.ItemsSource = lstSchool;
            // Any SelectionChanged raised with an empty selection returns early at the null check
            // in cvSchool_SelectionChanged.
            cvSchool.SelectedItem = null;
            if (lstSchool.Count > 0)
            {
                // Each row is given 45 units of height; for example, 4 schools give a request of
                // 180.
                cvSchool.HeightRequest = (lstSchool.Count * 45);
            }
            else
            {
                // No match reveals the option to register a new school.
                slRegisterButton.IsVisible = true;
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineSchools.SearchButton_Clicked");
        }
    }

    private async void cvSchool_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        try
        {
            // CurrentSelection is cast to a list and its first item to School; either step yields
            // null if it does not match.
            School selectedSchool = (e.CurrentSelection as IList<object>)?.FirstOrDefault() as School;
            if (selectedSchool == null)
            {
                return;
            }
            bool result = await DisplayAlert(App.AppName, "You select " + selectedSchool.SchoolName + ". Is this your school?", "Yes", "No");
            if (result)
            {
                // Builds the update payload from the chosen school, the current security key, the
                // selected student's id and the task.
                Student student = new Student();
                student.School = new School();
                student.School = selectedSchool;
                student.SecurityKey = App.Member.SecurityKey;
                student.StudentId = App.Member.SelectedStudent.StudentId;
                student.Task = selectedTask;
                if (await student.UpdateSchool(student))
                {
                    // The member is reloaded so its student list reflects the update; the key just
                    // used is set back on it, and SelectedStudent is found again by id, which
                    // gives null if no student matches.
                    App.Member = memberDataService.GetMemberById(student.SecurityKey, App.Member.MemberId);
                    App.Member.SecurityKey = student.SecurityKey;
                    App.Member.SelectedStudent = App.Member.lstStudent.Where(x => x.StudentId == student.StudentId).FirstOrDefault();  
                    // The modal closes only after a successful update.
                    await Navigation.PopModalAsync();
                }
                else
                {
                    await DisplayAlert(App.AppName, "There is some problem. Please call 5550100123", "Ok");
                }
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineSchools.cvSchool_SelectionChanged");
        }
    }

    private void btnRegisterSchool_Clicked(object sender, EventArgs e)
    {
        // Swaps the search panel for the new-school form.
        slNewSchool.IsVisible = true;
        slSearchSchool.IsVisible = false;
    }

    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(txtSchoolName.Text))
            {
                await DisplayAlert(App.AppName, "Please enter school name.", "Ok");
                return;
            }
            if(pickerPincode.SelectedIndex == -1)
            {
                await DisplayAlert(App.AppName, "Please select pincode.", "Ok");
                return;
            }

            school = new School();
            school.SecurityKey = App.Member.SecurityKey;
            school.SchoolName = txtSchoolName.Text;
            school.Pincode = new TELRANOR.Core.Model.Pincode();
            // The pincode picker index maps into lstPincode in the same way the other pickers map
            // into their lists.
            school.Pincode.PincodeId = lstPincode[pickerPincode.SelectedIndex].PincodeId;
            school.UDISENo = txtUdiseNo.Text;
            if(await school.Save(school))
            {
                await DisplayAlert(App.AppName, "Your school registered successfully. Please select registerd school from list.", "Ok");
                // Reruns the search with the current sub-district and keyword so the newly saved
                // school can be picked from the list.
                LoadSchool();
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineSchools.btnSubmit_Clicked");
        }
    }

    private void btnCancel_Clicked(object sender, EventArgs e)
    {
        // Returns to the search panel without clearing what was typed in the form.
        slSearchSchool.IsVisible = true;
        slNewSchool.IsVisible = false;
    }
}
