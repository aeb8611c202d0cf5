/*
 * A page for choosing a standard, then one of its divisions (or creating a division), ticking
 * subjects for that division, and submitting the changes against the current student task.
 * OnAppearing fills the standard picker, and choosing a standard runs LoadDivision. LoadDivision
 * adds an extra entry with DivisionId 0 that switches the page to the new-division form. Choosing
 * a real division loads the subjects and ticks those already assigned. Checkbox changes are
 * written into lstSubject, and submit compares lstSubject with lstTeacherSubjectSection to build
 * one batch of additions and removals. Complete updates the task status and closes the modal page.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Task;

namespace TELRANOR.App.Views.TaskViews;

public partial class DefineTeachingSubject : ContentPage
{
    /// <summary>
    /// Subjects shown in cvSubject; their IsChecked flags hold the working selection that submit
    /// reads.
    /// </summary>
    List<Subject> lstSubject = new List<Subject>();
    Subject subject = new Subject();
    TeacherStandardMapping teacherStandardMapping = new TeacherStandardMapping();
    /// <summary>
    /// Set from the standard picker and read by LoadDivision, the add-division handler and submit.
    /// </summary>
    TeacherStandardMapping selectedStandardMapping = new TeacherStandardMapping();
    List<TeacherStandardMapping> lstTeacherStandardMapping=new List<TeacherStandardMapping>();
    SchoolDivision division=new SchoolDivision();
    /// <summary>
    /// Used as the division picker's ItemsSource, so pickerDivision.SelectedIndex indexes straight
    /// into it, including the extra DivisionId 0 entry.
    /// </summary>
    List<SchoolDivision> lstDivision = new List<SchoolDivision>();
    TELRANOR.Core.Model.Task.StudentTask selectedTask = new TELRANOR.Core.Model.Task.StudentTask();
    /// <summary>
    /// Assignments that already exist for the chosen division; submit compares against these to
    /// decide between adding and removing.
    /// </summary>
    List<TeacherSubjectSection> lstTeacherSubjectSection = new List<TeacherSubjectSection>();
    TeacherSubjectSection teacherSubjectSection=new TeacherSubjectSection();
    
    public DefineTeachingSubject(TELRANOR.Core.Model.Task.StudentTask selectedTask)
	{
		InitializeComponent();
        // Kept for the whole page: it is attached to the first saved item and its status is
        // updated on Complete.
        this.selectedTask = selectedTask;
    }
    protected override async void OnAppearing()
    {
        try
        {
            base.OnAppearing();
            // The new-division form stays hidden until LoadDivision finds no divisions or the user
            // picks the create entry.
            slNewDivision.IsVisible = false;
            lstTeacherStandardMapping = await teacherStandardMapping.GetStandardByTeacherId(App.Member.SecurityKey, App.Member.SelectedStudent.StudentId);
            pickerStandard.ItemsSource = lstTeacherStandardMapping;
            // The binding path must match the property name exactly as it is spelled on the
            // mapping model.
            pickerStandard.ItemDisplayBinding = new Binding("Stanadard.ClassName");
        }
        catch(Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineTeachingSubject.OnAppearing");
        }
    }

    private async void pickerStandard_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // With no selection the handler alerts and stops, so index -1 is never used to index
            // the list.
            if (pickerStandard.SelectedIndex == -1)
            {
                await DisplayAlert(App.AppName, "Please select standard.", "Ok");
                return;
            }
            // The list is the picker's ItemsSource, so the selected index lines up with it.
            selectedStandardMapping = lstTeacherStandardMapping[pickerStandard.SelectedIndex];
            // LoadDivision is async void and is not awaited, so this handler returns before the
            // divisions arrive. Errors inside it are logged by its own catch.
            LoadDivision();
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineTeachingSubject.OnAppearing");
        }
    }

    private async void LoadDivision()
    {
        try
        {
            // Clearing the ItemsSource first keeps the previous standard's divisions from being
            // picked while the new list loads.
            pickerDivision.ItemsSource = null;
            lstDivision = await division.GetDivisionByStandardId(App.Member.SecurityKey, selectedStandardMapping.Stanadard.ClassId,selectedStandardMapping.School.SchoolId);
            // If any divisions exist, the picker is shown with an extra create entry. Otherwise
            // the form is shown directly and the subject list is emptied.
            if(lstDivision.Count > 0)
            {
                pickerDivision.IsVisible = true;
                slNewDivision.IsVisible = false;
                SchoolDivision schoolDivision=new SchoolDivision();
                // DivisionId 0 marks the create entry, which the division handler checks for. The
                // entry is appended last, so with 3 real divisions it sits at index 3.
                schoolDivision.DivisionId = 0;
                schoolDivision.DivisionName = "Create new division (Click here)";
                lstDivision.Add(schoolDivision);
                pickerDivision.ItemsSource = lstDivision;
                pickerDivision.ItemDisplayBinding=new Binding("DivisionName");
            }
			else
			{
                pickerDivision.IsVisible = false;
                slNewDivision.IsVisible = true;
                // Emptying the subjects here means a later submit cannot send a stale selection
                // for another standard.
                cvSubject.ItemsSource = null;
                lstSubject.Clear();
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineTeachingSubject.LoadDivision");
        }
    }

    private async void pickerDivision_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // SelectedIndex becomes -1 after a successful submit, and in that case this handler
            // does nothing.
            if (pickerDivision.SelectedIndex != -1)
            {
                var item = lstDivision[pickerDivision.SelectedIndex];
                // The create entry was picked, so the page swaps to the form and clears the
                // subjects instead of loading them.
                if (item.DivisionId == 0)
                {
                    slNewDivision.IsVisible = true;
                    pickerDivision.IsVisible = false;
                    cvSubject.ItemsSource = null;
                    lstSubject.Clear();
                    return;
                }
                // Each time a division is chosen, the subject list is fetched again and replaces
                // the previous list and its checkbox state.
                lstSubject = await subject.GetGalravoSubject(App.Member.SecurityKey, selectedStandardMapping.Stanadard.ClassId,App.Member.SelectedStudent.SchoolBoard.BoardId,App.Member.SelectedStudent.LearningMedium.LearningMediumId);
                lstTeacherSubjectSection = await teacherSubjectSection.GetTeacherSubject(App.Member.SecurityKey, App.Member.SelectedStudent.StudentId, item.DivisionId);
                // Ticks every subject that matches an existing assignment. Both branches then bind
                // the same list.
                if (lstTeacherSubjectSection.Count>0)
                {
                    foreach (TeacherSubjectSection tss in lstTeacherSubjectSection)
                    {
                        for (int i = 0; i < lstSubject.Count; i++)
                        {
                            if (lstSubject[i].SubjectId == tss.Subject.SubjectId)
                            {
                                lstSubject[i].IsChecked = true;
                            }
                        }
                    }
                    cvSubject.ItemsSource = lstSubject;
                }
				else
				{
                    cvSubject.ItemsSource = lstSubject;
                }
            }
        }
        catch(Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineTeachingSubject.pickerDivision_SelectedIndexChanged");
        }
    }

    private async void btnAddDivision_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Only a null or empty name is rejected here; whitespace passes.
            if (string.IsNullOrEmpty(txtDivisionName.Text))
            {
                await DisplayAlert(App.AppName, "Please enter division.", "Ok");
                return;
            }
            // The duplicate check ignores case, so "a" is refused when "A" exists. The create
            // entry's name is part of the list too.
            foreach (SchoolDivision item in lstDivision)
            {
                if(item.DivisionName.ToUpper()==txtDivisionName.Text.ToUpper())
                {
                    await DisplayAlert(App.AppName, "This division already added.", "Ok");
                    return;
                }
            }
            
            // If Save returns false, nothing changes and the typed name stays in the form.
            if (await division.Save(selectedStandardMapping.Stanadard.ClassId,txtDivisionName.Text,0,selectedStandardMapping.LearningMedium.LearningMediumId,0,App.Member.SecurityKey,selectedStandardMapping.School.SchoolId,1,selectedStandardMapping.Board.BoardId))
            {
                txtDivisionName.Text = "";
                slNewDivision.IsVisible = false;
                pickerDivision.IsVisible = true;
                await DisplayAlert(App.AppName, "Division added successfully. Now select division from division list.", "Ok");
                // Reloads the divisions so the new one appears. This call is not awaited.
                LoadDivision();
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineTeachingSubject.btnAddDivision_Clicked");
        }
    }

    private void CheckBox_CheckChanged(object sender, EventArgs e)
    {
        try
        {
            var cb = sender as InputKit.Shared.Controls.CheckBox;
            // CommandParameter carries the subject id, which is parsed as a long. Non-numeric text
            // throws, and the exception is logged.
            if (cb.CommandParameter != null)
            {
                var subjectId = Convert.ToInt64(cb.CommandParameter.ToString());
                // The change is written back into lstSubject because submit reads IsChecked from
                // there, not from the controls.
                for (int i = 0; i < lstSubject.Count; i++)
                {
                    if (lstSubject[i].SubjectId == subjectId)
                    {
                        lstSubject[i].IsChecked = cb.IsChecked;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineTeachingSubject.CheckBox_CheckChanged");
        }
    }

    async void btnSubmit_Clicked(System.Object sender, System.EventArgs e)
    {
        // These checks run before the try block, so only the save work below is covered by the
        // error log.
        if (pickerStandard.SelectedIndex == -1)
        {
            await DisplayAlert(App.AppName, "Please select teaching standard.", "Ok");
            return;
        }
        if (pickerDivision.SelectedIndex == -1)
        {
            await DisplayAlert(App.AppName, "Please select division.", "Ok");
            return;
        }
        try
        {
            TeacherSubjectSection tss = new TeacherSubjectSection();
            List<TeacherSubjectSection> lstSave = new List<TeacherSubjectSection>();
            // A ticked subject with no existing assignment becomes an add. An unticked subject
            // whose assignment id is above 0 becomes a removal. Every other subject produces no
            // entry. Example: existing {5} and ticked {5,7} gives one add for 7, while unticking 5
            // gives one removal for 5.
            foreach (var subject in lstSubject)
            {
                TeacherSubjectSection subjectSection = new TeacherSubjectSection();
                // FirstOrDefault yields null when the subject has no assignment, replacing the
                // instance created on the line above.
                subjectSection = lstTeacherSubjectSection.Where(x => x.Subject.SubjectId == subject.SubjectId).FirstOrDefault();
                if (subject.IsChecked)
                {
                    if (subjectSection == null)
                    {
                        tss = new TeacherSubjectSection();
                        tss.IsRemove = false;
                        tss.SecurityKey = App.Member.SecurityKey;
                        tss.TeacherStandardMapping = new TeacherStandardMapping();
                        tss.TeacherStandardMapping.TeacherStandardMappingId = selectedStandardMapping.TeacherStandardMappingId;
                        tss.Subject = new Subject();
                        tss.Subject.SubjectId = subject.SubjectId;
                        tss.SchoolClassSection = new SchoolDivision();
                        // The division id comes from the current picker index in lstDivision.
                        tss.SchoolClassSection.DivisionId = lstDivision[pickerDivision.SelectedIndex].DivisionId;
                        lstSave.Add(tss);
                    }
                }
                else
                {
                    if (subjectSection != null)
                    {
                        if (subjectSection.TeacherSubjectSectionId > 0)
                        {
                            tss = new TeacherSubjectSection();
                            tss.TeacherSubjectSectionId = subjectSection.TeacherSubjectSectionId;
                            tss.IsRemove = true;
                            tss.SecurityKey = App.Member.SecurityKey;
                            tss.TeacherStandardMapping = new TeacherStandardMapping();
                            tss.TeacherStandardMapping.TeacherStandardMappingId = selectedStandardMapping.TeacherStandardMappingId;
                            tss.Subject = new Subject();
                            tss.Subject.SubjectId = subject.SubjectId;
                            tss.SchoolClassSection = new SchoolDivision();
                            tss.SchoolClassSection.DivisionId = lstDivision[pickerDivision.SelectedIndex].DivisionId;
                            lstSave.Add(tss);
                        }
                    }
                }
            }
            if(lstSave.Count > 0)
            {
                btnSubmit.IsEnabled = false;
                // Only the first item carries the task and the key for the batch.
                lstSave[0].SecurityKey = App.Member.SecurityKey;
                lstSave[0].Task = new TELRANOR.Core.Model.Task.StudentTask();
                lstSave[0].Task = selectedTask;
                // Save is called on the last item built, but it receives the whole list.
                bool saved = await tss.Save(lstSave);
                // The button is enabled again once Save finishes, whatever the result.
                btnSubmit.IsEnabled = true;
                if(saved)
                {
                    await DisplayAlert(App.AppName, "Saved successfully. Select another Subject or click on complete button.", "Ok");
                    // Resetting the picker fires its handler with -1, which returns at once.
                    // Clearing the subjects stops the same batch from being sent again.
                    pickerDivision.SelectedIndex = -1;
                    cvSubject.ItemsSource = null;
                    lstSubject.Clear();
                }
                else
                {
                    await DisplayAlert(App.AppName, "Unable to save. Please try again.", "Ok");
                }
            }
            else
            {
                // Reached when the selection matches what is already saved, so there is nothing to
                // send.
                await DisplayAlert(App.AppName, "Please select chapters.", "Ok");
            }
        }
        catch(Exception ex)
        {
            // Re-enables the button if an exception was thrown while it was disabled.
            btnSubmit.IsEnabled = true;
            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineTeachingSubject.btnSubmit_Clicked");
        }
    }   

    async void btnComplete_Clicked(System.Object sender, System.EventArgs e)
    {
        try
        {
            // The status is updated only when a task was passed in. The modal page closes in both
            // cases unless an exception is thrown.
            if (selectedTask != null)
            {
                TELRANOR.Core.Model.Task.StudentTask studentTask = new TELRANOR.Core.Model.Task.StudentTask();
                await studentTask.UpdateTaskStatus(selectedTask);
            }
            await Navigation.PopModalAsync();
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineTeachingSubject.btnComplete_Clicked");
        }
        
    }
}
