namespace TELRANOR.Tests;

/// <summary>Issue 10, jobs 1 to 9: the Galravo student jobs, from the start.</summary>
public class Issue10StudentTests : PhoneTest
{
    /// <summary>Signs in as the student Asha (as StartTests does) and opens the Services tab (Home).</summary>
    string SignInAsStudent(string school = """{"SchoolId":7}""")
    {
        Reply("api/user/SendLoginOTP.json", """[{"MemberId":112,"FirstName":"Asha","LastName":"Patil","MiddleName":"OTP sent","PrimaryMobileNo":"5550100001"}]""");
        Reply("api/user/GetOTP.json", """{"OTP":"123456"}""");
        Reply("api/user/SaveSecurityKey", "true");
        Reply("api/user/GetMemberById.json", """[{"MemberId":112,"FirstName":"Asha","LastName":"Patil","lstStudent":[{"StudentId":501,"FirstName":"Asha","LastName":"Patil","PhotoFileName":"","Role":{"RoleId":23},"LearningMedium":{"LearningMediumId":1},"School":""" + school + ""","SchoolClass":{"ClassId":8},"SchoolBoard":{"BoardId":1},"SchoolDivision":{"DivisionId":31}}]}]""");
        Start();
        Do("tap Login OR Register", "type txtLoginMobileEntry 5550100001", "tap btmLoginGetOtpButton",
            "type txtLoginOtpEntry 123456", "tap btnLogin", "pick cvUserList 0");
        return Do("tab Services");
    }

    [Fact]
    public void Job1_levels_page_and_filter_and_learned_chapters_are_marked()
    {
        // 26 levels (filters show from 25), Science and Maths in turn, every other one completed.
        Reply("api/galravo/GetUserGalravoAssignmentLevels.json", "[" + string.Join(",", Enumerable.Range(1, 26).Select(i =>
            $$$"""{"UserLevelId":{{{700 + i}}},"LevelNo":{{{i}}},"LevelType":{"LevelTypeId":1,"LevelTypeName":"Assessment"},"Chapter":{"ChapterName":"{{{(i % 2 == 0 ? "Angles" : "Light")}}}","Subject":{"SubjectName":"{{{(i % 2 == 0 ? "Maths" : "Science")}}}"}},"BackgroundColor":"{{{(i % 3 == 0 ? "#219C90" : "#E9B824")}}}"}""")) + "]");
        Reply("api/galravo/GetSubject.json", """[{"SubjectId":1,"SubjectName":"Science"},{"SubjectId":2,"SubjectName":"Maths"}]""");
        Reply("api/galravo/GetSubjectwiseLearnedChapter.json", """[{"ChapterId":51,"ChapterName":"Angles"}]""");
        Reply("api/galravo/GetSubjectwiseUnlearnedChapter.json", """[{"ChapterId":43,"ChapterName":"Water"},{"ChapterId":44,"ChapterName":"Air"}]""");
        Reply("api/galravo/SaveUserChapter", "true");
        SignInAsStudent();

        Assert.Contains("(AssessmentHome)", Do("pick cvGalravoMenu Assess"));
        Assert.Contains("From 1 to 9 out of 26", Do("show"));
        Do("tap btnNext", "tap btnNext", "tap btnNext");
        string last = Do("show");
        Assert.Contains("From 19 to 26 out of 26", last);
        Assert.Contains("[7] L26 | Assessment | Angles", last);
        Do("tap btnBack", "pick pickSubject Maths", "pick pickChapter Angles");
        Assert.Contains("out of 13", Do("show"));
        Do("pick pickAssessmentType Completed Assessments");
        string completed = Do("show");
        Assert.Contains("[0] L3 | Assessment | Light", completed);
        Assert.DoesNotContain("L2 |", completed);

        Assert.Contains("(MarkLearnedChapters)", Do("tap btnMarkChapters"));
        Assert.Contains("[alert] Growing Dots | Please select chapters.", Do("tap btnLearnedChapers"));
        Do("Ok", "pick pickSubject Science", "check Water");
        Assert.Contains("(AssessmentHome)", Do("tap btnLearnedChapers"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetSubjectwiseUnlearnedChapter?") && r.Contains("subjectId=1&studentId=501"));
        Assert.Single(Requests, r => r == "POST /api/galravo/SaveUserChapter");
    }
}
