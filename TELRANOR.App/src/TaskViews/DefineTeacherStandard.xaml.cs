/*
 * Lets the user pick a board, a learning medium and a set of standards for the selected student,
 * then sends only the changes as mapping records. OnAppearing loads boards, standards and stored
 * mappings. If mappings exist, it preselects the board, which runs
 * pickerBoard_SelectedIndexChanged to load media, preselect the medium and tick the mapped
 * standards. CheckBox_CheckChanged keeps IsChecked on the shared lstStandard in step with the
 * screen. btnSubmit_Clicked compares lstStandard against the stored mappings to build additions
 * and removals, saves them, refreshes App.Member and closes the modal page.
 */
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Task;
using TELRANOR.Core.Services;
using Microsoft.Maui;

namespace TELRANOR.App.Views.TaskViews;

public partial class DefineTeacherStandard : ContentPage
{
    #region Property

    /// <summary>
    /// These single instances are only used to call the loading methods. Picker SelectedIndex
    /// values index straight into the lists beside them, so each list must keep the same order as
    /// its picker's ItemsSource.
    /// </summary>
    LearningMedium learningMedium = new LearningMedium();
    List<LearningMedium> lstlearningMedium = new List<LearningMedium>();

    SchoolClass standard = new SchoolClass();
    List<SchoolClass> lstStandard = new List<SchoolClass>();

    SchoolBoard schoolBoard = new SchoolBoard();
    List<SchoolBoard> lstSchoolBoard = new List<SchoolBoard>();

    /// <summary>
    /// The task passed in by the caller; on submit it is attached to the saved batch.
    /// </summary>
    StudentTask selectedTask = new StudentTask();

    MemberDataService memberDataService = new MemberDataService();

    /// <summary>
    /// Mappings already stored for the selected student. The first entry supplies the board and
    /// medium to preselect, and the whole list is the baseline that submit compares against.
    /// </summary>
    List<TeacherStandardMapping> lstTeacherStandardMapping = new List<TeacherStandardMapping>();
    TeacherStandardMapping teacherStandardMapping = new TeacherStandardMapping();

    #endregion

    public DefineTeacherStandard(StudentTask selectedTask)
    {
        InitializeComponent();
        this.selectedTask = selectedTask;
    }

    protected async override void OnAppearing()
    {
        try
        {
            base.OnAppearing();
            lstSchoolBoard = await schoolBoard.GetBoard(App.Member.SecurityKey);

            // Only names go to the picker, so a selected index maps back to lstSchoolBoard by
            // position.
            pickerBoard.ItemsSource = lstSchoolBoard.Select(x => x.BoardName).ToArray();
            lstStandard = await standard.GetAllStandard(App.Member.SecurityKey);
            // This must load before the board index is set below, because the selection handler
            // reads both this list and lstStandard.
            lstTeacherStandardMapping = await teacherStandardMapping.GetTeacherStandard(App.Member.SecurityKey, App.Member.SelectedStudent.StudentId);
            if (lstTeacherStandardMapping.Count > 0)
            {
                // Setting SelectedIndex raises pickerBoard_SelectedIndexChanged. If the stored
                // board is not in the list, FindIndex gives -1, the handler does nothing, and the
                // standards list stays unbound.
                pickerBoard.SelectedIndex = lstSchoolBoard.FindIndex(a => a.BoardId == lstTeacherStandardMapping[0].Teacher.SchoolBoard.BoardId);
            }
            else
            {
                // With no stored mappings the standards are shown unticked at once, and the board
                // picker stays unselected.
                cvStandard.ItemsSource = lstStandard;
            }
        }
        catch (Exception ex)
        {
            // Errors are only logged; the page keeps whatever had loaded before the failure.
            TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "DefineTeacherStandard.OnAppearing");
        }
    }

    async void pickerBoard_SelectedIndexChanged(System.Object sender, System.EventArgs e)
    {
        try
        {
            if (pickerBoard.SelectedIndex != -1)
            {
                // Media depend on the board, so they are reloaded on every board change.
                lstlearningMedium = await learningMedium.GetLearningMedium(App.Member.SecurityKey, lstSchoolBoard[pickerBoard.SelectedIndex].BoardId);
                pickerLearningMedium.ItemsSource = lstlearningMedium.Select(x => x.LearningMediumName).ToArray();
                // When mappings exist, every board change, including one made by the user, sets
                // the medium to the stored one again; if it is absent from the new list, the index
                // becomes -1.
                if (lstTeacherStandardMapping.Count > 0)
                {
                    pickerLearningMedium.SelectedIndex = lstlearningMedium.FindIndex(a => a.LearningMediumId == lstTeacherStandardMapping[0].Teacher.LearningMedium.LearningMediumId);

                    // Ticks each standard whose ClassId appears in any stored mapping. Ticks are
                    // only set here and never cleared, so stored standards are ticked again on
                    // each board change and other ticks stay as they are.
                    foreach (var item in lstTeacherStandardMapping)
                    {
                        for (int i = 0; i < lstStandard.Count; i++)
                        {
                            if (lstStandard[i].ClassId == item.Stanadard.ClassId)
                            {
                                lstStandard[i].IsChecked = true;
                            }
                        }
                    }
                    cvStandard.ItemsSource = lstStandard;
                }
            }
        }
        catch (Exception ex)
        {
            TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "DefineTeacherStandard.pickerBoard_SelectedIndexChanged");
        }
    }

    private void CheckBox_CheckChanged(object sender, EventArgs e)
    {
        try
        {
            // CommandParameter carries the ClassId as text; for example "12" becomes 12 and
            // updates the entry with ClassId 12.
            var checkbox = sender as InputKit.Shared.Controls.CheckBox;
            if (checkbox.CommandParameter != null)
            {
                // Non-numeric text makes Convert throw, which ends in the log below.
                long classId = Convert.ToInt64(checkbox.CommandParameter.ToString());
                for (int i = 0; i < lstStandard.Count; i++)
                {
                    if (lstStandard[i].ClassId == classId)
                    {
                        lstStandard[i].IsChecked = checkbox.IsChecked;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "DefineTeacherStandard.CheckBox_CheckChanged");
        }
    }
    async void btnSubmit_Clicked(System.Object sender, System.EventArgs e)
    {
        #region Validation

        if (pickerBoard.SelectedIndex == -1)
        {
            await DisplayAlert(App.AppName, "Please select board.", "Ok");
            return;
        }
        if (pickerLearningMedium.SelectedIndex == -1)
        {
            await DisplayAlert(App.AppName, "Please select medium.", "Ok");
            return;
        }
        // This checks only that standards were loaded, not that any is ticked. When nothing has
        // changed, the empty batch is reported further down.
        if (lstStandard.Count == 0)
        {
            await DisplayAlert(App.AppName, "Please select standard.", "Ok");
            return;
        }
        #endregion

        try
        {
            TeacherStandardMapping teacherStandardMapping = new TeacherStandardMapping();
            List<TeacherStandardMapping> lstMappingToSave = new List<TeacherStandardMapping>();

            // Ticked but not stored adds a mapping; unticked but stored adds a removal; ticked and
            // stored, or unticked and unstored, adds nothing. For example, stored {5,7} with ticks
            // {7,9} gives an add for 9 and a removal for 5.
            foreach (var item in lstStandard)
            {
                TeacherStandardMapping teacherStandardMapping1 = new TeacherStandardMapping();
                teacherStandardMapping1 = lstTeacherStandardMapping.Where(x => x.Stanadard.ClassId == item.ClassId).FirstOrDefault();

                // New mappings carry no mapping id and take board and medium from the current
                // picker selections.
                if (item.IsChecked)
                {
                    if (teacherStandardMapping1 == null)
                    {
                        teacherStandardMapping = new TeacherStandardMapping();
                        teacherStandardMapping.SecurityKey = App.Member.SecurityKey;
                        teacherStandardMapping.IsRemove = false;
                        teacherStandardMapping.Board = new SchoolBoard()
                        {
                            BoardId = lstSchoolBoard[pickerBoard.SelectedIndex].BoardId
                        };
                        teacherStandardMapping.LearningMedium = new LearningMedium()
                        {
                            LearningMediumId = lstlearningMedium[pickerLearningMedium.SelectedIndex].LearningMediumId
                        };
                        teacherStandardMapping.School = new School()
                        {
                            SchoolId = App.Member.SelectedStudent.School.SchoolId
                        };
                        teacherStandardMapping.Stanadard = new SchoolClass()
                        {
                            ClassId = item.ClassId
                        };
                        teacherStandardMapping.Teacher = new Student()
                        {
                            StudentId = App.Member.SelectedStudent.StudentId
                        };

                        lstMappingToSave.Add(teacherStandardMapping);
                    }
                }
                else
                {
                    if (teacherStandardMapping1 != null)
                    {
                        // Only a stored mapping with a positive id is sent for removal, reusing
                        // that id with IsRemove set.
                        if (teacherStandardMapping1.TeacherStandardMappingId > 0)
                        {
                            teacherStandardMapping = new TeacherStandardMapping();
                            teacherStandardMapping.SecurityKey = App.Member.SecurityKey;
                            teacherStandardMapping.TeacherStandardMappingId = teacherStandardMapping1.TeacherStandardMappingId;
                            teacherStandardMapping.IsRemove = true;
                            teacherStandardMapping.Board = new SchoolBoard()
                            {
                                BoardId = lstSchoolBoard[pickerBoard.SelectedIndex].BoardId
                            };
                            teacherStandardMapping.LearningMedium = new LearningMedium()
                            {
                                LearningMediumId = lstlearningMedium[pickerLearningMedium.SelectedIndex].LearningMediumId
                            };
                            teacherStandardMapping.School = new School()
                            {
                                SchoolId = App.Member.SelectedStudent.School.SchoolId
                            };
                            teacherStandardMapping.Stanadard = new SchoolClass()
                            {
                                ClassId = item.ClassId
                            };
                            teacherStandardMapping.Teacher = new Student()
                            {
                                StudentId = App.Member.SelectedStudent.StudentId
                            };

                            lstMappingToSave.Add(teacherStandardMapping);
                        }
                    }
                }
            }
            // An empty batch means the ticks match the stored mappings, so nothing is sent.
            if (lstMappingToSave.Count > 0)
            {
                string securityKey;

                // Disabled while saving to stop a second tap sending the same batch twice. If Save
                // returns false or throws, it is enabled again so the user can retry.
                this.btnSubmit.IsEnabled = false;
                // The task is set on the first item of the batch only.
                lstMappingToSave[0].Task = new StudentTask();
                lstMappingToSave[0].Task = this.selectedTask;
                if (await teacherStandardMapping.Save(lstMappingToSave))
                {
                    await DisplayAlert(App.AppName, "Saved Successfully.", "Ok");

                    // The key is kept because App.Member is replaced by the refreshed member below
                    // and the key is copied back onto it.
                    securityKey = App.Member.SecurityKey;

                    // The student id is captured before App.Member is replaced, so the same
                    // student can be selected again afterwards.
                    long studentId = App.Member.SelectedStudent.StudentId;

                    //get updated member
                    App.Member = memberDataService.GetMemberById(App.Member.SecurityKey, App.Member.MemberId);
                    App.Member.SecurityKey = securityKey;

                    //update other properties that are not coming from server
                    App.Member.SelectedStudent = App.Member.lstStudent.Where(x => x.StudentId == studentId).FirstOrDefault();

                    this.btnSubmit.IsEnabled = true;

                    // Closing the modal page returns to the page that opened it.
                    await Navigation.PopModalAsync();
                }
                else
                {
                    this.btnSubmit.IsEnabled = true;
                    await DisplayAlert(App.AppName, "Unable to save. Please try again.", "Ok");
                }
            }
            else
            {
                // Shown when the ticks produced no additions or removals.
                await DisplayAlert(App.AppName, "Please select chapters.", "Ok");
            }
        }
        catch (Exception ex)
        {
            TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "DefineTeacherStandard.btnSubmit_Clicked");
            // Any exception in building or saving re-enables the button so the user can retry.
            this.btnSubmit.IsEnabled = true;
            await DisplayAlert(App.AppName, "Unable to save. Please try again.", "Ok");
        }
    }
}
