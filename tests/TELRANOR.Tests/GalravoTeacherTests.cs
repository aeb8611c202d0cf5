/*
 * Drives a teacher profile through two school-menu flows with scripted UI commands against canned
 * server replies, then checks both the screen text and the recorded requests. Each test registers
 * its replies with Reply before SignInAsTeacher, then runs commands through Do, which returns the
 * screen as it stands after the last command. It finishes by matching entries in Requests, which
 * proves that picker positions map to the ids sent: pickerDivision 1, for example, must turn into
 * divisionId 32.
 */
namespace TELRANOR.Tests;

/// <summary>The Galravo teacher jobs: a teacher (role 19) signed in by OTP, working from Home's school menu.</summary>
public class GalravoTeacherTests : PhoneTest
{
    /// <summary>Signs in Ravi Kulkarni (teacher 601, school 7) and opens Home's Services tab.</summary>
    void SignInAsTeacher() =>
        SignInWithProfile("""{"StudentId":601,"FirstName":"Ravi","LastName":"Kulkarni","PhotoFileName":"","Role":{"RoleId":19},"Language":{"LanguageId":1},"LearningMedium":{"LearningMediumId":1},"School":{"SchoolId":7},"SchoolClass":{"ClassId":8,"ClassName":"8th"},"SchoolDivision":{"DivisionId":31,"DivisionName":"A"}}""", "\"FirstName\":\"Ravi\",\"LastName\":\"Kulkarni\"");

    /// <summary>
    /// Walks the mark-chapters form through two refusals before a valid submit. The first comes
    /// with nothing chosen, the second after the standard is changed once the other pickers are
    /// set.
    /// </summary>
    [Fact]
    public void A_teacher_marks_a_chapter_taught_for_a_division()
    {
        // Standards, divisions, subjects and chapters each have two entries, so every picker has a
        // second entry to pick by index 1.
        Reply("api/user/GetStandardByTeacherId.json", """[{"Stanadard":{"ClassId":8,"ClassName":"8th"},"School":{"SchoolId":7}},{"Stanadard":{"ClassId":9,"ClassName":"9th"},"School":{"SchoolId":7}}]""");
        Reply("api/Client/GetDivisionByStandardId.json", """[{"DivisionId":31,"DivisionName":"A"},{"DivisionId":32,"DivisionName":"B"}]""");
        Reply("api/galravo/GetSubjectByTeacherId.json", """[{"SubjectId":3,"SubjectName":"Science"},{"SubjectId":4,"SubjectName":"Maths"}]""");
        Reply("api/galravo/GetTeacherSubjectwiseUnlearnedChapter.json", """[{"ChapterId":101,"ChapterName":"Force"},{"ChapterId":102,"ChapterName":"Light"}]""");
        Reply("api/galravo/SaveTeacherChapter", "true");
        SignInAsTeacher();

        // Tile 4 of the school menu is the teacher's mark-chapters page.
        Assert.Contains("(MarkLearnedChaptersTeacher)", Do("pick cvSchoolMenu 4"));
        // A submit with nothing picked is refused with an alert, which must be dismissed with Ok
        // before the next command.
        Assert.Contains("[alert] Growing Dots | Please select chapters.", Do("tap btnLearnedChapers"));
        Do("Ok", "pick pickerStandard 0", "pick pickerDivision 1", "pick pickSubject 0");
        // Index 1 of the chapter list is the second unlearned chapter in the
        // GetTeacherSubjectwiseUnlearnedChapter reply.
        Assert.Contains("[1] Light", Do("show"));
        // Picking the second standard after a division was chosen leaves the division unset, and
        // the next submit reports this.
        Do("pick pickChapter 1", "pick pickerStandard 1", "Ok");
        Assert.Contains("Please select division.", Do("tap btnLearnedChapers"));
        // Reselects standard 0, division 1 (B, id 32), subject 0 (Science, id 3) and chapter 1 so
        // that the submit is complete.
        Do("Ok", "pick pickerStandard 0", "Ok", "pick pickerDivision 1", "pick pickSubject 0", "pick pickChapter 1");
        // A successful save goes back to Home.
        Assert.Contains("(Home)", Do("tap btnLearnedChapers"));
        // The chapter query must end with the picked subject and division ids, subjectId=3 and
        // divisionId=32.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetTeacherSubjectwiseUnlearnedChapter?") && r.EndsWith("&subjectId=3&divisionId=32"));
        Assert.Contains("POST /api/galravo/SaveTeacherChapter", Requests);
    }
    [Fact]
    public void A_teacher_ranks_a_class_overall_by_subject_and_chapter_and_opens_a_report_card()
    {
        // Builds fourteen rows in rank order, with scores 90 down to 77, StudentIds 501 to 514 and
        // names Pupil0 to Pupil13.
        string names = string.Join(",", Enumerable.Range(0, 14).Select(i => "{\"Score\":" + (90 - i) + ",\"Student\":{\"StudentId\":" + (501 + i) + ",\"FirstName\":\"Pupil" + i + "\",\"LastName\":\"Rao\"}}"));
        Reply("api/Client/GetClassSectionBySchoolId.json", """[{"DivisionId":31,"DivisionName":"A","SchoolClass":{"ClassId":8,"ClassName":"8th"},"SchoolBoard":{"BoardId":1},"LearningMedium":{"LearningMediumId":1}},{"DivisionId":32,"DivisionName":"B","SchoolClass":{"ClassId":8,"ClassName":"8th"},"SchoolBoard":{"BoardId":1},"LearningMedium":{"LearningMediumId":1}}]""");
        Reply("api/galravo/GetClassGalravoRank.json", "[" + names + "]");
        Reply("api/Galravo/GetSubject.json", """[{"SubjectId":3,"SubjectName":"Science"},{"SubjectId":4,"SubjectName":"Maths"}]""");
        Reply("api/galravo/GetClassSubjectGalravoRank.json", """[{"Score":88,"Student":{"StudentId":502,"FirstName":"Bala","LastName":"Rao"}},{"Score":70,"Student":{"StudentId":503,"FirstName":"Chitra","LastName":"Joshi"}}]""");
        Reply("api/galravo/GetSubjectwiseChapter.json", """[{"ChapterId":101,"ChapterName":"Force"},{"ChapterId":102,"ChapterName":"Light"}]""");
        Reply("api/galravo/GetClassChapterGalravoRank.json", """[{"Score":95,"Student":{"StudentId":504,"FirstName":"Dev","LastName":"Shah"}},{"Score":60,"Student":{"StudentId":505,"FirstName":"Esha","LastName":"More"}}]""");
        Reply("api/galravo/GetReportCard.json", """[{"StandandName":"8th","Medium":"English","OrderDate":"","Levels":12,"CorrectAns":90,"Score":75.5}]""");
        SignInAsTeacher();

        Assert.Contains("(ClassesAllList)", Do("pick cvSchoolMenu 3"));
        // Index 1 is the second section in the reply, division 32.
        Assert.Contains("8th (B) (ClassDetail)", Do("pick cvClass 1"));
        // Activity entry 2 is the overall rank, and two Next taps reach the third page.
        Do("pick cvClassActivityMenu 2", "tap btnNext", "tap btnNext");
        string lastPage = Do("show");
        // Two taps landing on 13 to 14 means six rows a page, so 14 rows split into 1–6, 7–12 and
        // 13–14, and the last page leaves Next off.
        Assert.Contains("From 13 to 14 out of 14", lastPage);
        Assert.Contains("btnNext Button: [Next] (disabled)", lastPage);
        // Position 1 on that page is the fourteenth row, Pupil13.
        Assert.Contains("[1] Pupil13 Rao", lastPage);
        Assert.Contains("(ReportCard)", Do("pick cvStudents 1"));
        // Coming back from the report card must keep the third page rather than reset to the
        // first, which would show Pupil0.
        string returned = Do("back", "show");
        Assert.Contains("From 13 to 14 out of 14", returned);
        Assert.DoesNotContain("Pupil0 Rao", returned);
        // Entry 3 is the subject rank, and subject index 1 is Maths, id 4.
        Do("back", "pick cvClassActivityMenu 3", "pick pickSubject 1");
        Assert.Contains("[1] Chitra Joshi | Score: 70.00", Do("show"));
        // Entry 4 is the chapter rank, and chapter index 1 is Light, id 102.
        Do("back", "pick cvClassActivityMenu 4", "pick pickChapter 1");
        Assert.Contains("[0] Dev Shah | Score: 95.00", Do("show"));
        // Row 0 of the chapter rank is StudentId 504, whose report card is then requested.
        Assert.Contains("(ReportCard)", Do("pick cvStudents 0"));
        // The report's Score of 75.5 is shown as 75.50.
        Assert.Contains("lblGalravoScoreValue Label: 75.50", Do("show"));
        // Every rank query ends with division 32, and the subject and chapter queries also end
        // with the picked ids 4 and 102.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetClassGalravoRank?") && r.EndsWith("&divisionId=32"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetClassSubjectGalravoRank?") && r.EndsWith("&divisionId=32&subjectId=4"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetClassChapterGalravoRank?") && r.EndsWith("&divisionId=32&chapterId=102"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetReportCard?") && r.EndsWith("&studentId=504"));
    }
}
