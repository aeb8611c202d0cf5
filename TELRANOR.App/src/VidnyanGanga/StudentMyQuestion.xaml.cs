/*
 * Shows the selected student's questions in a collection view, reloading them each time the page
 * appears, and lets the user search them, open one's answer, or ask a new one. The loaded list
 * stays in a field, so search filters it and clearing the box restores it without a reload.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model.VidnyanGanga;
using TELRANOR.App.Views.AdViews;

namespace TELRANOR.App.Views.VidnyanGanga;

public partial class StudentMyQuestion : ContentPage
{

    List<VGHCStudentQue> lstStudentQue = new List<VGHCStudentQue>();
    public StudentMyQuestion()
    {
        InitializeComponent();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // This runs on every appearance, so returning from the new-question page refreshes the
            // list; a failure is only logged.
            lstStudentQue = await new VGHCStudentQue().GetQueByStudentId(App.Member.SecurityKey, App.Member.SelectedStudent.StudentId);

            cvStudentAllQuestion.ItemsSource = lstStudentQue;
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "StudentMyQuestion.OnAppearing");
        }
    }

    private async void btnNewQuestion_Clicked(object sender, EventArgs e)
    {
        await this.Navigation.PushAsync(new Views.VidnyanGanga.StudentNewQuestion());
    }

    private async void btnViewAnswer_Clicked(object sender, EventArgs e)
    {
        Button button = (Button)sender;

        // The tapped row's question arrives through the button's CommandParameter; the as-cast
        // yields null for any other type.
        VGHCStudentQue obj = button.CommandParameter as VGHCStudentQue;

        await this.Navigation.PushAsync(new Views.VidnyanGanga.ViewStudentQueAns(obj));

    }

    private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Typing alone never filters; only an emptied box resets the list here.
        if (string.IsNullOrWhiteSpace(e.NewTextValue))
        {
            cvStudentAllQuestion.ItemsSource = lstStudentQue;
        }
    }

    private void sbSearch_SearchButtonPressed(object sender, EventArgs e)
    {
        // Rows are matched against the lowercased sbSearch.Text, and the row fields are lowercased
        // first, so uppercase input still matches.
        cvStudentAllQuestion.ItemsSource = lstStudentQue.Where(list => (list.Session.SessionName.ToLower().Contains(sbSearch.Text.ToLower()) || list.QueText.ToLower().Contains(sbSearch.Text.ToLower()) || list.QueNo.ToString().Contains(sbSearch.Text) || list.Student.FirstName.ToLower().Contains(sbSearch.Text.ToLower())));
    }
}
