/*
 * Drives the student hub reached from Home's Galravo menu through the shared phone-test harness.
 * Reply stubs an endpoint with JSON, SignInWithProfile signs in, Do runs scripted taps, picks and
 * back steps and returns the screen text, and Requests records the calls the app sent. The first
 * test walks each hub panel against stubbed data and checks the query strings. The second signs in
 * with the school demo flag and checks that every demo page runs without the question or
 * revision-test endpoints.
 */
namespace TELRANOR.Tests;

/// <summary>The Galravo hub and the school demo, from Home's Galravo menu.</summary>
public class GalravoHubTests : PhoneTest
{
    /// <summary>
    /// StudentId 501, School 7 and SchoolClass 8 in this profile are the values the hub later puts
    /// into its request query strings.
    /// </summary>
    const string Student = """{"StudentId":501,"FirstName":"Asha","LastName":"Patil","PhotoFileName":"","Role":{"RoleId":23},"Language":{"LanguageId":2},"LearningMedium":{"LearningMediumId":1},"School":{"SchoolId":7},"SchoolClass":{"ClassId":8},"SchoolBoard":{"BoardId":1},"SchoolDivision":{"DivisionId":31}}""";

    [Fact]
    public void The_hubs_panels_show_the_members_data_and_open_their_pages()
    {
        // Maths has 10 of 20 correct, which the Study Status panel shows as 50.
        Reply("api/galravo/GetSubjectScore.json", """[{"SubjectId":1,"SubjectName":"Science","Questions":40,"CorrectAns":30},{"SubjectId":2,"SubjectName":"Maths","Questions":20,"CorrectAns":10}]""");
        Reply("api/galravo/GetChapterScoreBySubjectId.json", """[{"ChapterId":41,"ChapterName":"Light","Score":85},{"ChapterId":42,"ChapterName":"Plants","Score":60}]""");
        // Level 701 is a finished Assessment scored 80. Level 703 is an Activity with no score, so
        // the Relearn panel lists it with 0.
        Reply("api/galravo/GetUserGalravoAssignmentLevels.json", """[{"UserLevelId":701,"LevelNo":1,"LevelType":{"LevelTypeId":1,"LevelTypeName":"Assessment"},"Chapter":{"ChapterName":"Light"},"TotalQues":2,"SolvedQues":2,"Score":80},{"UserLevelId":703,"LevelNo":2,"LevelType":{"LevelTypeId":2,"LevelTypeName":"Activity"},"Chapter":{"ChapterName":"Plants"}}]""");
        Reply("api/galravo/GetSubject.json", """[{"SubjectId":1,"SubjectName":"Science"},{"SubjectId":2,"SubjectName":"Maths"}]""");
        // Test 2 has 1 of 4 questions solved, which the Revise panel shows as 25.
        Reply("api/galravo/GetRevisionTestByStudentId.json", """[{"RevisionTestId":901,"RevisionTestNo":1,"ChapterNames":"Light","TotalQues":2,"SolvedQues":2},{"RevisionTestId":902,"RevisionTestNo":2,"ChapterNames":"Plants","TotalQues":4,"SolvedQues":1}]""");
        Reply("api/galravo/GetReportCard.json", """[{"OrderDate":"","StandandName":"8th","Medium":"English","Levels":26,"CorrectAns":40,"Score":72.5,"TotalRevisionTests":2,"RelationshipManager":"Ravi"}]""");
        Reply("api/galravo/GetStandardMediumBoard.json", """[{"lstClass":[{"ClassId":8,"ClassName":"8th"},{"ClassId":9,"ClassName":"9th"}]}]""");
        Reply("api/galravo/GetSchoolStandardRank.json", """[{"UserLevelId":1,"Score":90,"Student":{"FirstName":"Asha","LastName":"Patil"}},{"UserLevelId":2,"Score":81.5,"Student":{"FirstName":"Ravi","LastName":"Kulkarni"}}]""");
        SignInWithProfile(Student);

        Assert.Contains("(GalravoStudentHome)", Do("pick cvGalravoMenu Study Status"));
        // The first pick opens the hub page. Later picks of the same menu are made on that page
        // and switch its panel.
        Do("pick cvGalravoMenu Study Status");
        Assert.Contains("[1] 2 | Maths | 50", Do("show"));
        Assert.Contains("(ChapterWiseScoreReport)", Do("pick cvSubjectList 1"));
        Do("back", "pick cvGalravoMenu Assess");
        Assert.Contains("[0] L1 Light | 80 | (Assessment)", Do("show"));
        Assert.Contains("(AssessmentResult)", Do("pick cvGalravoLevel 0"));
        Do("back", "pick cvGalravoMenu Relearn", "tap btnContentActivity");
        string relearn = Do("show");
        Assert.Contains("[0] L2 Plants | 0 | (Activity)", relearn);
        // Relearn lists only the Activity level, so the Assessment level L1 is absent.
        Assert.DoesNotContain("L1 Light", relearn);
        Do("pick cvGalravoMenu Revise");
        Assert.Contains("[1] Test No: 2 | 25 | (Plants)", Do("show"));
        Assert.Contains("(RevisionAssessmentPage)", Do("pick cvRevisionTest 1"));
        Do("back", "pick cvGalravoMenu Progress");
        Assert.Contains("lblGalravoScoreValue Label: 72.50", Do("show"));
        Assert.Contains("(SubjectScore)", Do("tap btnsubjectScore"));
        // Picking 9th fetches the ranking again for class 9, and the last assertion checks that
        // query.
        Do("back", "pick cvGalravoMenu School Rank", "pick pickClass 9th");
        Assert.Contains("[1] 2. Ravi Kulkarni | 81.50 | Galravo Score", Do("show"));
        // Picking row 1 sends subjectId 2, and studentId 501 comes from the profile.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetChapterScoreBySubjectId?") && r.EndsWith("&studentId=501&subjectId=2"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetSchoolStandardRank?") && r.EndsWith("&schoolId=7&classId=9"));
    }

    [Fact]
    public void A_demo_member_takes_each_demo_and_sees_its_answer_sheet()
    {
        // The second argument adds ShowSchoolDemo true, so the same menu items open demo pages,
        // and this test stubs no endpoint at all.
        SignInWithProfile(Student, "\"FirstName\":\"Asha\",\"LastName\":\"Patil\",\"ShowSchoolDemo\":true");

        Assert.Contains("(DemoAssessment)", Do("pick cvGalravoMenu Assess"));
        Do("check C) Acidic");
        // After the first answer, nine Next taps pass the remaining questions and the tenth opens
        // the answer sheet.
        Do(Enumerable.Repeat("tap NextButton", 9).ToArray());
        Assert.Contains("(DemoAnswersheet)", Do("tap NextButton"));
        Assert.Contains("AnswerQ1Label Label: Your Answer: C) Acidic", Do("show"));
        Do("back", "back");
        Assert.Contains("(DemoRevisionTest)", Do("pick cvGalravoMenu Revise"));
        Do("pick Q1 3");
        Do(Enumerable.Repeat("tap NextButton", 9).ToArray());
        Assert.Contains("(DemoRevisionTestAnswersheet)", Do("tap NextButton"));
        string sheet = Do("show");
        Assert.Contains("AnswerQ1Label Label: Your Answer: The difference between the first and last terms", sheet);
        Assert.Contains("CorrectAnswerQ4Label Label: Correct Answer: 32", sheet);
        Assert.Contains("5 + 27 = 32", sheet);
        // The trailing newline keeps this from matching a longer answer that begins with 3, such
        // as 32.
        Assert.Contains("CorrectAnswerQ6Label Label: Correct Answer: 3\n", sheet);
        Assert.Contains("(4d = 12), so (d = 3)", sheet);
        Do("back", "back", "pick cvGalravoMenu Study Status", "pick cvGalravoMenu Relearn");
        Assert.Contains("(DemoContentActivity)", Do("tap btnContentActivity"));
        // The video button hands a search address to the launcher instead of opening an in-app
        // player.
        Assert.Contains("[launcher] https://www.youtube.com/results?", Do("tap Watch Video"));
        Do("back");
        Assert.Contains("(DemoQuestionActivity)", Do("tap btnQueActivity"));
        Do("pick Q1 0");
        Do(Enumerable.Repeat("tap NextButton", 5).ToArray());
        Assert.Contains("(DemoQuestionActivityAnswersheet)", Do("tap NextButton"));
        Assert.Contains("AnswerQ1Label Label: Your Answer: A) Basic", Do("show"));
        // None of the demos reaches the level-question or revision-test save endpoints.
        Assert.DoesNotContain(Requests, r => r.Contains("GetQuestionByGalravoLevel") || r.Contains("SaveRevisionTest"));
    }
}
