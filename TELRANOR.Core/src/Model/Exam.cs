namespace TELRANOR.Core.Model
{
    /// <summary>
    /// One practice test of a student, listed by number.
    /// </summary>
    public class Exam
    {
        public int ExamNo { get; set; }
        public string ExamTitle { get; set; }
    }
}
