/*
 * Handles a tap on the Galravo school menu. It stores the chosen menu id in the page's
 * selectedMenu field and in app preferences, then checks the sign-in, learning medium and role.
 * Only after those checks does it show the matching panel, open an external page or push the doubt
 * list. Any exception is logged against the current member rather than rethrown, because an async
 * void handler has no caller that could observe it.
 */
using TELRANOR.App.Helper;
using TELRANOR.App.Views.UserManagement;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;

namespace TELRANOR.App.Views.Galravo;

public partial class GalravoStudentHome : ContentPage
{
    async void cvGalravoSchoolMenu_SelectionChanged(System.Object sender, SelectionChangedEventArgs e)
    {
        try
        {
            // An empty selection or an item that is not a SchoolMenu gives null here. If that null
            // gets past the checks, it matches no case below, so all panels are simply hidden.
            selectedMenu = (e.CurrentSelection.FirstOrDefault() as SchoolMenu)?.MenuId;
            // The choice is saved before any check, so a menu that is refused below is still
            // remembered.
            Preferences.Set("GalravoSelectedMenu", selectedMenu);

            // With no signed-in member, the registration modal opens and nothing on this page
            // changes.
            if (App.Member == null)
            {
                await Navigation.PushModalAsync(new Registration());
                return;
            }

            // A LearningMediumId of 0 counts as "not set". Which message appears then depends on
            // the role, and the handler stops either way.
            if (App.Member.SelectedStudent.LearningMedium.LearningMediumId == 0)
            {
                if (App.Member.SelectedStudent.Role.RoleId == (int)MemberRoleEnum.Scholar ||
                    App.Member.SelectedStudent.Role.RoleId == (int)MemberRoleEnum.SchoolHead ||
                    App.Member.SelectedStudent.Role.RoleId == (int)MemberRoleEnum.Admin)
                {
                    await DisplayAlert(App.AppName, "You can't use this service in this role. You can create new profile as STUDENT and experience it.", "Ok");

                }
                else
                    await DisplayAlert(App.AppName, "Please go to Happening and Todo tab. Complete nesessary tasks./ Update Profile from Side Menu. Set your Learning Medium. After that you can use this service.", "Ok");
                return;
            }

            // Scholar, SchoolHead and Admin roles may open only SchoolRank; other menus stop here.
            if ((App.Member.SelectedStudent.Role.RoleId == (int)MemberRoleEnum.Scholar ||
                    App.Member.SelectedStudent.Role.RoleId == (int)MemberRoleEnum.SchoolHead ||
                    App.Member.SelectedStudent.Role.RoleId == (int)MemberRoleEnum.Admin) && selectedMenu != "SchoolRank")
            {
                await DisplayAlert(App.AppName, "You can't use this service in this role. You can create new profile as STUDENT and experience it.", "Ok");

                return;
            }
            // All panels are hidden first so only the chosen one ends up visible; AboutGalravo and
            // Doubt leave every panel hidden.
            slSubjectList.IsVisible = false;
            slAssessmentList.IsVisible = false;
            slRelearn.IsVisible = false;
            slRevision.IsVisible = false;
            slProgress.IsVisible = false;
            slSchoolRank.IsVisible = false;

            // Panels are hidden before this point, so a menu that only shows an alert leaves the
            // page blank.
            switch (selectedMenu)
            {
                case "Home":
                    ShowHome();
                    break;
                case "Assessment":
                    ShowAssessment();
                    break;
                case "Relearn":
                    ShowRelearnActivity();
                    break;
                case "Revision":
                    ShowRevisionTest();
                    break;
                case "Progress":
                    ShowProgressReport();
                    break;
                case "SchoolRank":
                    // The school must exist and have a SchoolId above 1. For example, SchoolId 1
                    // gives the same alert as a null school, and slSchoolRank stays hidden.
                    if (App.Member.SelectedStudent.School != null)
                    {
                        if (App.Member.SelectedStudent.School.SchoolId > 1)
                        {
                            ShowSchoolRank();
                            break;
                        }
                        else
                        {
                            await DisplayAlert(App.AppName, "Please define your school first.", "Ok");

                            break;
                        }
                    }
                    else
                    {
                        await DisplayAlert(App.AppName, "Please define your school first.", "Ok");

                        break;
                    }
                case "AboutGalravo":
                    await Browser.OpenAsync("https://learning-portal.example/galravo/info.htm");
                    break;
                case "Doubt":
                    // This is a normal push, not a modal one, so going back returns to this page.
                    await Navigation.PushAsync(new DoubtListPage());
                    break;
            };

        }
        catch (Exception ex)
        {
            // Failures from alerts or navigation land here too. This can leave the panels partly
            // hidden.
            ex.SaveErrorLog(App.Member, "GalravoHome.cvGalravoMenu_SelectionChanged");
        }
    }

}
