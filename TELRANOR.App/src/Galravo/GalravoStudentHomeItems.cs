using TELRANOR.Core.Model.Galravo;

namespace TELRANOR.App.ViewModels.Galravo
{
    /// <summary>
    /// A subject entry of the Galravo menu: its position and the subject row it stands for.
    /// </summary>
    public class GalravoSubjectMenu
    {
        public int index { get; set; }
        public m_subject SubjectMenu { get; set; }
    }

    /// <summary>
    /// One row of the Study Status list: a subject and its score (Subject.GetSubjectScore).
    /// </summary>
    public class m_subject
    {
        public int index { get; set; }
        public long SubjectId { get; set; }
        public string Subject { get; set; }
        public string TaskName { get; set; }
        public double Score { get; set; }
        public Task_Student_Mapping TaskStudentMapping { get; set; }
    }

    /// <summary>
    /// One assessment or activity level (UserLevel) or one revision test (RevisionTest) as the
    /// level, relearn and revision lists show it. The XAML reads the row both directly and through
    /// TaskStudentMapping, which is the row itself.
    /// </summary>
    public class Task_Student_Mapping
    {
        public string TaskName { get; set; }
        public double Score { get; set; }
        public string Mode { get; set; }
        public bool StarFirstVisibility { get; set; }
        public bool StarSecVisibility { get; set; }
        public bool StarThirdVisibility { get; set; }
        public string MedalImage { get; set; }
        public string NotificationMsg { get; set; }
        public UserLevel UserLevel { get; set; }
        public RevisionTest RevisionTest { get; set; }
        public Task_Student_Mapping TaskStudentMapping => this;
    }

    /// <summary>
    /// One subject score (subject, score) of a report row.
    /// </summary>
    public class Dash_Skill_Subject_Report
    {
        public long SubjectId { get; set; }
        public string subject { get; set; }
        public string score { get; set; }
    }

    /// <summary>
    /// One student of the school rank list (UserLevel.GetSchoolStandardRank) with their scores.
    /// </summary>
    public class SchoolRankStudent
    {
        public string StudentName { get; set; }
        public bool IsNoDataVisible { get; set; }
        public List<Dash_Skill_Subject_Report> SchoolRankingSubjects { get; set; }
    }
}
