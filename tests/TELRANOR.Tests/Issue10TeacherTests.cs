namespace TELRANOR.Tests;

/// <summary>Issue 10, teacher jobs: a teacher (role 19) signed in by OTP, working from Home's school menu.</summary>
public class Issue10TeacherTests : PhoneTest
{
    /// <summary>Signs in Ravi Kulkarni (teacher 601, school 7) and opens Home's Services tab.</summary>
    void SignInAsTeacher()
    {
        Reply("api/user/SendLoginOTP.json", """[{"MemberId":112,"FirstName":"Ravi","LastName":"Kulkarni","PrimaryMobileNo":"5550100001"}]""");
        Reply("api/user/GetOTP.json", """{"OTP":"123456"}""");
        Reply("api/user/SaveSecurityKey", "true");
        Reply("api/user/GetMemberById.json", """[{"MemberId":112,"FirstName":"Ravi","LastName":"Kulkarni","lstStudent":[{"StudentId":601,"FirstName":"Ravi","LastName":"Kulkarni","PhotoFileName":"","Role":{"RoleId":19},"LearningMedium":{"LearningMediumId":1},"School":{"SchoolId":7},"SchoolClass":{"ClassId":8,"ClassName":"8th"},"SchoolDivision":{"DivisionId":31,"DivisionName":"A"}}]}]""");
        Start();
        Do("tap Login OR Register", "type txtLoginMobileEntry 5550100001", "tap btmLoginGetOtpButton",
           "type txtLoginOtpEntry 123456", "tap btnLogin", "pick cvUserList 0", "tab Services");
    }

    [Fact]
    public void Job11_a_teacher_marks_a_chapter_taught_for_a_division()
    {
        Reply("api/user/GetStandardByTeacherId.json", """[{"Stanadard":{"ClassId":8,"ClassName":"8th"},"School":{"SchoolId":7}},{"Stanadard":{"ClassId":9,"ClassName":"9th"},"School":{"SchoolId":7}}]""");
        Reply("api/Client/GetDivisionByStandardId.json", """[{"DivisionId":31,"DivisionName":"A"},{"DivisionId":32,"DivisionName":"B"}]""");
        Reply("api/galravo/GetSubjectByTeacherId.json", """[{"SubjectId":3,"SubjectName":"Science"},{"SubjectId":4,"SubjectName":"Maths"}]""");
        Reply("api/galravo/GetTeacherSubjectwiseUnlearnedChapter.json", """[{"ChapterId":101,"ChapterName":"Force"},{"ChapterId":102,"ChapterName":"Light"}]""");
        Reply("api/galravo/SaveTeacherChapter", "true");
        SignInAsTeacher();

        Assert.Contains("(MarkLearnedChaptersTeacher)", Do("pick cvSchoolMenu 4"));
        Assert.Contains("[alert] Growing Dots | Please select chapters.", Do("tap btnLearnedChapers"));
        Do("Ok", "pick pickerStandard 0", "pick pickerDivision 1", "pick pickSubject 0");
        Assert.Contains("[1] Light", Do("show"));
        Do("pick pickChapter 1");
        Assert.Contains("(Home)", Do("tap btnLearnedChapers"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetTeacherSubjectwiseUnlearnedChapter?") && r.EndsWith("&subjectId=3&divisionId=32"));
        Assert.Contains("POST /api/galravo/SaveTeacherChapter", Requests);
    }
}
