namespace TELRANOR.App.Views.ScienceExhibition
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DownloadParticipantCertificate : ContentPage
    {
        /// <summary>
        /// Holds the latest search result; each valid search replaces it and rebinds cvStudents to
        /// it.
        /// </summary>
        List<Core.Model.ScienceExhibition.Participant> lstParticipant = new List<Core.Model.ScienceExhibition.Participant>();

        /// <summary>
        /// This instance is used only to call GetPendingCertificates.
        /// </summary>
        Core.Model.ScienceExhibition.Participant participant = new Core.Model.ScienceExhibition.Participant();

        public DownloadParticipantCertificate()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
		{
            base.OnAppearing();
        }

        async void btnGenerateCertificate_Clicked(object sender, EventArgs e)
        {
            // Each row's button carries its participant in CommandParameter, so one handler serves
            // every row.
            Button b = sender as Button;

            Core.Model.ScienceExhibition.Participant selectedParticipant = b.CommandParameter as Core.Model.ScienceExhibition.Participant;

            string PdfFile = "";

            try
            {
                // Awaited first, so the file is opened only after the certificate call completes;
                // any exception here or in the launch shows one alert.
                await new Core.Model.Competition.CompetitionReport().GetGMRTParticipantCertificate(App.Member.SecurityKey, selectedParticipant.ParticipantId);

                // The file name is a fixed prefix plus the id, so participant 57 opens reportPath
                // + "GMRTSEP202457.pdf".
                PdfFile = "GMRTSEP2024" + selectedParticipant.ParticipantId.ToString();

                await Launcher.OpenAsync(Core.Model.Setting.reportPath + PdfFile + ".pdf");
            }
            catch (Exception)
            {
                await DisplayAlert(App.AppName, "Unable to generate the certificate. Please try again.", "Ok");
            }

        }

        async void btnSearchParticipant_Clicked(object sender, EventArgs e)
        {


            // Blank, whitespace-only or non-numeric input gets the same prompt and leaves the
            // current list unchanged.
            if (string.IsNullOrWhiteSpace(txtProjectNo.Text))
            {
                await DisplayAlert(App.AppName, "Please enter project no.", "Ok");
            }
            else if (!int.TryParse(txtProjectNo.Text, out int projectNo))
            {
                await DisplayAlert(App.AppName, "Please enter project no.", "Ok");
            }
            else
            {


                // The parsed project number selects whose pending certificates are listed.
                lstParticipant = await participant.GetPendingCertificates(App.Member.SecurityKey, projectNo);

                cvStudents.ItemsSource = lstParticipant;
            }
        }
    }
}
