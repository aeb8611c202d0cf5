/*
 * Lets the user look up guide teachers by project number and open each teacher's certificate as a
 * PDF. The search handler fills the results list, and each result's button passes its Participant
 * as the command parameter to the certificate handler. That handler asks the report service to
 * generate the certificate, then opens the PDF file at the report path.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model.ScienceExhibition;

namespace TELRANOR.App.Views.ScienceExhibition;

public partial class DownloadTeacherCertificate : ContentPage
{
    List<Participant> lstParticipant = new List<Participant>();
    /// <summary>
    /// Used only as the object on which the project-number lookup is called.
    /// </summary>
    TELRANOR.Core.Model.ScienceExhibition.Participant participant = new Participant();
    public DownloadTeacherCertificate()
    {
        InitializeComponent();            
    }
    private async void btnGenerateCertificate_Clicked(object sender, EventArgs e)
    {
        try
        {
        Button btn = sender as Button;
        Participant selectedParticipant = btn.CommandParameter as Participant;
        string filename = "";
        await new TELRANOR.Core.Model.Competition.CompetitionReport().GetGuideTeacherCertificate(App.Member.SecurityKey,
       selectedParticipant.ScienceProject.ProjectNo, Convert.ToInt32(selectedParticipant.ParticipantId));
          // For example, project 15 and participant 7 give the fixed prefix followed by "157".
          filename = "GMRTSEGT2024"+ 
            selectedParticipant.ScienceProject.ProjectNo.ToString()+ 
              selectedParticipant.ParticipantId.ToString();
        await Launcher.OpenAsync(TELRANOR.Core.Model.Setting.reportPath + filename + ".pdf");
        }
        catch (Exception ex)
        {
            // Failures are logged under this handler's name, and the user sees a generic alert.
            ExceptionLog.SaveErrorLog(ex, App.Member, "DownloadTeacherCertificate.btnGenerateCertificate_Clicked");
            await this.DisplayAlert(App.AppName, "Unable to generate the certificate. Please try again.", "Ok");
        }
     
    }
    private async void btnSearchParticipant_Clicked(object sender, EventArgs e)
    {
        // TryParse also rejects non-numeric text, which gets the same prompt as blank input.
        if (String.IsNullOrWhiteSpace(txtProjectNo.Text) || !int.TryParse(txtProjectNo.Text, out int projectNo))
        {
            await this.DisplayAlert(App.AppName, "Please enter project no.", "Ok");
        }
        else
        {
            lstParticipant = await participant.GetGuideTeacherByProjectNo(App.Member.SecurityKey,
                projectNo);
               // Each bound item drives one certificate button.
               cvStudents.ItemsSource = lstParticipant;
        }
       
    }
}
