/*
 * Shows a page for creating or editing a science exhibition project. The constructor stores the
 * project it is given, and a null project puts the page in create mode. Each time the page appears
 * it loads the project groups into the picker. When a project was given, it also reloads that
 * project by id, fills the fields and relabels the submit button "Update". Submitting checks the
 * required fields, then calls either Save or Update on a new ScienceProject. The remaining buttons
 * push participant, image and video pages for the current project, and errors from loading or
 * submitting are logged through ExceptionLog.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model.ScienceExhibition;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Controls;
namespace TELRANOR.App.Views.ScienceExhibition;

public partial class ProjectInfo : ContentPage
{
    public ProjectInfo(ScienceProject selectedProject)
    {
        InitializeComponent();
        // The empty project from the field initializer is replaced here, so passing null leaves
        // selectedProject null, which later code reads as create mode.
        this.selectedProject = selectedProject;
    }
    /// <summary>
    /// Picker items are built from this list in the same order, so pickGroup.SelectedIndex is also
    /// an index into lstGroup.
    /// </summary>
    List<ProjectGroup> lstGroup = new List<ProjectGroup>();
    ScienceProject selectedProject = new ScienceProject();
    List<ScienceProject> lstProjects = new List<ScienceProject>();
    protected async override void OnAppearing()
    {
        try
        {
            base.OnAppearing();
            lstGroup = await new ProjectGroup().GetAllProjectGroup();

            // Only group names are shown; the submit handler turns the selected index back into a
            // GroupId through lstGroup.
            pickGroup.ItemsSource = lstGroup.Select(x => x.GroupName).ToArray();
            // The extra project section stays hidden unless an existing project is being edited.
            slMoreProjectInfo.IsVisible = false;
            if (selectedProject != null)
            {
                slMoreProjectInfo.IsVisible = true;
                List<ScienceProject> list = new List<ScienceProject>();
                // The reloaded record replaces the passed one, so later Update calls use its
                // ProjectId and Status; an empty result throws at list[0], and the catch below
                // logs it.
                list = await selectedProject.GetProjectById(selectedProject.ProjectId);
                selectedProject = list[0];
                lblProjectNo.Text = "Project No: " + selectedProject.ProjectNo;
                // FindIndex gives -1 when the project's group is not in lstGroup, which leaves the
                // picker unselected and makes submit validation fail until a group is chosen.
                pickGroup.SelectedIndex = (lstGroup.FindIndex(c => c.GroupId == selectedProject.Group.GroupId));
                txtProjectTitle.Text = selectedProject.ProjectTitle;
                txtProjectConcept.Text = selectedProject.ProjectConcept;
                txtMaterialUsed.Text = selectedProject.MaterialUsed;
                txtSocietyBenefit.Text = selectedProject.SocietyBenefit;
                txtSchoolName.Text = selectedProject.SchoolReg.SchoolName;
                txtGuideTeacher1.Text = selectedProject.GuideTeacherName1;
                txtGuideTeacherMobile1.Text = selectedProject.GuideTeacherMobile1;
                txtGuideTeacher2.Text = selectedProject.GuideTeacherName2;
                txtGuideTeacherMobile2.Text = selectedProject.GuideTeacherMobile2;
                btnSubmitProject.Text = "Update";
            }
        }
        catch (Exception e)
        {
            ExceptionLog.SaveErrorLog(e, App.Member, "ProjectInfo.OnAppearing");
        }
    }
    long schoolId = 0;
    private async void btnSubmitProject_Clicked(object sender, EventArgs e)
    {
        try
        {
            ScienceProject proj = new ScienceProject();

            // The second guide teacher's name and mobile are not checked, so they may be left
            // blank.
            if (!string.IsNullOrWhiteSpace(txtProjectTitle.Text) && !string.IsNullOrWhiteSpace(txtProjectConcept.Text) &&
                !string.IsNullOrWhiteSpace(txtMaterialUsed.Text) && !string.IsNullOrWhiteSpace(txtSocietyBenefit.Text) &&
                !string.IsNullOrWhiteSpace(txtGuideTeacher1.Text) && !string.IsNullOrWhiteSpace(txtGuideTeacherMobile1.Text) && pickGroup.SelectedIndex != -1 && !string.IsNullOrWhiteSpace(txtSchoolName.Text))
            {
                if (selectedProject == null)
                {
                    // Disabling the button blocks a second tap while the request is awaited; it is
                    // re-enabled only after a successful save.
                    btnSubmitProject.IsEnabled = false;
                    var projectId = await proj.Save(App.Member.SecurityKey, txtProjectTitle.Text, txtProjectConcept.Text,
                        lstGroup[pickGroup.SelectedIndex].GroupId, txtMaterialUsed.Text, txtSocietyBenefit.Text,
                        txtSchoolName.Text, txtGuideTeacher1.Text, txtGuideTeacherMobile1.Text, txtGuideTeacher2.Text,
                        txtGuideTeacherMobile2.Text,
                        App.Member.SelectedStudent.School.SchoolId);

                    // Save returns the new id as a string, and "0" is the failure value.
                    if (projectId != "0")
                    {
                        await DisplayAlert(App.AppName, "Project information saved successfully.", "Ok");
                        btnSubmitProject.IsEnabled = true;
                        projectId = projectId.ToString();

                        // Closing with PopModalAsync expects the page to have been shown modally
                        // when creating.
                        await Navigation.PopModalAsync();
                    }
                    else
                    {
                        await DisplayAlert(App.AppName, "Project information not saved successfully. Please contact on 5550100100", "Ok");
                    }
                }
                else
                {
                    btnSubmitProject.IsEnabled = false;
                    // The existing status id is sent back unchanged, and the school id comes from
                    // the selected student's school rather than from the loaded project.
                    if (await proj.Update(App.Member.SecurityKey, selectedProject.ProjectId, txtProjectTitle.Text, txtProjectConcept.Text,
                        lstGroup[pickGroup.SelectedIndex].GroupId, txtMaterialUsed.Text, txtSocietyBenefit.Text, App.Member.SelectedStudent.School.SchoolId,
                        selectedProject.Status.StatusId, "", 0, txtGuideTeacher1.Text, txtGuideTeacherMobile1.Text, txtGuideTeacher2.Text,
                        txtGuideTeacherMobile2.Text, txtSchoolName.Text))
                    {
                        await DisplayAlert(App.AppName, "Project information updated successfully.", "Ok");
                        btnSubmitProject.IsEnabled = true;
                    }
                    else
                        await DisplayAlert(App.AppName, "Project information not updated successfully. Please contact on 5550100100", "Ok");
                }

            }
            else
            {
                await DisplayAlert(App.AppName, "Please fill all red color information.", "Ok");
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "ProjectInfo.btnSubmitProject_Clicked");
        }
    }
    private async void btnParticipant_Clicked(object sender, EventArgs e)
    {
        // In create mode selectedProject is null, so the participant, image and video pages all
        // receive null.
        await Navigation.PushAsync(new ParticipantInfo(selectedProject));
    }

    private async void btnCoverImage_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new UploadImage(selectedProject));
    }

    private async void btnVideo_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new UploadVideo(selectedProject));
    }
}
