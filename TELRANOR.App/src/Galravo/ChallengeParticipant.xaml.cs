/*
 * MAUI page code-behind that builds its XAML-defined content and keeps the TeacherChallenge handed
 * to its constructor in a field.
 */
using TELRANOR.Core.Model.Galravo;
using System.Collections.Generic;
using Microsoft.Maui.Controls;

namespace TELRANOR.App.Views.Galravo;
public partial class ChallengeParticipant : ContentPage
{
    #region Members
    #endregion
    #region Properties

    TeacherChallenge challenge = new TeacherChallenge();

    #endregion

    #region Constructor
    public ChallengeParticipant(TeacherChallenge challenge)
    {
        // Builds the controls declared in the page's XAML.
        InitializeComponent();
        // Overwrites the default instance from the field initializer with the caller's challenge.
        this.challenge = challenge;
    }

    List<TeacherChallenge> lstChallenge = new List<TeacherChallenge>();
    #endregion
    #region Methods
    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    

    #endregion
}
