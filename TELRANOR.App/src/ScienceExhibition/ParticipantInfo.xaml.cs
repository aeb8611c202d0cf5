/*
 * Lets the user list, add and edit the participants of a science project, and open a PDF
 * certificate for each one. OnAppearing loads the class names into the picker and shows either the
 * project's participants or an empty entry form. Selecting a row or tapping its edit image copies
 * that participant into the form and into selParticipant, while the new-student button resets it.
 * Submit then checks the inputs and either saves or updates, depending on
 * selParticipant.ParticipantId. After either call it reloads the list from the server by project
 * id.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Competition;
using TELRANOR.Core.Model.ScienceExhibition;
using Microsoft.Maui.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using Microsoft.Maui.ApplicationModel;

using static System.Net.WebRequestMethods;

namespace TELRANOR.App.Views.ScienceExhibition;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ParticipantInfo : ContentPage
{
	/// <summary>
	/// Project passed in through the constructor; only its ProjectId and lstParticipant are read
	/// here.
	/// </summary>
	ScienceProject selectedProject = new ScienceProject();
	/// <summary>
	/// Classes fetched from the server, of which only ClassName is shown in the picker.
	/// </summary>
	List<SchoolClass> lstStandard = new List<SchoolClass>();
	/// <summary>
	/// Participant currently loaded into the form; a ParticipantId of 0 sends submit down the Save
	/// path, any other value down the Update path.
	/// </summary>
	TELRANOR.Core.Model.ScienceExhibition.Participant selParticipant = new TELRANOR.Core.Model.ScienceExhibition.Participant();

    /// <summary>
    /// Instance used only to call GetAllStandard.
    /// </summary>
    SchoolClass standard = new SchoolClass();
	/// <summary>
	/// Instance used for Update and for reloading the list after an update.
	/// </summary>
	TELRANOR.Core.Model.ScienceExhibition.Participant participant = new TELRANOR.Core.Model.ScienceExhibition.Participant();
	/// <summary>
	/// List bound to cvStudents, replaced after every successful save or update.
	/// </summary>
	List<TELRANOR.Core.Model.ScienceExhibition.Participant> lstParticipant = new List<TELRANOR.Core.Model.ScienceExhibition.Participant>();

	public ParticipantInfo(TELRANOR.Core.Model.ScienceExhibition.ScienceProject selectedProject)
	{
		InitializeComponent();
		this.selectedProject = selectedProject;
	}
	protected override async void OnAppearing()
	{
		try
		{
			base.OnAppearing();
			lstStandard = await standard.GetAllStandard(App.Member.SecurityKey);
			// The picker holds plain name strings, so SelectedItem.ToString() later sends the
			// class name, and setting SelectedItem to a participant's Standard selects it by
			// matching that string.
			pickStandard.ItemsSource = lstStandard.Select(x => x.ClassName).ToArray();
			lblMessage.IsVisible = true;
			// A ProjectId of 0 or less disables submit, since Save and Update both need a project
			// id.
			if (selectedProject.ProjectId > 0)
			{
				btnSubmitPersonalInfo.IsEnabled = true;
				lstParticipant = selectedProject.lstParticipant;
				cvStudents.ItemsSource = lstParticipant;
				// Shows the list when the project already has participants and the blank entry
				// form otherwise.
				if (lstParticipant.Count > 0)
				{
					slNewStudent.IsVisible = false;
					slStudents.IsVisible = true;
					// Each row is given 120 units of height, so three participants give a height
					// of 360.
					cvStudents.HeightRequest = lstParticipant.Count * 120;
				}
				else
				{
					slNewStudent.IsVisible = true;
					slStudents.IsVisible = false;
					btnSubmitPersonalInfo.IsEnabled = true;
				}
			}
			else
			{			
				lblMessage.IsVisible = true;
				btnSubmitPersonalInfo.IsEnabled = false;
			}
		}
		catch (Exception ex)
		{
			// Errors are logged rather than shown, leaving the page as far as it got.
			ExceptionLog.SaveErrorLog(ex, App.Member,"ParticipantInfo.OnAppearing");
		}
	}
	async void btnSubmitPersonalInfo_Clicked(System.Object sender, System.EventArgs e)
	{
        try
        {
            TELRANOR.Core.Model.ScienceExhibition.Participant seParticipant = new TELRANOR.Core.Model.ScienceExhibition.Participant();
            // All five inputs are required, including the middle name and a selected class.
            if (!string.IsNullOrWhiteSpace(txtFirstName.Text) && !string.IsNullOrWhiteSpace(txtMiddleName.Text)
                                                && !string.IsNullOrWhiteSpace(txtLastName.Text) && pickStandard.SelectedIndex != -1
                                                && !string.IsNullOrWhiteSpace(txtParticipantMobile.Text))
            {
                // Exactly 10 characters are accepted, so 9 or 11 are rejected before any server
                // call.
                if (txtParticipantMobile.Text.Length != 10)
                {
                    await DisplayAlert(App.AppName, "Participant mobile number only allowed 10 digit.", "Ok");
                    return;
                }
                // The field starts as a new Participant, and the new-student button resets it to
                // one, so both cases reach Save; a row picked from the list reaches Update.
                if (selParticipant.ParticipantId==0)
                {
                    // Disabled while the server call is awaited so the same data is not sent
                    // twice.
                    btnSubmitPersonalInfo.IsEnabled = false;
                    if (await seParticipant.Save(App.Member.SecurityKey, txtFirstName.Text, txtMiddleName.Text, txtLastName.Text,
                                    pickStandard.SelectedItem.ToString(), txtParticipantMobile.Text, selectedProject.ProjectId))
                    {
                        await DisplayAlert(App.AppName, "Student information saved successfully.", "Ok");
                        btnSubmitPersonalInfo.IsEnabled = true;
                        // Reloads from the server so the list includes the newly saved record as
                        // stored there.
                        lstParticipant = await seParticipant.GetParticipantByProjectId(App.Member.SecurityKey, selectedProject.ProjectId);
                        cvStudents.ItemsSource = lstParticipant;
                        cvStudents.HeightRequest = lstParticipant.Count * 120;
                        slNewStudent.IsVisible = false;
                        slStudents.IsVisible = true;
                    }
                    else
                        await DisplayAlert(App.AppName, "Student information not saved successfully. Please contact on 9000000000", "Ok");
                }
                else
                {
                    // The update targets selParticipant's id but sends the values currently in the
                    // form.
                    btnSubmitPersonalInfo.IsEnabled = false;
                    if (await participant.Update(App.Member.SecurityKey, selParticipant.ParticipantId,txtFirstName.Text, txtMiddleName.Text, txtLastName.Text,pickStandard.SelectedItem.ToString(), txtParticipantMobile.Text, selectedProject.ProjectId))
                    {
                        await DisplayAlert(App.AppName, "Student information updated successfully.", "Ok");
                        btnSubmitPersonalInfo.IsEnabled = true;
                        // Reloads the list so the edited values appear.
                        lstParticipant = await participant.GetParticipantByProjectId(App.Member.SecurityKey, selectedProject.ProjectId);
                        cvStudents.ItemsSource = lstParticipant;
                        slNewStudent.IsVisible = false;
                        slStudents.IsVisible = true;
                    }
                    else
                        await DisplayAlert(App.AppName, "Project information not updated successfully. Please contact on 9000000000", "Ok");
                }
            }
            else
                await DisplayAlert(App.AppName, "Please fill all red color information.", "Ok");
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "ParticipantInfo.btnSubmitPersonalInfo_Clicked");
        }
	}

    void cvStudents_SelectionChanged(System.Object sender, Microsoft.Maui.Controls.SelectionChangedEventArgs e)
	{
		try
		{
            // The first selected item becomes the target of the next submit.
            selParticipant = e.CurrentSelection.FirstOrDefault() as TELRANOR.Core.Model.ScienceExhibition.Participant;
            txtFirstName.Text = selParticipant.FirstName;
            txtMiddleName.Text = selParticipant.MiddleName;
            txtLastName.Text = selParticipant.LastName;
			txtParticipantMobile.Text = selParticipant.MobileNo;
			pickStandard.SelectedItem = selParticipant.Standard;
            slNewStudent.IsVisible = true;
            slStudents.IsVisible = false;
            // Relabels the button to match the Update path that the nonzero id now selects.
            btnSubmitPersonalInfo.Text = "Update";
        }
		catch (Exception ex)
		{
			ExceptionLog.SaveErrorLog(ex, App.Member,"ParticipantInfo.cvStudents_SelectionChanged");
		}
	}

    void btnNewStudent_Clicked(System.Object sender, System.EventArgs e)
    {
        // Resets the target so the next submit is handled like a first entry.
        selParticipant = new TELRANOR.Core.Model.ScienceExhibition.Participant();
        txtFirstName.Text = "";
        txtMiddleName.Text = "";
        txtLastName.Text = "";
        txtParticipantMobile.Text = "";
        // An index of -1 clears the picker, which the submit check then reports as missing.
        pickStandard.SelectedIndex = -1;
        btnSubmitPersonalInfo.Text = "Submit";
        slNewStudent.IsVisible = true;
        slStudents.IsVisible = false;
    }
    async void btnGenerateCertificate_Clicked(System.Object sender, System.EventArgs e)
    {
        try
        {
            var btn = sender as Button;
            // The bound participant for the tapped row arrives through CommandParameter.
            TELRANOR.Core.Model.ScienceExhibition.Participant selectedParticipant = btn.CommandParameter as TELRANOR.Core.Model.ScienceExhibition.Participant;
            string filePath = "";
            // The certificate is requested from the server first, then opened by a file name built
            // from a fixed prefix plus the participant id: id 42 gives that prefix followed by
            // "42.pdf", appended to reportPath.
            await new CompetitionReport().GetVELSAFENParticipantCertificate(App.Member.SecurityKey, selectedParticipant.ParticipantId);
            filePath = "GMRTSEP2025" + selectedParticipant.ParticipantId.ToString();
            await Launcher.OpenAsync(TELRANOR.Core.Model.Setting.reportPath + filePath + ".pdf");
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "ParticipantInfo.btnGenerateCertificate_Clicked");
        }
    }

    /// <summary>
    /// Loads the row's participant into the form like a list selection does, but leaves the button
    /// text unchanged.
    /// </summary>
    void ibEditParticipant_Clicked(System.Object sender, System.EventArgs e)
    {
        try
        {
            var btn = sender as ImageButton;
            selParticipant = btn.CommandParameter as TELRANOR.Core.Model.ScienceExhibition.Participant;
            txtFirstName.Text = selParticipant.FirstName;
            txtMiddleName.Text = selParticipant.MiddleName;
            txtLastName.Text = selParticipant.LastName;
            txtParticipantMobile.Text = selParticipant.MobileNo;
            pickStandard.SelectedItem = selParticipant.Standard;
            slNewStudent.IsVisible = true;
            slStudents.IsVisible = false;
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "ParticipantInfo.ibEditParticipant_Clicked");
        }
    }
}
