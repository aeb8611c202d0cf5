/*
 * Checks pages reached from Home's school menu, under profiles that differ only in role. The three
 * flows are the school panel's project list with sharing and public rating, the teacher challenge
 * editor from creation to publishing, and a student's detail opened from a division's class list.
 * Each test registers canned replies, signs in through SignInAs with the role it needs, drives the
 * app with Do commands and then checks the recorded requests. Some of those requests carry the
 * profile's student id 601.
 */
namespace TELRANOR.Tests;

/// <summary>The school pages joined to Home's school menu: the School Panel, teacher challenges
/// and a student's detail from the class list.</summary>
public class SchoolMenuTests : PhoneTest
{
    /// <summary>Signs in Ravi Kulkarni (school 7) with the role given and opens Home's Services tab.</summary>
    void SignInAs(int roleId) =>
        SignInWithProfile("""{"StudentId":601,"FirstName":"Ravi","LastName":"Kulkarni","PhotoFileName":"","Role":{"RoleId":""" + roleId + """},"Language":{"LanguageId":1},"LearningMedium":{"LearningMediumId":1},"School":{"SchoolId":7},"SchoolClass":{"ClassId":8,"ClassName":"8th"},"SchoolBoard":{"BoardId":1},"SchoolDivision":{"DivisionId":31,"DivisionName":"A"}}""", "\"FirstName\":\"Ravi\",\"LastName\":\"Kulkarni\"");

    /// <summary>
    /// The school panel reads projects from the VidnyanGanga group endpoint and rating questions
    /// from the ScienceExhibition endpoint, then saves the rating through VidnyanGanga. Row 1's
    /// share link carries its ProjectId 402 as vgId.
    /// </summary>
    [Fact]
    public void The_school_panel_lists_projects_for_evaluation_to_share_and_rate()
    {
        Reply("api/VidnyanGanga/GetProjectsByGroupId.json", """[{"ProjectId":401,"ProjectNo":2101,"ProjectTitle":"Rain Gauge","CoverImage":"","lstParticipant":[{"FirstName":"Mira","LastName":"Deshmukh"}],"SchoolReg":{"SchoolName":"Nutan Vidyalaya","SchoolTown":"Satara"}},{"ProjectId":402,"ProjectNo":2102,"ProjectTitle":"Seed Sprouter","CoverImage":"","lstParticipant":[],"SchoolReg":{"SchoolName":"Nutan Vidyalaya","SchoolTown":"Satara"}}]""");
        Reply("api/ScienceExhibition/GetAllEvaluationQuestion.json", """[{"QuestionId":1,"QuestionText":"Is the idea new?","IsPublicRatingQuestion":true,"Point":5}]""");
        Reply("api/VidnyanGanga/SaveRating", "true");
        SignInAs(18);

        // Menus in this class are picked by label text rather than by row index.
        Assert.Contains("(GalravoTeacherHome)", Do("pick cvSchoolMenu School Panel"));
        Assert.Contains("(ClassesAllList)", Do("pick cvGalravoMenu Class List"));
        Assert.Contains("[1] Seed Sprouter", Do("back", "show"));
        Assert.Contains("(ProjectListing)", Do("pick cvSEVideos 1"));
        Assert.Contains("https://links.example/link?vgId=402", Do("tap ibShareProject 1"));
        Assert.Contains("Que 1/1) Is the idea new?", Do("tap btnRateProject 1", "show"));
        Assert.Contains("Please give rating.", Do("tap btnRate"));
        Do("Ok", "pick pickRating 4");
        Assert.Contains("Thank you for your rating.", Do("tap btnRate"));
        Assert.Contains("POST /api/VidnyanGanga/SaveRating", Requests);
    }

    /// <summary>
    /// Challenge 72 already holds two questions, so the new one is numbered 3. A non-numeric marks
    /// value ("two") makes the save fail with a message. Numeric marks plus picked images then
    /// save, and the posted body names the question image with a pq_ prefix. Publishing needs ten
    /// questions: challenge 72, with TotalQuestions 2, is refused. Challenge 71, with 10, is
    /// published and shared by its TeacherChallengeId 71.
    /// </summary>
    [Fact]
    public void A_teacher_creates_a_challenge_adds_and_edits_questions_publishes_and_shares_it()
    {
        Reply("api/galravo/GetStandardMediumBoard.json", """[{"lstBoard":[{"BoardId":1,"BoardName":"State Board"},{"BoardId":2,"BoardName":"CBSE"}],"lstClass":[{"ClassId":8,"ClassName":"8th"},{"ClassId":9,"ClassName":"9th"}],"lstLearningMedium":[{"LearningMediumId":1,"LearningMediumName":"English"},{"LearningMediumId":2,"LearningMediumName":"Marathi"}]}]""");
        Reply("api/galravo/GetSubject.json", """[{"SubjectId":3,"SubjectName":"Science"},{"SubjectId":4,"SubjectName":"Maths"}]""");
        Reply("api/galravo/GetSubjectwiseChapter.json", """[{"ChapterId":101,"ChapterName":"Force"},{"ChapterId":102,"ChapterName":"Light"}]""");
        Reply("api/galravo/GetChallengeByTeacherId.json", """[{"TeacherChallengeId":71,"ChallengeNo":1,"TotalParticipant":4,"TotalQuestions":10,"lstChapter":[{"ChapterId":101,"ChapterName":"Force"}]},{"TeacherChallengeId":72,"ChallengeNo":2,"TotalQuestions":2,"lstChapter":[{"ChapterId":102,"ChapterName":"Light"}]}]""");
        Reply("api/galravo/GetTeacherChallengeQB.json", """[{"TcQuestionId":901,"QuestionNo":1,"QuestionText":"Light is a form of?","QuestionImageName":"","Option1Text":"Energy","Marks":2,"Chapter":{"ChapterId":102}},{"TcQuestionId":902,"QuestionNo":2,"QuestionText":"Fastest in?","QuestionImageName":"","Option1Text":"Vacuum","Option2Text":"Water","Option3Text":"Glass","Option4Text":"Air","CorrectAnsOption":1,"Marks":2,"Chapter":{"ChapterId":102}}]""");
        foreach (string save in new[] { "SaveTeacherChallenge", "SaveTeacherChallengeQuestion", "UpdateChallangeQuestion", "PublishTeacherChallange" })
            Reply("api/galravo/" + save, "true");
        SignInAs(21);

        Do("pick cvSchoolMenu My Challenges", "tap btnNewTeacherChallenge", "pick pickBoard 0", "pick pickMedium 1", "pick pickStandard 1", "pick pickSubject 0");
        Assert.Contains("Please select chapters.", Do("tap btnTeacherChallenge"));
        Assert.Contains("(TeacherChallengeDashboardPage)", Do("Ok", "check Light", "tap btnTeacherChallenge"));
        // Tapping Questions on row 1 opens challenge 72, which the GetTeacherChallengeQB query
        // check below confirms.
        Assert.Contains("Question No: 3", Do("tap Questions 1", "tap btnNewQuestion", "show"));
        Assert.Contains("Please fill all red mark fields.", Do("tap btnSubmit"));
        Do("Ok", "pick pickChapter 0", "type txtQuestion Light bends in?", "type txtOption1 Glass", "type txtOption2 Air", "type txtOption3 Vacuum", "type txtOption4 None", "type txtAnsOption 1", "type txtMarks two");
        Assert.Contains("Question not saved successfully.", Do("tap btnSubmit"));
        string photo = Path.Combine(Replies, "light.jpg");
        File.WriteAllBytes(photo, new byte[] { 1, 2, 3 });
        // The same picked file serves both the question image tap and the first option image tap.
        Do("Ok", "type txtMarks 2", "file " + photo, "tap imgQuestion", "tap imgOption1");
        Assert.Contains("Question saved successfully.", Do("tap btnSubmit"));
        // The requests command prints the recorded request bodies, which is how the saved
        // question's image name is checked.
        Assert.Contains("\"QuestionImageName\":\"pq_", Do("Ok", "requests"));
        // Editing row 1 loads question 902, whose first option is Vacuum.
        Assert.Contains("txtOption1 Entry: \"Vacuum\"", Do("tap btnEdit 1", "show"));
        Assert.Contains("Question saved successfully.", Do("type txtMarks 3", "tap Update"));
        Do("Ok", "back");
        Assert.Contains("Complete 10 question in challenge.", Do("tap Publish 1"));
        Assert.Contains("Teacher challenge published successfully.", Do("Ok", "tap Publish 0"));
        Assert.Contains("https://links.example/link?a=71", Do("Ok", "tap Share"));
        Assert.Contains("No data available", Do("pick cvChallenge 0", "show"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetChallengeByTeacherId?") && r.EndsWith("&studentId=601"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetTeacherChallengeQB?") && r.EndsWith("&challengeId=72"));
        Assert.Contains("POST /api/galravo/SaveTeacherChallenge", Requests);
        Assert.Contains("POST /api/galravo/SaveTeacherChallengeQuestion", Requests);
        Assert.Contains("PUT /api/galravo/UpdateChallangeQuestion", Requests);
        Assert.Contains("PUT /api/galravo/PublishTeacherChallange", Requests);
    }

    /// <summary>
    /// Row 1 of the class list is division 32, and the chevron on row 1 opens student 702. The
    /// dashboard therefore shows that student's KBViews of 3, and the report card is fetched with
    /// studentId=702. The score 61.5 is shown with two decimals as 61.50.
    /// </summary>
    [Fact]
    public void A_class_list_chevron_opens_the_student_s_detail_with_dashboard_and_report_card()
    {
        Reply("api/Client/GetClassSectionBySchoolId.json", """[{"DivisionId":31,"DivisionName":"A","SchoolClass":{"ClassId":8,"ClassName":"8th"}},{"DivisionId":32,"DivisionName":"B","SchoolClass":{"ClassId":9,"ClassName":"9th"}}]""");
        Reply("api/client/GetClassSectionStudent.json", """[{"StudentId":701,"FirstName":"Om","LastName":"Pawar","MobileNo":"5550100301","PhotoFileName":"","KBViews":14},{"StudentId":702,"FirstName":"Sia","LastName":"More","MobileNo":"123","PhotoFileName":"","KBViews":3}]""");
        Reply("api/galravo/GetReportCard.json", """[{"StandandName":"9th","Medium":"English","OrderDate":"","Levels":12,"CorrectAns":90,"Score":61.5}]""");
        SignInAs(19);

        Do("pick cvSchoolMenu Division Report", "pick cvClass 1", "pick cvClassActivityMenu 1");
        Assert.Contains("(StudentDetail)", Do("tap chevron_right.svg 1"));
        Assert.Contains("Total Knowledge Bank Topics Read Count:3", Do("pick cvStuentMenuForTeacher Dashboard", "show"));
        Assert.Contains("lblGalravoScoreValue Label: 61.50", Do("back", "pick cvStuentMenuForTeacher Report Card", "show"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetReportCard?") && r.EndsWith("&studentId=702"));
    }
}
