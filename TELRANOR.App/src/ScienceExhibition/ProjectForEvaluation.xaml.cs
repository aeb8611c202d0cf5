/*
 * Steps an evaluator through a project's evaluation questions one at a time and records a mark for
 * each. OnAppearing fetches the question list for the project's AllocationId and shows the first
 * question. btnRate_Clicked saves a mark for an unrated question, reloads the list, and then moves
 * to the next question. Both methods share evaluationQueIndex and the list stored on
 * selectedProject. After the last question, the page pops itself and pushes the Evaluation page.
 * btnPlay_Clicked opens the project's video in a modal player.
 */
namespace TELRANOR.App.Views.ScienceExhibition;

using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.ScienceExhibition;

/// <summary>
/// This Code Behind file is related with view (XAML page)
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ProjectForEvaluation : ContentPage
{
    /// <summary>
    /// Zero-based position in selectedProject.lstEvaQuestion of the question on screen. Only
    /// btnRate_Clicked moves it forward.
    /// </summary>
    int evaluationQueIndex = 0;

    ScienceProject selectedProject = new ScienceProject();

    public ProjectForEvaluation(ScienceProject selectedProject)
    {
        InitializeComponent();

        this.selectedProject = selectedProject;
    }

    protected override async void OnAppearing()
    {
        try
        {
            base.OnAppearing();

            skProjectInfo.BindingContext = selectedProject;
            selectedProject.lstEvaQuestion = new List<EvaluationQuestion>();

            //VgExhibition Eva
            var lstProject = await selectedProject.GetVGEvaluationQueByProjectId(App.Member.SecurityKey, selectedProject.AllocationId);
            // Only the first returned item's questions are used. An empty result throws, and the
            // catch below logs it.
            selectedProject.lstEvaQuestion = lstProject[0].lstEvaQuestion;

            // With index 0 and five questions, the label reads "Que 1/5) " followed by the
            // question text.
            lblQuestion.Text = "Que " + (evaluationQueIndex + 1).ToString() + "/" + selectedProject.lstEvaQuestion.Count.ToString() + ") " + selectedProject.lstEvaQuestion[evaluationQueIndex].QuestionText;
            if (selectedProject.lstEvaQuestion[evaluationQueIndex].Point > 0)
            {
                pickMarks.Items.Clear();
                // The picker gets the items "1" to Point, so Point 3 gives "1","2","3". A picker
                // index is therefore the mark minus one.
                for (int i = 0; i < selectedProject.lstEvaQuestion[evaluationQueIndex].Point; i++)
                {
                    pickMarks.Items.Add((i + 1).ToString());
                }
            }

            // A positive Rating means the question is already marked. The saved mark is shown, and
            // the picker is locked.
            if (selectedProject.lstEvaQuestion[evaluationQueIndex].Rating > 0)
            {
                pickMarks.SelectedIndex = selectedProject.lstEvaQuestion[evaluationQueIndex].Rating - 1;
                pickMarks.IsEnabled = false;
            }
            else
            {
                pickMarks.IsEnabled = true;
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "ProjectForEvaluation.OnAppearing");
        }
    }

    private async void btnPlay_Clicked(object sender, EventArgs e)
    {   
        // The video address is the media prefix, then the project number, then ".mp4".
        await Navigation.PushModalAsync(new VideoPlayerView(Setting.vidnyanGangaMedia + selectedProject.ProjectNo.ToString() + ".mp4"));
    }

    private async void btnRate_Clicked(object sender, EventArgs e)
    {
        try
        {
            if (pickMarks.SelectedIndex == -1)
            {
                await DisplayAlert(App.AppName, "Please give marks.", "Ok");
                return;
            }

            // A Rating of -1 marks an unrated question. Only that case is saved; a rated question
            // just advances.
            if (selectedProject.lstEvaQuestion[evaluationQueIndex].Rating == -1)
            {
                // Disabling the button keeps a second tap from sending the same mark while the
                // save is pending.
                btnRate.IsEnabled = false;

                //VgExhibition Eva
                bool b = await new EvaluationQuestion().SaveVGEvaluationRating(App.Member.SecurityKey, selectedProject.AllocationId, selectedProject.lstEvaQuestion[evaluationQueIndex].QuestionId, Convert.ToInt16(pickMarks.SelectedItem.ToString()));

                if (b)
                {
                    await DisplayAlert(App.AppName, "Marks saved.", "Ok");                 
                    // Reloading replaces the list so that each question's Rating reflects what the
                    // server now holds.
                    var lstProject = await selectedProject.GetVGEvaluationQueByProjectId(App.Member.SecurityKey, selectedProject.AllocationId);
                    selectedProject.lstEvaQuestion = lstProject[0].lstEvaQuestion;
                    pickMarks.SelectedIndex = -1;
                    btnRate.IsEnabled = true;
                }
                else
                {
                    await DisplayAlert(App.AppName, "Rating not saved. Please contact 5550100200", "Ok");
                    btnRate.IsEnabled = true;
                }
            }

            evaluationQueIndex++;
            // Once the index passes the last question, the page is replaced by the Evaluation page
            // instead of showing a question.
            if (evaluationQueIndex == selectedProject.lstEvaQuestion.Count)
            {
                pickMarks.IsEnabled = false;
                btnRate.IsEnabled = false;

                await Navigation.PopAsync();
                await Navigation.PushAsync(new Evaluation());
                return;
            }

            lblQuestion.Text = "Que " + (evaluationQueIndex + 1).ToString() + "/" + selectedProject.lstEvaQuestion.Count.ToString() + ") " + selectedProject.lstEvaQuestion[evaluationQueIndex].QuestionText;
            // An unrated next question gets a rebuilt, cleared and enabled picker. A rated one
            // shows its stored mark, locked.
            if (selectedProject.lstEvaQuestion[evaluationQueIndex].Rating == -1)
            {
                if (selectedProject.lstEvaQuestion[evaluationQueIndex].Point > 0)
                {
                    pickMarks.Items.Clear();
                    for (int i = 0; i < selectedProject.lstEvaQuestion[evaluationQueIndex].Point; i++)
                    {
                        pickMarks.Items.Add((i + 1).ToString());
                    }
                }

                pickMarks.IsEnabled = true;
                pickMarks.SelectedIndex = -1;
            }
            else
            {    
                pickMarks.IsEnabled = false;
                pickMarks.SelectedIndex = selectedProject.lstEvaQuestion[evaluationQueIndex].Rating - 1;
            }          
        }
        catch (Exception ex)
        {
            // Errors are only logged under this method's name, and no message is shown to the
            // user.
            ExceptionLog.SaveErrorLog(ex, App.Member, "ProjectForEvaluation.btnRate_Clicked");
        }
    }
}
