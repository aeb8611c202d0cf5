/*
 * Lists the selected student's pending tasks and, when one is tapped, opens a modal page chosen by
 * that task's type string. OnAppearing fetches the list again each time the page shows, using the
 * signed-in member's security key and selected student id, so closing a modal task page refreshes
 * the list. The selection handler hands the chosen StudentTask to the matching page, and for
 * several types also passes the task's Parameter converted to a long. Errors in both paths are
 * written through ExceptionLog.SaveErrorLog instead of being shown to the user.
 */
using TELRANOR.App.Views.AdViews;
using TELRANOR.App.Views.CustomViews;
using TELRANOR.App.Views.Galravo;
using TELRANOR.App.Views.TaskViews;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model.Task;
using Zoom.Views.TaskViews;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;

namespace TELRANOR.App.Views.UserManagement;

public partial class TaskPage : ContentPage
{
    /// <summary>
    /// Holds the most recent fetch result and is replaced on every appearance rather than merged,
    /// so tasks finished elsewhere drop out.
    /// </summary>
    public List<StudentTask> lstTask = new List<StudentTask>();
    /// <summary>
    /// This instance is used only to call GetStudentTask; the selection handler declares its own
    /// local task, which hides this field inside that method.
    /// </summary>
    public StudentTask task = new StudentTask();
    public TaskPage()
    {
        InitializeComponent();
    }
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // Runs on every appearance, not just the first, which is what makes completed tasks
            // disappear after a modal closes.
            lstTask = await task.GetStudentTask(App.Member.SecurityKey, App.Member.SelectedStudent.StudentId);

            // An empty result also replaces the list (so a task just done goes), and the
            // placeholder changes from "loading..." to the no-tasks message.
            cvTask.ItemsSource = lstTask;
            if (lstTask.Count == 0)
                cvTask.EmptyView = "No pending tasks. Click on Services tab.";

        }
        catch (Exception ex)
        {
            // When the fetch throws, the list and placeholder shown before stay as they were, and
            // the failure is recorded with the member and a method tag.
            ExceptionLog.SaveErrorLog(ex,App.Member, "TaskPage.OnAppearing");
        }
    }
    /// <summary>
    /// Returning true suppresses the default back navigation whatever the user answers; the prompt
    /// then decides whether the app closes.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        base.OnBackButtonPressed();

        // The override must return its bool synchronously, so the awaited dialog is queued on the
        // main thread and finishes after this method has already returned.
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            bool answer = await DisplayAlert(App.AppName, "Do you want to exit?", "Yes", "No");
            if (answer == true)
                Microsoft.Maui.Controls.Application.Current.Quit();
        });

        return true;
    }
    private async void cvTask_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        try
        {
            // If the selection is empty or the item is not a StudentTask, the as-cast yields null,
            // the TaskType read below throws, and the catch logs it.
            var task = e.CurrentSelection.FirstOrDefault() as StudentTask;
            // A type string that matches no case falls through silently, so the tap opens nothing.
            switch (task.TaskMaster.TaskType)
            {
                case "iik_info":
                    await Navigation.PushModalAsync(new DisplayTaskInfo(task));
                    break;
                case "galravo_teacher_info":
                    await Navigation.PushModalAsync(new DisplayTaskInfo(task));
                    break;
                case "galravo_student_info":
                    await Navigation.PushModalAsync(new DisplayTaskInfo(task));
                    break;
                case "todo_info_principal":
                    await Navigation.PushModalAsync(new DisplayTaskInfo(task));
                    break;
                case "complete_assessment":
                    // Parameter must hold a number for these pages; for example "42" becomes 42,
                    // while non-numeric text throws a FormatException that ends up in the catch.
                    await Navigation.PushModalAsync(new AssessmentPage(Convert.ToInt64(task.Parameter), task));
                    break;
                case "galravo_parent_info":
                    await Navigation.PushModalAsync(new DisplayTaskInfo(task));
                    break;
                case "galravo_principal_info":
                    await Navigation.PushModalAsync(new DisplayTaskInfo(task));
                    break;
                case "todo_info_student":
                    await Navigation.PushModalAsync(new DisplayTaskInfo(task));
                    break;
                case "todo_info_teacher":
                    await Navigation.PushModalAsync(new DisplayTaskInfo(task));
                    break;
                case "todo_info_parent":
                    await Navigation.PushModalAsync(new DisplayTaskInfo(task));
                    break;
                case "student_mark_chapter":
                    await Navigation.PushModalAsync(new MarkLearnedChapters(task));
                    break;
                case "galravo_revision_test":
                    await Navigation.PushModalAsync(new RevisionAssessmentPage(Convert.ToInt64(task.Parameter), task));
                    break;
                case "view_assessment_result":
                    await Navigation.PushModalAsync(new AssessmentResult(Convert.ToInt64(task.Parameter), task));
                    break;
                case "galravo_activity":
                    await Navigation.PushModalAsync(new ActivityLevelPage(Convert.ToInt64(task.Parameter), task));
                    break;
                case "view_revision_test_result":
                    await Navigation.PushModalAsync(new RevisionTestAnswersheetPage(Convert.ToInt64(task.Parameter), task));
                    break;
                case "define_teaching_standard":
                    await Navigation.PushModalAsync(new DefineTeacherStandard(task));
                    break;
                case "define_teaching_subject":
                    await Navigation.PushModalAsync(new DefineTeachingSubject(task));
                    break;
                case "teacher_mark_chapter":
                    await Navigation.PushModalAsync(new MarkLearnedChaptersTeacher(task));
                    break;
                case "defineSchool":
                    await Navigation.PushModalAsync(new DefineSchools(task));
                    break;
                case "defineStandand":
                    // Membership type 5 gets the combined standard-and-division page; every other
                    // value gets the plain standard page.
                    if (App.Member.SelectedStudent.School.MembershipType == 5)
                        await Navigation.PushModalAsync(new DefineStandardAndDivision(task));
                    else
                        await Navigation.PushModalAsync(new DefineStandard(task));
                    break;
                case "defineLearningMedium":
                    await Navigation.PushModalAsync(new DefineLearningMedium(task));
                    break;
                case "defineDOB":
                    await Navigation.PushModalAsync(new DefineDateOfBirth(task));
                    break;
                case "defineLanguage":
                    await Navigation.PushModalAsync(new DefineCommunicationLanguage(task));
                    break;
                case "defineGender":
                    await Navigation.PushModalAsync(new DefineGender(task));
                    break;
                case "share":
                    await Navigation.PushModalAsync(new ShareContentPage(task));
                    break;
                // These four dbt types share the DBTQuestion page, while dbt_curiosity_que below
                // goes to DisplayReportTask instead.
                case "dbt_state":
                    await Navigation.PushModalAsync(new DBTQuestion(task));
                    break;
                case "dbt_country":
                    await Navigation.PushModalAsync(new DBTQuestion(task));
                    break;
                case "dbt_world":
                    await Navigation.PushModalAsync(new DBTQuestion(task));
                    break;
                case "dbt_did_you_know":
                    await Navigation.PushModalAsync(new DBTQuestion(task));
                    break;
                case "dbt_curiosity_que":
                    await Navigation.PushModalAsync(new DisplayReportTask(task));
                    break;
                case "day_in_history":
                    await Navigation.PushModalAsync(new DisplayReportTask(task));
                    break;
                case "define_class_teacher":
                    await Navigation.PushModalAsync(new DefineDivisionClassTeacher(task));
                    break;
                case "display_report":
                    await Navigation.PushModalAsync(new DisplayReportTask(task));
                    break;

            }
        }
        catch (Exception ex)
        {
            // This catch also covers failures raised while constructing or pushing the modal
            // pages, not only the cast and conversion above.
            ExceptionLog.SaveErrorLog(ex,App.Member, "TaskPage.cvTask_SelectionChanged");
        }
    }
}
