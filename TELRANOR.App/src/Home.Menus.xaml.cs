using TELRANOR.App.Views.Galravo;
using TELRANOR.App.Views.Sales;
using TELRANOR.App.Views.SchoolViews;
using TELRANOR.App.Views.ScienceExhibition;
using TELRANOR.App.Views.TaskViews;
using TELRANOR.App.Views.UserManagement;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;

namespace TELRANOR.App.Views;

public partial class Home : ContentPage
{
    /// <summary>
    /// Fills the menus whose ids this piece's handlers switch on from Core's SchoolMenu factories and
    /// shows the sections the member's role uses: the Galravo menu for everyone, the school admin
    /// panel for school staff (roles 18 to 22, Principal to SchoolStaff), the telecaller menu for
    /// Telecaller (38) and ScholarImplementation (39), and there the franchise menu for BusinessAssociate (2)
    /// and BusinessPartner (3); the GMRT list adds the exhibition dashboard for SE_Admin (31) and SE_Coordinator
    /// (34). The sign-in button shows until someone signs in.
    /// </summary>
    private void SetupPage()
    {
        SchoolMenu schoolMenu = new SchoolMenu();
        long roleId = App.Member?.SelectedStudent?.Role?.RoleId ?? 0;
        btnRegistration.IsVisible = App.Member == null;
        cvGalravoMenu.ItemsSource = schoolMenu.GetGalravoMenu();
        cvGMRT.ItemsSource = schoolMenu.GetGMRTMenu(roleId).UnionBy(schoolMenu.GetMenu(), m => m.MenuId).ToList();
        if (App.Member != null)
            cvEduServices.ItemsSource = schoolMenu.GetEduServices();
        if (roleId >= 18 && roleId <= 22)
        {
            cvSchoolMenu.ItemsSource = schoolMenu.GetSchoolMenu(roleId);
            slSchoolMenu.IsVisible = true;
        }
        if (roleId == (long)TELRANOR.Core.Enum.Lists.Role.Telecaller || roleId == (long)TELRANOR.Core.Enum.Lists.Role.ScholarImplementation)
        {
            cvTelecallerMenu.ItemsSource = roleId == (long)TELRANOR.Core.Enum.Lists.Role.Telecaller ? schoolMenu.GetTelecallerMenu() : schoolMenu.GetScholarImplementationMenu();
            slTelecallerMenu.IsVisible = true;
        }
        // Vidnyan Ganga, Talk with Scientist, knowledge bank and academic resources: OpenMenuPage opens their pages.
        cvVidnyanganga.ItemsSource = schoolMenu.GetVidnyanGangaMenu();
        cvTws.ItemsSource = schoolMenu.GetTWSMenu();
        cvKB.ItemsSource = schoolMenu.GetDBTMenu();
        cvLearnAcademics.ItemsSource = schoolMenu.GetLearnAcademicMenu().Concat(schoolMenu.GetMenuByRole()).ToList();
        if (roleId == (long)TELRANOR.Core.Enum.Lists.Role.BusinessAssociate || roleId == (long)TELRANOR.Core.Enum.Lists.Role.BusinessPartner)
        {
            cvTelecallerMenu.ItemsSource = schoolMenu.GetFranchiseMenu(new Role().GetRole(roleId));
            slTelecallerMenu.IsVisible = true;
        }
    }

    /// <summary>
    /// Galravo menu handler: profile and role checks run before any navigation, so an unregistered
    /// member or one with no learning medium never reaches the switch. Exceptions are logged rather
    /// than rethrown, as an async void handler would otherwise crash the app.
    /// </summary>
    private async void cvGalravoMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        try {
            // The server's menu items (ApplicationSchoolMenu) go to Home.xaml.cs's handler.
            if (e.CurrentSelection.FirstOrDefault() is not (null or SchoolMenu)) { cvGalravoMenu_ApplicationMenuSelected(sender, e); return; }
            var menu = e.CurrentSelection.FirstOrDefault() as SchoolMenu;
            // Cleared (as Home's other menus do) so the same item opens again; the clearing comes back here with null.
            if (menu == null) return;
            ((CollectionView)sender).SelectedItem = null;
            string MenuID = menu?.MenuId;
            // No member means no profile to check, so registration opens as a modal and nothing
            // else runs.
            if (App.Member == null)
            {
                await Navigation.PushModalAsync(new Registration());
                return;
            }
            // A learning medium id of zero counts as unset; the message differs by role because
            // Scholar, SchoolHead and Admin cannot use these screens even once it is set.
            if (App.Member.SelectedStudent.LearningMedium.LearningMediumId == 0)
            {
                if(App.Member.SelectedStudent.Role.RoleId == (int)MemberRoleEnum.Scholar ||
                    App.Member.SelectedStudent.Role.RoleId == (int)MemberRoleEnum.SchoolHead ||
                    App.Member.SelectedStudent.Role.RoleId == (int)MemberRoleEnum.Admin)
                    await DisplayAlert(App.AppName, "You can't use this service in this role. You can create new profile as STUDENT and experience it.", "Ok");
                else
                await DisplayAlert(App.AppName, "Please go to Happening and Todo tab. Complete nesessary tasks./ Update Profile from Side Menu. Set your Learning Medium. After that you can use this service.", "Ok");
                return;
            }
            // Scholar, SchoolHead and Admin roles may open only SchoolRank; every other menu id
            // stops here for them, including a null id from a cleared selection.
            if ((App.Member.SelectedStudent.Role.RoleId == (int)MemberRoleEnum.Scholar ||
                    App.Member.SelectedStudent.Role.RoleId == (int)MemberRoleEnum.SchoolHead ||
                    App.Member.SelectedStudent.Role.RoleId == (int)MemberRoleEnum.Admin) && MenuID != "SchoolRank")
            {
                await DisplayAlert(App.AppName, "You can't use this service in this role. You can create new profile as STUDENT and experience it.", "Ok");
                return;
            }
            switch (MenuID)
            {
                case "SchoolRank":
                    if (App.Member.SelectedStudent.School != null)
                    {
                        // A school id of 1 or less is treated the same as no school, so the
                        // ranking page only opens for a defined school.
                        if (App.Member.SelectedStudent.School.SchoolId > 1)
                        {
                            await Navigation.PushAsync(new SchoolRank(App.Member.SelectedStudent.School));
                        }
                        else
                        {
                            await DisplayAlert(App.AppName, "Please define your school first.", "Ok");
                        }
                    }
                    else
                    {
                        await DisplayAlert(App.AppName, "Please define your school first.", "Ok");
                    }
                    break;
                case "Report":
                    await Navigation.PushAsync(new ReportCard(App.Member.SelectedStudent, false));
                    break;
                case "Home":
                    await Shell.Current.GoToAsync(nameof(GalravoStudentHome));
                    break;
                // A member shown the school demo takes the demo assessment and revision test.
                case "Assessment":
                    await Navigation.PushAsync(App.Member.ShowSchoolDemo ? new DemoAssessment() : new AssessmentHome());
                    break;
                case "Revision":
                    await Navigation.PushAsync(App.Member.ShowSchoolDemo ? new DemoRevisionTest() : new RevisionTestReportPage());
                    break;
                case "AboutGalravo":
                    await Browser.OpenAsync("https://learning-portal.example/galravo/info.htm", BrowserLaunchMode.SystemPreferred);
                    break;
                case "Doubt":
                    await Navigation.PushAsync(new DoubtListPage());
                    break;
                case "TeacherChallenge":
                    await Navigation.PushAsync(new ChallengeDetail());
                    break;
                // An unknown or null menu id, as when the selection is cleared, does nothing.
                default:
                    break;
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "Home.cvGalravoMenu_SelectionChanged");
        }
    }

    /// <summary>
    /// School menu handler for staff. Unlike the Galravo handler it does no member null check, so a
    /// null member or selected student throws and is only logged.
    /// </summary>
    private async void cvSchoolMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        try
        {
            // The server's menu items (ApplicationSchoolMenu) go to Home.xaml.cs's handler.
            if (e.CurrentSelection.FirstOrDefault() is not (null or SchoolMenu)) { cvSchoolMenu_ApplicationMenuSelected(sender, e); return; }
            var menu = e.CurrentSelection.FirstOrDefault() as SchoolMenu;
            // Cleared (as Home's other menus do) so the same item opens again; the clearing comes back here with null.
            if (menu == null) return;
            ((CollectionView)sender).SelectedItem = null;
            string MenuID = menu?.MenuId;
            // The division's class is set to a fresh instance and then overwritten with the
            // student's own class, so after these two lines the division always shares the
            // student's SchoolClass object.
            App.Member.SelectedStudent.SchoolDivision.SchoolClass = new SchoolClass();
            App.Member.SelectedStudent.SchoolDivision.SchoolClass = App.Member.SelectedStudent.SchoolClass;
            switch (MenuID)
            {
                case "MarkChapter":
                    // Passing null gives these screens no preset teacher or record to work from.
                    await Navigation.PushModalAsync(new MarkLearnedChaptersTeacher(null));
                    break;
                case "ClassMaster":
                    await Navigation.PushAsync(new ClassesMaster(App.Member.SelectedStudent.School));
                    break;
                case "ScholarDashboard":
                    await Navigation.PushAsync(new SchoolViews.Dashboard(App.Member.SelectedStudent.School));
                    break;
                case "IMPSchoolMaster":
                    await Navigation.PushAsync(new SchoolMaster(App.Member.SelectedStudent.School));
                    break;
                case "SchoolPanel":
                    await Navigation.PushAsync(new GalravoTeacherHome());
                    break;
                case "Classes":
                    await Navigation.PushAsync(new ClassesAllList(App.Member.SelectedStudent.School));
                    break;
                case "defineTeacherStandard":
                    await Navigation.PushModalAsync(new DefineTeacherStandard(null));
                    break;
                case "defineTeachingSubject":
                    await Navigation.PushModalAsync(new DefineTeachingSubject(null));
                    break;
                case "defineSchoolAdmin":
                    await Navigation.PushModalAsync(new DefineSchoolAdmin());
                    break;
                case "TeacherMaster":
                    await Navigation.PushAsync(new StaffMaster(App.Member.SelectedStudent.School));
                    break;
                case "VGEvaluation":
                    await Navigation.PushAsync(new Evaluation());
                    break;
                case "MyChallenges":
                    await Navigation.PushAsync(new TeacherChallengeDashboardPage());
                    break;
                default:
                    break;
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "Home.cvSchoolMenu_SelectionChanged");
        }

    }

    /// <summary>
    /// GMRT science exhibition menu handler: Core's exhibition ids (GetGMRTMenu and GetMenu) open the
    /// ScienceExhibition pages; ids with no page here (aboutgmrt, Rules, result) do nothing.
    /// </summary>
    private async void cvGMRT_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        try
        {
            // The server's menu items (ApplicationSchoolMenu) go to Home.xaml.cs's handler.
            if (e.CurrentSelection.FirstOrDefault() is not (null or SchoolMenu)) { cvGMRT_ApplicationMenuSelected(sender, e); return; }
            string MenuID = (e.CurrentSelection.FirstOrDefault() as SchoolMenu)?.MenuId;
            ((CollectionView)sender).SelectedItem = null;
            switch (MenuID)
            {
                case "MyProject":
                    await Navigation.PushAsync(new MyProject(App.Member.SelectedStudent.School.SchoolId));
                    break;
                case "groupwise":
                    await Navigation.PushAsync(new ExhibitionDetail());
                    break;
                case "schoolwise":
                    await Navigation.PushAsync(new SchoolProjectListing());
                    break;
                case "ParticipantCertificate":
                    await Navigation.PushAsync(new DownloadParticipantCertificate());
                    break;
                case "TeacherCertificate":
                    await Navigation.PushAsync(new DownloadTeacherCertificate());
                    break;
                case "SEDashboard":
                    await Navigation.PushAsync(new ScienceExhibition.Dashboard());
                    break;
                default:
                    break;
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "Home.cvGMRT_SelectionChanged");
        }
    }

    /// <summary>
    /// Edu services menu handler (Core's GetEduServices): only GK Tests has a page here.
    /// </summary>
    private async void cvEduServices_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Cleared (as Home's other menus do) so the same item opens again; the clearing comes back here with null.
        ((CollectionView)sender).SelectedItem = null;
        if ((e.CurrentSelection.FirstOrDefault() as SchoolMenu)?.MenuId == "GKTest")
            await Navigation.PushAsync(new PracticeTestList());
    }

    /// <summary>
    /// Telecaller menu handler: no role or profile checks happen here, so access depends on which
    /// members are shown this menu.
    /// </summary>
    private async void cvTelecallerMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        try
        {
            // The server's menu items (ApplicationSchoolMenu) go to Home.xaml.cs's handler.
            if (e.CurrentSelection.FirstOrDefault() is not (null or SchoolMenu)) { cvTelecallerMenu_ApplicationMenuSelected(sender, e); return; }
            var menu = e.CurrentSelection.FirstOrDefault() as SchoolMenu;
            ((CollectionView)sender).SelectedItem = null;
            string MenuID = menu?.MenuId;
            switch (MenuID)
            {
                case "CallingList":
                    await Navigation.PushAsync(new DashboardTeleCaller());
                    break;
                case "ActivateOrder":
                    await Navigation.PushAsync(new ManualActivation());
                    break;
                case "DayReport":
                    await Navigation.PushAsync(new CallingDayReport());
                    break;
                case "SalesReport":
                    await Navigation.PushAsync(new SalesReport());
                    break;
                case "SchoolReg":
                    await Navigation.PushAsync(new SchoolViews.SchoolRegistration());
                    break;
                case "TeleMySchool":
                    // Both TeleMySchool and ScholarSchoolList open the same list with the
                    // "Implementation" argument; changing one entry does not change the other.
                    await Navigation.PushAsync(new ScholarRegSchoolList("Implementation"));
                    break;
                case "ScholarSchoolList":
                    await Navigation.PushAsync(new ScholarRegSchoolList("Implementation"));
                    break;
                case "Login":
                    await Navigation.PushAsync(new AnyLogin());
                    break;
                case "GetOTP":
                    await Navigation.PushAsync(new GetRecentOTP());
                    break;
                case "Dashboard":
                case "BADashboard":
                    await Navigation.PushAsync(new FranchiseDashboard(MenuID));
                    break;
                case "RegList":
                    await Navigation.PushAsync(new FranchiseMemberDetail());
                    break;
                case "Orders":
                    await Navigation.PushAsync(new FranchiseOrders());
                    break;
                case "TeamList":
                    await Navigation.PushAsync(new TeamReport());
                    break;
                case "Referral":
                    await Navigation.PushAsync(new UserProfile.ReferralUsers(App.Member.MemberId));
                    break;
                default:
                    break;
            }
        }
        catch (Exception ex)
        {
            // The method name is passed so logged errors can be traced back to this handler.
            ExceptionLog.SaveErrorLog(ex, App.Member, "Home.cvTelecallerMenu_SelectionChanged");
        }
    }

    /// <summary>
    /// Opens the page of a Core SchoolMenu tile of the Vidnyan Ganga, Talk with Scientist, knowledge
    /// bank and academic resource lists; their handlers in Home.xaml.cs pass those tiles here.
    /// </summary>
    private async Task OpenMenuPage(SchoolMenu menu)
    {
        try
        {
            switch (menu.MenuId)
            {
                case "ActivityVideos":
                    await Navigation.PushAsync(new VidnyanGanga.AllActivityVideo());
                    break;
                case "HCSession":
                    await Navigation.PushAsync(new VidnyanGanga.HCSession());
                    break;
                case "SubmitVideo":
                    await Navigation.PushAsync(new VidnyanGanga.SubmitActivityVideo());
                    break;
                case "AskQuestion":
                    await Navigation.PushAsync(new VidnyanGanga.StudentAllQuestion());
                    break;
                case "StudentQues":
                    await Navigation.PushAsync(new VidnyanGanga.StudentUnAnsweredQuestions());
                    break;
                case "ExpertQuestion":
                    await Navigation.PushAsync(new VidnyanGanga.ExpertAllQuestions());
                    break;
                case "AskQue":
                case "Episode":
                    // The talk is the first of the member's competition activities from the backend.
                    var talk = (await new TELRANOR.Core.Model.Competition.CompetitionActivity().GetCompetitionActivity(App.Member?.SecurityKey)).FirstOrDefault();
                    await Navigation.PushAsync(menu.MenuId == "AskQue" ? new TalkWithScientist.TWSQuestions(talk) : new TalkWithScientist.Episodes(talk));
                    break;
                case "AcademicResources":
                    await Navigation.PushAsync(new SyllabusContent.SyllabusContentPage());
                    break;
                case "KnowledgeResources":
                    await Navigation.PushAsync(new ALVANEXResources.ALVANEXResourseCategory());
                    break;
                case "Resourses":
                    await Navigation.PushAsync(new OtherResourse.ResourseCategory());
                    break;
                case "DayInHistory":
                    await Navigation.PushAsync(new DailyBrainTonic.DayInHistory());
                    break;
                case "KnowState":
                case "KnowWorld":
                case "KnowCountry":
                case "WhyWhereWhat":
                case "Person":
                case "Place":
                    // The knowledge bank from its top (parent 0), under the tile's name.
                    await Shell.Current.GoToAsync(nameof(KnowledgeBank.KBCategories) + "?title=" + Uri.EscapeDataString(menu.MenuName) + "&titleId=0");
                    break;
                default:
                    break;
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "Home.OpenMenuPage");
        }
    }
}
