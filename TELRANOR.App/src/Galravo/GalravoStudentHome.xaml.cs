/*
 * Code-behind for the student home page, which holds one view model as its binding context and
 * passes every user event on to it. Collection-view handlers pull out the tapped item, clear the
 * selection and hand the item to the view model. Picker handlers forward only a real index. Button
 * handlers call view-model methods with no arguments. Loading and paging calls are started without
 * being awaited, so the handlers return before that work finishes.
 */
using TELRANOR.App.ViewModels.Galravo;


namespace TELRANOR.App.Views.Galravo;

public partial class GalravoStudentHome : ContentPage
{
    GalravoStudentHomeViewModel _vm;
    public GalravoStudentHome()
    {
        InitializeComponent();
        // The same instance is both the XAML binding source and the target of every handler below,
        // so view-model state changes show up in the bound controls.
        BindingContext = _vm = new GalravoStudentHomeViewModel();
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Loading starts again each time the page appears, including when it returns from a pushed
        // page. The task is discarded, so OnAppearing returns at once and no exception from Load
        // is observed here.
        _ = _vm.Load();
    }

    private void cvGalravoMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Clearing SelectedItem below raises this event again with an empty selection. This check
        // returns early on that second call.
        // A SchoolMenu item (Core's SchoolMenu.GetGalravoMenu(int)) goes to GalravoStudentHome.Menu's handler.
        if (e.CurrentSelection.FirstOrDefault() is SchoolMenu) { cvGalravoSchoolMenu_SelectionChanged(sender, e); return; }
        if (e.CurrentSelection.FirstOrDefault() is not GalravoSubjectMenu model) return;

        ((CollectionView)sender).SelectedItem = null;
        _vm.UpdateSelectedSubject(model);
    }

    private void cvSubjectList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Any item that is not an m_subject, including the null from the cleared selection, ends
        // the handler.
        if (e.CurrentSelection.FirstOrDefault() is not m_subject model) return;

        ((CollectionView)sender).SelectedItem = null;
        _vm.UpdateSelectedTask(model);

    }

    private void btnNewAssessment_Clicked(object sender, EventArgs e)
    {
        _vm.StartAssessment();
    }

    private void pickSubject_SelectedIndexChanged(object sender, EventArgs e)
    {
        // A Picker reports -1 when nothing is selected, for example after its items are replaced,
        // so only a real index reaches the filter.
        if (((Picker)sender).SelectedIndex != -1)
            _vm.FilterSubject(((Picker)sender).SelectedIndex);
    }
    private void pickChapter_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (((Picker)sender).SelectedIndex != -1)
            _vm.FilterChapter(((Picker)sender).SelectedIndex);
    }
    private void pickAssessmentType_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (((Picker)sender).SelectedIndex != -1)
            _vm.FilterAssessment(((Picker)sender).SelectedIndex);
    }
    private void cvGalravoLevel_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (e.CurrentSelection.FirstOrDefault() is not Task_Student_Mapping model) return;

        ((CollectionView)sender).SelectedItem = null;
        _vm.ReviewAssessment(model);
    }

    private void btnBack_Clicked(object sender, EventArgs e)
    {
        // Every back and next handler on this page calls the same two paging methods and passes no
        // context, so which list moves depends on state the view model already holds.
        _ = _vm.PagingMoveBack();
    }

    private void btnNext_Clicked(object sender, EventArgs e)
    {
        _ = _vm.PagingMoveNext();
    }
    private async void btnContentActivity_Clicked(object sender, EventArgs e)
    {
        // A member shown the school demo opens the demo activity, here and below.
        if (App.Member.ShowSchoolDemo) { await Navigation.PushAsync(new DemoContentActivity()); return; }
        // Content activity passes true, while the question activity handler below uses the
        // parameter's default.
        _vm.RelearnActivityFilter(true);
    }

    private async void btnQueActivity_Clicked(object sender, EventArgs e)
    {
        if (App.Member.ShowSchoolDemo) { await Navigation.PushAsync(new DemoQuestionActivity()); return; }
        _vm.RelearnActivityFilter();
    }

    private void pickRelearnActitivity_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (((Picker)sender).SelectedIndex != -1)
            _vm.FilterRelearnAssessment(((Picker)sender).SelectedIndex);
    }

    private void btnNewRevisionTest_Clicked(object sender, EventArgs e)
    {
        _vm.CreateRevisionTest();
    }

    private void cvRevisionTest_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (e.CurrentSelection.FirstOrDefault() is not Task_Student_Mapping model) return;

        ((CollectionView)sender).SelectedItem = null;
        _vm.ReviewRevision(model);
    }

    private void btnSendNotification_Clicked(object sender, EventArgs e)
    {
        _vm.SendNotification();
    }

    private void btnViewProfile_Clicked(object sender, EventArgs e)
    {
        _vm.GoToProfile();
    }

    private void btnRelearnBack_Clicked(object sender, EventArgs e)
    {
        _ = _vm.PagingMoveBack();
    }

    private void btnRelearnNext_Clicked(object sender, EventArgs e)
    {
        _ = _vm.PagingMoveNext();
    }

    private void btnRevisionBack_Clicked(object sender, EventArgs e)
    {
        _ = _vm.PagingMoveBack();
    }

    private void btnRevisionNext_Clicked(object sender, EventArgs e)
    {
        _ = _vm.PagingMoveNext();
    }

    private void btnsubjectScore_Clicked(object sender, EventArgs e)
    {
        // Passing null instead of a subject sends the score button through the same method the
        // subject menu uses.
        _vm.UpdateSelectedSubject(null);
    }

    private void btnStrength_Clicked(object sender, EventArgs e)
    {
        // The strength and weakness buttons share one method and differ only by this string
        // argument.
        _vm.UpdateStrengthWeakness("Strength");
    }

    private void btnWeakness_Clicked(object sender, EventArgs e)
    {
        _vm.UpdateStrengthWeakness("Weakness");
    }

    private void pickClass_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (((Picker)sender).SelectedIndex != -1)
            _vm.FilterBySelectedClass(((Picker)sender).SelectedIndex);
    }

    private void sbSearch_SearchButtonPressed(object sender, EventArgs e)
    {
        _vm.SearchSchoolRanking();
    }

    private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
        // The search runs on every keystroke as well as on the search button. No text is passed,
        // and the event's new value is ignored.
        _vm.SearchSchoolRanking();
    }

    /// <summary>
    /// These two handlers take TappedEventArgs, so they are attached to tap gestures rather than
    /// Button clicks.
    /// </summary>
    private void btnSchoolRankBack_Clicked(object sender, TappedEventArgs e)
    {
        _ = _vm.PagingMoveBack();
    }

    private void btnSchoolRankNext_Clicked(object sender, TappedEventArgs e)
    {
        _ = _vm.PagingMoveNext();
    }

    private void btnShowReport_Clicked(object sender, EventArgs e)
    {
        _vm.GoToSchoolReport();
    }

    private void btnFilters_Clicked(object sender, EventArgs e)
    {
        _vm.UpdateSubClassForReport();
    }

    private void pickClass2_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (((Picker)sender).SelectedIndex != -1)
            _vm.FilterBySelectedClassReport(((Picker)sender).SelectedIndex);
    }

    private void btnFilterReset_Clicked(object sender, EventArgs e)
    {
        // Passing false here is what the reset button does. The PSS reset below makes the same
        // kind of call on its own filter.
        _vm.ShowReportFilter(false);
    }

    private void btnBackReport_Clicked(object sender, EventArgs e)
    {
        _vm.GoBackSchoolReport();
    }

    private void btnBackMainSkill_Clicked(object sender, EventArgs e)
    {
        _vm.BackToSkill();
    }

    private void btnShowPssReport_Clicked(object sender, EventArgs e)
    {
        _vm.ShowPSSReport();
    }

    private void btnPSSClassResetFilter_Clicked(object sender, EventArgs e)
    {
        _vm.ShowPSSReportFilter(false);
    }

    private void pickClassPSS_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (((Picker)sender).SelectedIndex != -1)
            _vm.FilterBySelectedClassPSSReport(((Picker)sender).SelectedIndex);
    }

    private void btnPssFilters_Clicked(object sender, EventArgs e)
    {
        _vm.UpdateSubClassForPSSFilter();
    }

    private void btnBackPSSReport_Clicked(object sender, EventArgs e)
    {
        _vm.GoBackPssSchoolReport();
    }

    private void btnPssBackMainSubject_Clicked(object sender, EventArgs e)
    {
        _vm.BackToPSSSubject();
    }

    private void cvPssBackMainSkill_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Unlike the handlers above, this one neither checks the item type nor clears the
        // selection. An emptied selection passes null to the view model, and the direct cast does
        // not skip items of another type.
        _vm.SelectPssSkill((Dash_Skill_Subject_Report)e.CurrentSelection.FirstOrDefault());
    }

    private void cvPssBackMainSubject_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // The subject list uses the same unchecked cast, so a cleared selection also reaches
        // SelectPssSubject as null.
        _vm.SelectPssSubject((m_subject)e.CurrentSelection.FirstOrDefault());
    }
}
