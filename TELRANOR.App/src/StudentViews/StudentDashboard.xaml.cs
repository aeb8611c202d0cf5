/*
 * Shows the passed student's Knowledge Bank topic read count, set once in the constructor, so
 * later changes are not reflected.
 */
using Microsoft.Maui.Controls;
using TELRANOR.Core.Model;

namespace TELRANOR.App.Views.StudentViews
{
    public partial class StudentDashboard : ContentPage
    {
        public StudentDashboard(Student selectedStudent, SchoolDivision selectedSection)
        {
            InitializeComponent();
            lblKBTopicReadCount.Text = "Total Knowledge Bank Topics Read Count:" + selectedStudent.KBViews.ToString();
            
        }
        
    }
}
