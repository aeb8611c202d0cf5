/*
 * Shows a member's profiles in a collection view and turns a tap into either opening registration
 * or choosing a profile. When App.IsAnyLogin is false, appearing reloads the member from the first
 * local setting row and the stored security key, then adds placeholder entries before binding
 * App.Member.lstStudent. Choosing a real profile records it, puts its id into the security key and
 * swaps the main page for the shell.
 */
using System.Runtime;
using TELRANOR.App.Views.AdViews;
using TELRANOR.App.LocalDatabase;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;

namespace TELRANOR.App.Views.UserProfile;

public partial class UserList : ContentPage
{

	MemberDataService memberDataService = new MemberDataService();
	LocalDB localDB = new LocalDB();

	List<LDBSetting> lstLDBSetting = new List<LDBSetting>();

	public UserList()
	{
		InitializeComponent();
	}

    protected override void OnAppearing()
    {
        base.OnAppearing();
		try
		{
			if (!App.IsAnyLogin)
			{
				lstLDBSetting = localDB.SelectSetting();
				// Only the first setting row's MemberId is read.
				long MemberId = lstLDBSetting[0].MemberId;
				string securitykey = localDB.GetSecurityKey();
				App.Member = memberDataService.GetMemberById(securitykey, MemberId);
				App.Member.SecurityKey = securitykey;

                bool allProfilesAreStudents = true;
                
                foreach (var st in App.Member.lstStudent)
                {
				    if (st.PhotoFileName == "")
				    {
					    st.PhotoFileName = "person.svg";
				    }

                    // Any profile whose role id is not 23 suppresses the parent placeholder; an
                    // empty list keeps the flag true, so both placeholders are added.
                    if (st.Role.RoleId != 23)
					{
                        allProfilesAreStudents = false;
                    }
                }
                Student student = new Student();
				student.FirstName = "Add new profile";
				student.PhotoFileName = "addnewprofile.svg";
				
				// Placeholders are told apart later only by FirstName, so these texts must match
				// the case labels in the selection handler.
				App.Member.lstStudent.Add(student);

				if (allProfilesAreStudents)
				{
					Student parent = new Student();
					parent.FirstName = "Add Parent profile";
					parent.PhotoFileName = "parents.svg";
					App.Member.lstStudent.Add(parent);
				}
				

            }
			cvUserList.ItemsSource = App.Member.lstStudent;
		}
		catch (Exception ex)
		{
            ExceptionLog.SaveErrorLog(ex,App.Member, "userlist.OnAppearing");
        }
    }

   

    private async void cvUserList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        try
        {
            Student student = e.CurrentSelection.FirstOrDefault() as Student;

		    switch (student.FirstName)
		    {
			    case "Add new profile":
				    await Navigation.PushModalAsync(new UserManagement.NewUserReg(""));
				    return;

				case "Add Parent profile":
                    await Navigation.PushModalAsync(new UserManagement.NewUserReg("Parent"));
                    return;
			    default:
				    App.Member.SelectedStudent = student;
				    var splitted= App.Member.SecurityKey.Split("!");
				    // A four-part key gains the id as a fifth part; otherwise the first four parts
				    // are kept and the rest replaced, so "a!b!c!d!7" becomes "a!b!c!d!9" for
				    // student 9.
				    if(splitted.Length==4)
				    {
                        App.Member.SecurityKey = App.Member.SecurityKey + "!" + App.Member.SelectedStudent.StudentId;
                    }
				    else
				    {
                        App.Member.SecurityKey = splitted[0] + "!"+splitted[1] + "!" + splitted[2] + "!" + splitted[3] + "!" +App.Member.SelectedStudent.StudentId;
                    }
                    
				    break;
		    }

		    // Reached only for real profiles, since both placeholder cases return first.
		    Application.Current.MainPage = new AppShell();
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "userlist.cvUserList_SelectionChanged");
        }
	}
}
