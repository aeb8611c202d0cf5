/*
 * Steps through a task type's info pages, one per Next tap, and then marks the task complete. On
 * appearing it loads the pages for the task type in the selected student's language and shows the
 * first one. ShowContent both renders the current page and advances infoCounter. The button's text
 * tells the click handler whether to show the next page or submit.
 */
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Task;
using Button = Microsoft.Maui.Controls.Button;

namespace TELRANOR.App.Views.TaskViews;

public partial class DisplayTaskInfo : ContentPage
{
    #region Global Data    
    StudentTask selectedTask = new StudentTask();

    public List<TaskInfo> lstTaskInfo = new List<TaskInfo>();
    public TaskInfo taskInfo = new TaskInfo();

    /// <summary>
    /// Index of the page ShowContent renders next; it stops advancing at the last index.
    /// </summary>
    int infoCounter = 0;
    #endregion

    #region Default Fucntion
    public DisplayTaskInfo(StudentTask selectedTask)
    {
        InitializeComponent();
        this.selectedTask = selectedTask;
    }

    protected async override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            lstTaskInfo = await taskInfo.GetTaskInfoByTaskTypeId(App.Member.SecurityKey, selectedTask.TaskMaster.TaskTypeId, App.Member.SelectedStudent.Language.LanguageId);
            if (lstTaskInfo.Count > 0)
            {
                ShowContent();
            }
        }
        catch (Exception ex)
        {
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "DisplayTaskInfo.OnAppearing");
        }
    }

    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            // The text set by ShowContent acts as the mode switch, and it becomes "Complete" only
            // once the last page is shown.
            if (btnSubmit.Text == "Complete")
            {
                btnSubmit.IsEnabled = false;
                selectedTask.SecurityKey = App.Member.SecurityKey;
                // The modal closes only when the update reports success; otherwise the button
                // stays disabled.
                if (await selectedTask.UpdateTaskStatus(selectedTask))
                {
                    await Navigation.PopModalAsync();
                }
            }
            else
            {
                ShowContent();
            }
        }
        catch (Exception ex)
        {
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "DisplayTaskInfo.OnAppearing");
        }
    }
    #endregion

    #region Common Function
    private void ShowContent()
    {
        try
        {
            lblTitle.Text = lstTaskInfo[infoCounter].Title + " (" + (infoCounter + 1).ToString() + "/" + lstTaskInfo.Count.ToString() + ")";

            HtmlWebViewSource htmlSource = new HtmlWebViewSource
            {
                Html = lstTaskInfo[infoCounter].Description
            };
            wvHtmlPage.Source = htmlSource;

            // With 3 pages, the first call shows index 0 as "(1/3)" and moves to 1. The next shows
            // "(2/3)" and moves to 2. The third shows "(3/3)", sets Complete and keeps the counter
            // at 2.
            if (infoCounter == lstTaskInfo.Count - 1)
            {
                btnSubmit.Text = "Complete";
            }
            else
            {
                btnSubmit.Text = "Next";
                infoCounter++;
            }
        }
        catch (Exception ex)
        {
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "DisplayTaskInfo.ShowContent");
        }
    }
    #endregion
}
