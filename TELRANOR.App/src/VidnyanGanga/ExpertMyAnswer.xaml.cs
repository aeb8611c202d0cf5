/*
 * Loads the selected student's expert questions and answers each time the page appears, shows them
 * in a list, and opens a detail page for the row whose button is tapped.
 */
using TELRANOR.Core;
using TELRANOR.Core.Model.VidnyanGanga;

namespace TELRANOR.App.Views.VidnyanGanga;

public partial class ExpertMyAnswer : ContentPage
{
    List<VGHCExpertQueAns> lstAnswer = new List<VGHCExpertQueAns>();
    public ExpertMyAnswer()
    {
        InitializeComponent();
    }
    protected async override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // Runs on every appearance, so coming back from the detail page reloads the list; if
            // the call fails, the error is logged and the earlier list stays shown.
            lstAnswer = await new VGHCExpertQueAns().GetExpertQueAnsByStudentId(App.Member.SecurityKey,App.Member.SelectedStudent.StudentId);
            cvExpertQueAllAnswer.ItemsSource = lstAnswer;
        }
        catch (Exception ex)
        {
            TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "ExpertMyAnswer.OnAppearing");
        }
    }
    private async void btnviewAnswer_Clicked(object sender, EventArgs e)
    {
        // The tapped button's CommandParameter holds that row's item.
        VGHCExpertQueAns selectedItem = (sender as Button).CommandParameter as VGHCExpertQueAns;
        await Navigation.PushAsync(new ViewExpertQueAns(selectedItem, null));
    }
}
