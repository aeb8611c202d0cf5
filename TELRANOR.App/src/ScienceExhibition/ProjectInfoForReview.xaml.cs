/*
 * Shows a project and collects the viewer's ratings, one saved per question in list order. Each
 * time OnAppearing runs, it binds the project, refetches the evaluation questions and keeps only
 * the public rating ones. It then restarts at the first question. ShowQuestion fills the label and
 * the rating picker from questionIndex. Rate saves through Save or VGSave and moves to the next
 * question. After the last question it thanks the viewer and pops the page.
 */
namespace TELRANOR.App.Views.ScienceExhibition;

using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.ScienceExhibition;

/// <summary>
/// Shows one project with its video and takes the viewer's rating on the public rating questions,
/// one question at a time. The VidnyanGanga page of the same name sets isVG, so its video and
/// ratings go to the VidnyanGanga routes.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ProjectInfoForReview : ContentPage
{
    /// <summary>
    /// False here, so the exhibition media path and Save are used unless a subclass sets it.
    /// </summary>
    protected bool isVG = false;
    int questionIndex = 0;
    ScienceProject selectedProject = new ScienceProject();
    List<EvaluationQuestion> lstQuestion = new List<EvaluationQuestion>();

    // Every caller passes "" as the second argument; nothing here shows what else it may carry.
    public ProjectInfoForReview(ScienceProject selectedProject, string source)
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
            questionIndex = 0;
            lstQuestion = (await new EvaluationQuestion().GetAllEvaluationQuestion(App.Member.SecurityKey)).Where(x => x.IsPublicRatingQuestion).ToList();
            // With no public questions the rating frame stays hidden, and ShowQuestion then
            // returns at once.
            frPublicReview.IsVisible = lstQuestion.Count > 0;
            ShowQuestion();
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "ProjectInfoForReview.OnAppearing");
        }
    }

    void ShowQuestion()
    {
        if (questionIndex >= lstQuestion.Count)
        {
            return;
        }
        lblQuestion.Text = "Que " + (questionIndex + 1).ToString() + "/" + lstQuestion.Count.ToString() + ") " + lstQuestion[questionIndex].QuestionText;
        pickRating.Items.Clear();
        // A question with Point 5 offers ratings "1" to "5".
        for (int i = 0; i < lstQuestion[questionIndex].Point; i++)
        {
            pickRating.Items.Add((i + 1).ToString());
        }
        // The selection is cleared so no earlier pick carries over, and Rate asks for a new one.
        pickRating.SelectedIndex = -1;
    }

    private async void btnPlay_Clicked(object sender, EventArgs e)
    {
        // The video address is the chosen media base followed by the project's file name.
        await Navigation.PushModalAsync(new VideoPlayerView((isVG ? Setting.vidnyanGangaMedia : Setting.scienceExhibitionMedia) + selectedProject.VideoFileName));
    }

    private async void btnRate_Clicked(object sender, EventArgs e)
    {
        try
        {
            if (pickRating.SelectedIndex == -1)
            {
                await DisplayAlert(App.AppName, "Please give rating.", "Ok");
                return;
            }

            btnRate.IsEnabled = false;
            var question = new EvaluationQuestion();
            // Items hold "1" up to the question's Point, so the parsed value is the picked index
            // plus one.
            int rating = Convert.ToInt16(pickRating.SelectedItem.ToString());
            bool b = isVG
                ? await question.VGSave(App.Member.SecurityKey, selectedProject.ProjectId, lstQuestion[questionIndex].QuestionId, rating)
                : await question.Save(App.Member.SecurityKey, selectedProject.ProjectId, lstQuestion[questionIndex].QuestionId, rating);
            btnRate.IsEnabled = true;

            // A failed save leaves questionIndex where it is, so the same question can be rated
            // again.
            if (!b)
            {
                await DisplayAlert(App.AppName, "Rating not saved. Please contact 5550100200", "Ok");
                return;
            }

            questionIndex++;
            // Reaching the count means every question has been saved.
            if (questionIndex == lstQuestion.Count)
            {
                await DisplayAlert(App.AppName, "Thank you for your rating.", "Ok");
                await Navigation.PopAsync();
                return;
            }
            ShowQuestion();
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "ProjectInfoForReview.btnRate_Clicked");
        }
    }
}
