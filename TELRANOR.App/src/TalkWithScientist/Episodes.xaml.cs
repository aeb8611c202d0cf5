/*
 * Shows the video links of one competition activity in a collection view. The constructor stores
 * the chosen activity, and each time the page appears the links for that activity's id are fetched
 * and bound to the list. Any failure during loading is written to the error log instead of being
 * shown to the user.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Competition;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System;
using System.Collections.Generic;

namespace TELRANOR.App.Views.TalkWithScientist;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class Episodes : ContentPage
{
    CompetitionActivity selectedCompetition = new CompetitionActivity();
    List<YoutubeLink> lstLink=new List<YoutubeLink>();
    public Episodes(CompetitionActivity selectedCompetition)
    {
        InitializeComponent();
        this.selectedCompetition = selectedCompetition;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // The fetch runs on every appearance, so coming back to this page reloads the list
            // from the activity's id.
            lstLink= await new YoutubeLink().GetCompetitionLink(selectedCompetition.CompetitionId);
            cvEpisodes.ItemsSource = lstLink;
        }
        catch (Exception ex)
        {

            ExceptionLog.SaveErrorLog(ex, App.Member, "Episodes.OnAppearing");
        }
    }

    private void cvEpisodes_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {

    }
}
