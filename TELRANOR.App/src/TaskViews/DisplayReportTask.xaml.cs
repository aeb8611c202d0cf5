/*
 * Shows a task's HTML content in a web view and marks the task done when the user submits. Each
 * time the page appears, the task type picks the source: a report fetched for the selected
 * student, a curiosity question looked up by numeric id, or a day-in-history page downloaded by
 * URL. Submitting updates the task status and closes the modal page.
 */
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Task;

namespace TELRANOR.App.Views.TaskViews;

public partial class DisplayReportTask : ContentPage
{
    #region Global Data    
    StudentTask selectedTask = new StudentTask();

    public string htmlContent = "";
    public TaskInfo taskInfo = new TaskInfo();
    #endregion

    #region Default Fucntion
    public DisplayReportTask(StudentTask selectedTask)
    {
        InitializeComponent();
        this.selectedTask = selectedTask;
    }

    protected async override void OnAppearing()
    {
        // Cleared first so that a task type matching none of the cases below leaves it empty, and
        // ShowContent then loads a blank page.
        htmlContent = "";
        base.OnAppearing();
        try
        {
            switch (selectedTask.TaskMaster.TaskType)
            {
                case "display_report":
                    htmlContent = await taskInfo.GetReport(App.Member.SecurityKey, selectedTask.Parameter, App.Member.SelectedStudent.StudentId);
                    break;
                case "dbt_curiosity_que":
                    // Parameter must parse as a 64-bit integer; otherwise Convert throws, the
                    // catch logs it and nothing is shown.
                    htmlContent = await new CuriosityQuestion().GetCuriosityQuestionById(App.Member.SecurityKey, Convert.ToInt64(selectedTask.Parameter));
                    // Wraps the fragment in a full document whose body style allows scrolling,
                    // with touch scrolling on WebKit.
                    htmlContent = "<!DOCTYPE html><html><head><style>body {overflow: auto;-webkit-overflow-scrolling: touch;}</style></head><body>" + htmlContent + "</body></html>";
                    break;
                case "day_in_history":
                    // The URL is the base setting plus the parameter plus ".htm", so parameter 42
                    // requests base + "42.htm".
                    htmlContent = await Helper.Utilities.GetHtmlContentAsync(Setting.dnyContentURI + selectedTask.Parameter + ".htm");
                    htmlContent = "<!DOCTYPE html><html><head><style>body {overflow: auto;-webkit-overflow-scrolling: touch;}</style></head><body>" + htmlContent + "</body></html>";
                    break;
            }
            ShowContent(htmlContent);
        }
        catch (Exception ex)
        {
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "DisplayReportTask.OnAppearing");
        }
    }

    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            btnSubmit.IsEnabled = false;
            // The returned value isn't checked, so the modal closes after any update that doesn't
            // throw.
            await selectedTask.UpdateTaskStatus(selectedTask);
            await Navigation.PopModalAsync();
        }
        catch (Exception ex)
        {
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "DisplayReportTask.btnSubmit_Clicked");
        }
    }
    #endregion

    #region Common Function      
    private void ShowContent(string content)
    {
        try
        {
            HtmlWebViewSource htmlSource = new HtmlWebViewSource
            {
                Html = content
            };
            wvHtmlPage.Source = htmlSource;
        }
        catch (Exception ex)
        {
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "DisplayReportTask.ShowContent");
        }
    }
    #endregion
}
