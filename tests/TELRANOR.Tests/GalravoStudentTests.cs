/*
 * Covers the student's Galravo pages end to end through the phone-test harness. Each test stubs
 * the endpoints it needs with Reply, signs in through SignInAsStudent, drives the screens with Do,
 * then checks both the screen text and the Requests log. Between them the tests cover level paging
 * and filters, assessment and relearn levels, doubts, revision tests, the report card drill-down,
 * school ranking and teacher challenges. Ids in the expected query strings, such as studentId 501,
 * schoolId 7 and classId 8, come from the profile SignInAsStudent builds.
 */
namespace TELRANOR.Tests;

/// <summary>The Galravo student jobs, from the start.</summary>
public class GalravoStudentTests : PhoneTest
{
    /// <summary>Signs in as the student Asha (as StartTests does) and opens the Services tab (Home).</summary>
    string SignInAsStudent(string school = """{"SchoolId":7}""") =>
        SignInWithProfile("""{"StudentId":501,"FirstName":"Asha","LastName":"Patil","PhotoFileName":"","Role":{"RoleId":23},"Language":{"LanguageId":2},"LearningMedium":{"LearningMediumId":1},"School":""" + school + ""","SchoolClass":{"ClassId":8},"SchoolBoard":{"BoardId":1},"SchoolDivision":{"DivisionId":31}}""");

    [Fact]
    public void Levels_page_and_filter_and_learned_chapters_are_marked()
    {
        // 26 levels (filters show from 25), Science and Maths in turn, every other one completed.
        Reply("api/galravo/GetUserGalravoAssignmentLevels.json", "[" + string.Join(",", Enumerable.Range(1, 26).Select(i =>
            $$$"""{"UserLevelId":{{{700 + i}}},"LevelNo":{{{i}}},"LevelType":{"LevelTypeId":1,"LevelTypeName":"Assessment"},"Chapter":{"ChapterName":"{{{(i % 2 == 0 ? "Angles" : "Light")}}}","Subject":{"SubjectName":"{{{(i % 2 == 0 ? "Maths" : "Science")}}}"}},"BackgroundColor":"{{{(i % 3 == 0 ? "#219C90" : "#E9B824")}}}"}""")) + "]");
        // Water and Air, the unlearned chapters, are what the mark-chapters page offers to check.
        // The learned list holds only Angles.
        Reply("api/galravo/GetSubject.json", """[{"SubjectId":1,"SubjectName":"Science"},{"SubjectId":2,"SubjectName":"Maths"}]""");
        Reply("api/galravo/GetSubjectwiseLearnedChapter.json", """[{"ChapterId":51,"ChapterName":"Angles"}]""");
        Reply("api/galravo/GetSubjectwiseUnlearnedChapter.json", """[{"ChapterId":43,"ChapterName":"Water"},{"ChapterId":44,"ChapterName":"Air"}]""");
        // SaveUserChapter answers true, so saving the marked chapter succeeds and the page goes
        // back to the level list.
        Reply("api/galravo/SaveUserChapter", "true");
        SignInAsStudent();

        Assert.Contains("(AssessmentHome)", Do("pick cvGalravoMenu Assess"));
        // Nine levels show per page, so 26 rows span three pages: 1 to 9, 10 to 18 and 19 to 26.
        Assert.Contains("From 1 to 9 out of 26", Do("show"));
        Do("tap btnNext", "tap btnNext");
        string last = Do("show");
        Assert.Contains("From 19 to 26 out of 26", last);
        // The last page holds 8 rows, indexes 0 to 7. L26 has an even i, so it was built as a
        // Maths level in Angles.
        Assert.Contains("[7] L26 | Assessment | Angles", last);
        Do("pick pickSubject Maths");
        // Even i gave Maths, so 13 of the 26 levels remain. Every Maths level is Angles, so the
        // chapter filter still leaves 13.
        Assert.Contains("From 1 to 9 out of 13", Do("show"));
        Do("pick pickChapter Angles");
        Assert.Contains("From 1 to 9 out of 13", Do("show"));
        Do("pick pickAssessmentType Completed Assessments");
        string completed = Do("show");
        // The #219C90 color went to every i divisible by 3. The completed list starts at L3 and
        // leaves out L2, which has the other color.
        Assert.Contains("[0] L3 | Assessment | Light", completed);
        Assert.DoesNotContain("L2 |", completed);

        Assert.Contains("(MarkLearnedChapters)", Do("tap btnMarkChapters"));
        // Saving with nothing checked only raises the alert. The single POST check at the end
        // shows that nothing was sent here.
        Assert.Contains("[alert] Growing Dots | Please select chapters.", Do("tap btnLearnedChapers"));
        Do("Ok", "pick pickSubject Science", "check Water");
        string returned = Do("tap btnLearnedChapers", "show");
        // The level list comes back with the completed filter still applied: L3 leads and L2 is
        // absent.
        Assert.Contains("(AssessmentHome)", returned);
        Assert.Contains("[0] L3 | Assessment | Light", returned);
        Assert.DoesNotContain("L2 |", returned);
        // Picking Science loads unlearned chapters for subjectId 1 and the profile's student.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetSubjectwiseUnlearnedChapter?") && r.Contains("subjectId=1&studentId=501"));
        Assert.Single(Requests, r => r == "POST /api/galravo/SaveUserChapter");
    }

    [Fact]
    public void An_assessment_level_is_answered_to_its_report_card_and_a_finished_ones_answer_sheet_read()
    {
        Reply("api/galravo/GetUserGalravoAssignmentLevels.json", """[{"UserLevelId":701,"LevelNo":1,"LevelType":{"LevelTypeId":1,"LevelTypeName":"Assessment"},"Chapter":{"ChapterName":"Light"},"TotalQues":2,"SolvedQues":2,"Score":50},{"UserLevelId":702,"LevelNo":2,"LevelType":{"LevelTypeId":1,"LevelTypeName":"Assessment"},"Chapter":{"ChapterName":"Plants"},"TotalQues":1,"SolvedQues":0}]""");
        Reply("api/galravo/GetGalravoUserLevelById.json", """[{"UserLevelId":702,"LevelNo":2,"Chapter":{"ChapterId":42,"ChapterName":"Plants","Subject":{"SubjectName":"Science"}},"TotalQues":1,"SolvedQues":0,"Score":50}]""");
        Reply("api/galravo/GetQuestionByGalravoLevel.json", """[{"Question":{"QuestionId":5,"QuestionText":"Which part makes food?","Option1Text":"Root","Option2Text":"Leaf","AnswerOption":2}}]""");
        Reply("api/galravo/UpdateAnswerOfGalravoLevelQuestion", "true");
        Reply("api/galravo/GetGalravoLevelScore.json", """[{"TotalQues":1,"CorrectAns":1,"Score":100}]""");
        Reply("api/galravo/GetGalravoLevelResult.json", """[{"QuestionText":"Which part makes food?","QuestionImage":"","Option1Image":"","Option2Image":"","Option3Image":"","Option4Image":"","UserAns":2,"IsCorrect":true},{"QuestionText":"Plants need","QuestionImage":"","Option1Image":"","Option2Image":"","Option3Image":"","Option4Image":"","UserAns":3,"IsCorrect":false}]""");
        SignInAsStudent();
        Do("pick cvGalravoMenu Assess");

        // Row 1 is level 702, with 0 of 1 solved, so it opens the question page instead of a
        // result.
        Assert.Contains("(AssessmentPage)", Do("pick cvGalravoLevel 1"));
        Assert.Contains("1) Which part makes food?", Do("show"));
        // Next with no option checked only warns. Nothing is sent until an option is chosen.
        Assert.Contains("[alert] Growing Dots | Please select any one option.", Do("tap btnNext"));
        Do("Ok", "check rbOption2");
        // With one question, the first Next after answering ends the level and shows the report
        // card. Its 100% is the Score from the level-score stub, and level number 2 comes from the
        // level-detail stub.
        string card = Do("tap btnNext");
        Assert.Contains("[alert] Report Card | Assessment Level No:2", card);
        Assert.Contains("Chapter Understanding score: 100%", card);
        Assert.Contains("(AssessmentHome)", Do("Ok"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetQuestionByGalravoLevel?") && r.EndsWith("&studentId=501&userLevelId=702&chapterId=42"));
        // Exactly one answer PUT is sent, matching the one answered question.
        Assert.Single(Requests, r => r == "PUT /api/galravo/UpdateAnswerOfGalravoLevelQuestion");

        // Row 0 is the finished level, 2 of 2 solved, so it opens the result view.
        Assert.Contains("(AssessmentResult)", Do("pick cvGalravoLevel 0"));
        string sheet = Do("show");
        // UserAns 2 is shown as the letter B and 3 as C, and IsCorrect picks the right or wrong
        // message.
        Assert.Contains("Student Ans: B", sheet);
        Assert.Contains("Your answer is correct.", sheet);
        Do("tap btnNext");
        sheet = Do("show");
        Assert.Contains("Student Ans: C", sheet);
        Assert.Contains("Your answer is wrong.", sheet);
        // Finished on the last result row returns to the level list.
        Assert.Contains("(AssessmentHome)", Do("tap Finished"));
        // The result request uses a capitalised Galravo path segment, and StartsWith here compares
        // with case.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Galravo/GetGalravoLevelResult?") && r.EndsWith("&userLevelId=702"));
    }

    [Fact]
    public void A_relearn_activity_shows_its_videos_and_is_marked_complete()
    {
        // Level 703 has LevelTypeId 2, an Activity, so picking row 1 opens the activity page
        // instead of an assessment.
        Reply("api/galravo/GetUserGalravoAssignmentLevels.json", """[{"UserLevelId":701,"LevelNo":1,"LevelType":{"LevelTypeId":1,"LevelTypeName":"Assessment"},"Chapter":{"ChapterName":"Light"}},{"UserLevelId":703,"LevelNo":2,"LevelType":{"LevelTypeId":2,"LevelTypeName":"Activity"},"Chapter":{"ChapterName":"Plants"}}]""");
        Reply("api/galravo/GetGalravoUserLevelById.json", """[{"UserLevelId":703,"LevelNo":2,"Chapter":{"ChapterName":"Plants","Subject":{"SubjectName":"Science"}},"LevelStatus":{"StatusId":173}}]""");
        // The teacher's video link is no valid video id, so the player stops before calling any host.
        Reply("api/galravo/GetGalravoActivityLevelDetails.json", """[{"Link":""},{"Link":"https://www.youtube.com/watch?v=abc"},{"Link":"https://diksha.example/v/1"}]""");
        Reply("api/galravo/UpdateActivityCompletionStatus", "true");
        SignInAsStudent();
        Do("pick cvGalravoMenu Assess");

        Assert.Contains("(ActivityLevelPage)", Do("pick cvGalravoLevel 1"));
        string page = Do("show");
        // The three rows follow the three links of the activity-details stub, in order.
        Assert.Contains("[0] [Understand this chapter again.]", page);
        Assert.Contains("[1] [Teachers video]", page);
        Assert.Contains("[2] [Diksha Videos]", page);
        // An empty link only raises an alert and opens nothing.
        Assert.Contains("[alert] Growing Dots | Video link will be available soon.", Do("tap btnViewVideo 0"));
        Do("Ok");
        // A link away from the video host is handed to the browser.
        Assert.Contains("[browser] https://diksha.example/v/1", Do("tap btnViewVideo 2"));
        // The video-host link opens the in-app player page, and its close button leads back.
        Assert.Contains("(YoutubePlayer)", Do("tap btnViewVideo 1"));
        Assert.Contains("(ActivityLevelPage)", Do("tap btnClose"));
        // Submit marks the activity complete with one PUT and returns to the level list.
        Assert.Contains("(AssessmentHome)", Do("tap btnSubmit"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetGalravoActivityLevelDetails?") && r.EndsWith("&levelId=703"));
        Assert.Single(Requests, r => r == "PUT /api/galravo/UpdateActivityCompletionStatus");
    }

    [Fact]
    public void A_doubt_is_raised_from_Homes_Doubts_and_listed()
    {
        Reply("api/galravo/GetDoubtByStudentId.json", """[{"DoubtNo":1,"Chapter":{"ChapterName":"Light","Subject":{"SubjectName":"Science"}},"DoubtText":"Why is a shadow dark?"},{"DoubtNo":2,"Chapter":{"ChapterName":"Angles","Subject":{"SubjectName":"Maths"}},"DoubtText":"What is a right angle?"}]""");
        Reply("api/galravo/GetSubject.json", """[{"SubjectId":1,"SubjectName":"Science"},{"SubjectId":2,"SubjectName":"Maths"}]""");
        Reply("api/galravo/GetSubjectwiseChapter.json", """[{"ChapterId":41,"ChapterName":"Light"},{"ChapterId":42,"ChapterName":"Plants"}]""");
        Reply("api/galravo/SaveDoubt", "true");
        SignInAsStudent();

        Assert.Contains("(DoubtListPage)", Do("pick cvGalravoMenu Doubts"));
        string list = Do("show");
        Assert.Contains("Doubt No: 1", list);
        Assert.Contains("Doubt: What is a right angle?", list);
        Assert.Contains("(NewDoubtPage)", Do("tap btnNewDoubt"));
        // Submit checks the subject first and the doubt text next, so each missing field gets its
        // own alert.
        Assert.Contains("[alert] RalneBex | Please select Subject.", Do("tap btnSubmitDoubt"));
        // The chapter stub answers the same for every subject, so Plants can be picked under
        // Maths.
        Do("Ok", "pick pickSubject Maths", "pick pickChapter Plants");
        Assert.Contains("[alert] RalneBex | Please enter your Doubt.", Do("tap btnSubmitDoubt"));
        Do("Ok", "type txtDoubt Why do leaves fall?");
        Assert.Contains("[alert] RalneBex | Doubt saved successfully.", Do("tap btnSubmitDoubt"));
        // After the save the doubt list loads again. That is the second doubt-list request counted
        // at the end.
        Assert.Contains("(DoubtListPage)", Do("Ok"));
        // Back from the doubt list goes straight to Home.
        Assert.Contains("(Home)", Do("back"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetSubjectwiseChapter?") && r.EndsWith("&subjectId=2"));
        Assert.Single(Requests, r => r == "POST /api/galravo/SaveDoubt");
        Assert.Equal(2, Requests.Count(r => r.StartsWith("GET /api/galravo/GetDoubtByStudentId?") && r.EndsWith("&studentId=501")));
    }

    [Fact]
    public void A_revision_test_is_created_from_learned_chapters_taken_and_its_answer_sheet_read()
    {
        // Seven tests are built. SolvedQues is i % 2, so odd-numbered tests have their one
        // question solved and even ones have none.
        Reply("api/galravo/GetRevisionTestByStudentId.json", "[" + string.Join(",", Enumerable.Range(1, 7).Select(i =>
            "{\"RevisionTestId\":" + (900 + i) + ",\"RevisionTestNo\":" + i + ",\"ChapterNames\":\"Light\",\"TotalQues\":1,\"SolvedQues\":" + (i % 2) + "}")) + "]");
        Reply("api/galravo/GetSubject.json", """[{"SubjectId":1,"SubjectName":"Science"},{"SubjectId":2,"SubjectName":"Maths"}]""");
        Reply("api/galravo/GetSubjectwiseLearnedChapter.json", """[{"ChapterId":41,"ChapterName":"Light"},{"ChapterId":42,"ChapterName":"Plants"}]""");
        // SaveRevisionTest answers 909, the id the new test is then loaded by. The result request
        // later carries the same 909.
        Reply("api/galravo/SaveRevisionTest", "909");
        Reply("api/galravo/GetRevisionTestById.json", """[{"RevisionTestId":909,"RevisionTestNo":9,"ChapterNames":"Light","TotalQues":1,"SolvedQues":0}]""");
        Reply("api/galravo/GetQuestionByRevisionTest.json", """[{"QuestionId":7,"QuestionText":"A shadow forms when light is ...","AnswerOption":1,"Chapter":{"ChapterName":"Light","Subject":{"SubjectName":"Science"}}}]""");
        Reply("api/galravo/SaveAnswerRevisionTestQuestion", "true");
        Reply("api/user/UpdateTaskStatusWithoutTaskId", "true");
        Reply("api/galravo/GetRevisionTestResult.json", """[{"QuestionText":"A shadow forms when light is ...","QuestionImage":"","Option1Image":"","Option2Image":"","Option3Image":"","Option4Image":"","UserAns":1,"AnswerOption":1,"IsCorrect":true},{"QuestionText":"Light travels in ...","QuestionImage":"","Option1Image":"","Option2Image":"","Option3Image":"","Option4Image":"","UserAns":3,"AnswerOption":2}]""");
        SignInAsStudent();

        Assert.Contains("(RevisionTestReportPage)", Do("pick cvGalravoMenu Revise"));
        // Six tests fit a page, so test 7 is row 0 of the second page.
        Assert.Contains("From 1 to 6 out of 7", Do("show"));
        Do("tap btnNext");
        Assert.Contains("[0] Test No: 7", Do("show"));
        Assert.Contains("(NewRevisionTestPage)", Do("tap btnNewRevisionTest"));
        // Creating a test with no chapter checked only alerts.
        Assert.Contains("[alert] Growing Dots | Please select chapters.", Do("tap btnNewRevisionTest"));
        Do("Ok", "pick pickSubject Science");
        Do("check Light");
        Assert.Contains("[alert] Growing Dots | Revision test created.", Do("tap btnNewRevisionTest"));
        // Closing the created alert opens the new test at once. Its Test No 9 comes from
        // GetRevisionTestById.
        Assert.Contains("(RevisionAssessmentPage)", Do("Ok"));
        Assert.Contains("Test No: 9", Do("show"));
        Assert.Contains("[alert] Growing Dots | Please select any one option.", Do("tap btnNext"));
        Do("Ok", "check rbOption1");
        // With its single question answered, Next returns to the revision list. By then the answer
        // has been posted and the task status updated.
        Assert.Contains("(RevisionTestReportPage)", Do("tap btnNext"));
        Assert.Single(Requests, r => r == "POST /api/galravo/SaveRevisionTest");
        // This path is capitalised, unlike SaveRevisionTest, and the exact-match check depends on
        // that.
        Assert.Single(Requests, r => r == "POST /api/Galravo/SaveAnswerRevisionTestQuestion");
        Assert.Contains("PUT /api/user/UpdateTaskStatusWithoutTaskId", Requests);

        Assert.Contains("(RevisionTestAnswersheetPage)", Do("pick cvRevisionTest 0"));
        string sheet = Do("show");
        // One of the two result rows has IsCorrect true, so 1 of 2 gives 50.00%.
        Assert.Contains("Correct Answers: 1 (50.00%)", sheet);
        // Unlike the assessment result, answers here show as option numbers, not letters.
        Assert.Contains("Student Ans: 1", sheet);
        Do("tap btnNext");
        sheet = Do("show");
        Assert.Contains("Student Ans: 3", sheet);
        Assert.Contains("Correct Ans: 2", sheet);
        // Next on the last row leaves the sheet for the revision list.
        Assert.Contains("(RevisionTestReportPage)", Do("tap btnNext"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Galravo/GetRevisionTestResult?") && r.EndsWith("&revisionTestId=909"));
    }

    [Fact]
    public void The_report_card_drills_down_to_subjects_chapters_levels_strengths_and_weaknesses()
    {
        Reply("api/galravo/GetReportCard.json", """[{"OrderDate":"","StandandName":"8th","Medium":"English","Levels":26,"CorrectAns":40,"Score":72.5,"TotalRevisionTests":8,"RelationshipManager":"Ravi"}]""");
        Reply("api/galravo/GetSubjectScore.json", """[{"SubjectId":1,"SubjectName":"Science","Questions":40,"CorrectAns":30},{"SubjectId":2,"SubjectName":"Maths","Questions":20,"CorrectAns":10}]""");
        Reply("api/galravo/GetChapterScoreBySubjectId.json", """[{"ChapterId":41,"ChapterName":"Light","Score":85},{"ChapterId":42,"ChapterName":"Plants","Score":60}]""");
        Reply("api/galravo/GetLevelScoreByChapterId.json", """[{"LevelNo":1,"LevelType":{"LevelTypeId":1},"TotalQues":2,"CorrectAns":2,"Score":100},{"LevelNo":5,"LevelType":{"LevelTypeId":1},"TotalQues":2,"CorrectAns":1,"Score":50}]""");
        Reply("api/galravo/GetSubject.json", """[{"SubjectId":1,"SubjectName":"Science"},{"SubjectId":2,"SubjectName":"Maths"}]""");
        Reply("api/galravo/GetChapterScore.json", """[{"ChapterId":41,"ChapterName":"Light","Score":85,"Subject":{"SubjectName":"Science"}},{"ChapterId":51,"ChapterName":"Angles","Score":90,"Subject":{"SubjectName":"Maths"}}]""");
        SignInAsStudent();

        Assert.Contains("(ReportCard)", Do("pick cvGalravoMenu Report Card"));
        string card = Do("show");
        Assert.Contains("lblTotalLevelValue Label: 26", card);
        // The card's Score of 72.5 is shown with two decimals.
        Assert.Contains("lblGalravoScoreValue Label: 72.50", card);
        Assert.Contains("(SubjectScore)", Do("tap btnsubjectScore"));
        string subjects = Do("show");
        // Each subject's score is CorrectAns over Questions: Science 30 of 40 gives 75%, Maths 10
        // of 20 gives 50%.
        Assert.Contains("[0] Subject: Science | Score: 75%", subjects);
        Assert.Contains("[1] Subject: Maths | Score: 50%", subjects);
        // This pick is by row text. It opens Maths, which is why subjectId 2 appears in the
        // request checked at the end.
        Assert.Contains("(ChapterWiseScoreReport)", Do("pick cvSubjectList Subject: Maths | Score: 50%"));
        Assert.Contains("[1] Chapter: Plants | Score: 60%", Do("show"));
        // Row 1 is Plants, chapter 42, which becomes the chapterId of the level-score request.
        Assert.Contains("(ChapterLevelScoreReport)", Do("pick cvChapterList 1"));
        string levels = Do("show");
        // The subject picked two pages back is carried down to the level report.
        Assert.Contains("Subject Name: Maths", levels);
        Assert.Contains("[1] Level No: 5", levels);
        // Three backs return to the report card, where the strength and weakness buttons are.
        Do("back", "back", "back");

        Assert.Contains("(StrengthReport)", Do("tap btnStrength"));
        // Picking Maths narrows the strength list to Maths chapters, so the Science chapter Light
        // drops out.
        Do("pick pickSubject Maths");
        string strong = Do("show");
        Assert.Contains("[0] Subject: Maths | Chapter: Angles | Score 90%", strong);
        Assert.DoesNotContain("Chapter: Light", strong);
        Do("back");
        Assert.Contains("(WeaknessReport)", Do("tap btnWeakness"));
        // One GetChapterScore stub feeds both reports. The requests differ only in isWeaknessRpt,
        // False for strength and True for weakness.
        Assert.Contains("[0] Subject Name: Science | Chapter Name: Light | Score 85%", Do("show"));
        Assert.Contains("(ChapterLevelScoreReport)", Do("pick cvChapterList 0"));
        // Three backs from the level report pass the weakness page and the report card and reach
        // Home.
        Do("back", "back", "back");
        // Home's menu opens the same item again.
        Assert.Contains("(ReportCard)", Do("pick cvGalravoMenu Report Card"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetChapterScoreBySubjectId?") && r.EndsWith("&studentId=501&subjectId=2"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetLevelScoreByChapterId?") && r.EndsWith("&studentId=501&chapterId=42"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetChapterScore?") && r.EndsWith("&isWeaknessRpt=False"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetChapterScore?") && r.EndsWith("&isWeaknessRpt=True"));
    }

    [Fact]
    public void School_rank_by_standard_pages_and_searches()
    {
        Reply("api/galravo/GetStandardMediumBoard.json", """[{"lstClass":[{"ClassId":8,"ClassName":"8th"},{"ClassId":9,"ClassName":"9th"}]}]""");
        string[] names = { "Asha Patil", "Ravi Kulkarni", "Meena Joshi", "Omkar Pawar", "Sneha More", "Kiran Shinde", "Asha Rao" };
        // Scores fall by one per student from 90, so the ranks follow list order.
        Reply("api/galravo/GetSchoolStandardRank.json", "[" + string.Join(",", names.Select((n, i) =>
            "{\"UserLevelId\":" + (i + 1) + ",\"Score\":" + (90 - i) + ",\"Student\":{\"FirstName\":\"" + n.Split(' ')[0] + "\",\"LastName\":\"" + n.Split(' ')[1] + "\"}}")) + "]");
        SignInAsStudent();

        Assert.Contains("(SchoolRank)", Do("pick cvGalravoMenu School Rank"));
        string page = Do("show");
        // Rank 1 shows the first row's score of 90 with two decimals.
        Assert.Contains("[0] Rank: 1 | Asha Patil | Galravo Score: 90.00", page);
        // Six rows fit a page, so the seventh student sits alone on page two with rank 7.
        Assert.Contains("From 1 to 6 out of 7", page);
        Do("tap btnNext");
        Assert.Contains("[0] Rank: 7 | Asha Rao", Do("show"));
        Do("pick pickClass 9th");
        // Picking 9th fetches the class 9 ranking, which the stub answers with the same seven
        // rows.
        Assert.Contains("From 1 to 6 out of 7", Do("show"));
        // The search is typed in lower case, yet it matches two first names that start with a
        // capital, so the match ignores case.
        Do("type sbSearch asha", "enter sbSearch");
        string found = Do("show");
        Assert.Contains("cvStudents CollectionView: 2 items", found);
        // A match keeps its rank from the full list, 7, and is not renumbered.
        Assert.Contains("[1] Rank: 7 | Asha Rao", found);
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetSchoolStandardRank?") && r.EndsWith("&schoolId=7&classId=8"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetSchoolStandardRank?") && r.EndsWith("&schoolId=7&classId=9"));
    }

    [Fact]
    public void Teacher_challenges_are_solved_their_result_seen_ranked_and_shared()
    {
        Reply("api/galravo/GetSolvedChallenges.json", """[{"TeacherChallengeId":21,"ChallengeNo":21,"Student":{"FirstName":"Neha","LastName":"Sir"},"QuestionsSolved":10,"TotalPoints":80},{"TeacherChallengeId":22,"ChallengeNo":22,"Student":{"FirstName":"Neha","LastName":"Sir"},"QuestionsSolved":9,"TotalPoints":30}]""");
        Reply("api/galravo/GetTeacherChallangesRandom.json", """[{"TeacherChallengeId":31,"ChallengeNo":31,"TotalParticipant":3},{"TeacherChallengeId":32,"ChallengeNo":32,"TotalParticipant":5}]""");
        Reply("api/galravo/GetChallengeRanking.json", """[{"StudentId":502,"FirstName":"Ravi","LastName":"K","Rank":1,"TotalPoint":300},{"StudentId":501,"FirstName":"Asha","LastName":"Patil","Rank":2,"TotalPoint":250}]""");
        Reply("api/galravo/GetTeacherChallengeQuestion.json", """[{"QuestionNo":10,"QuestionText":"Speed of light?","QuestionImageName":"","Option1Text":"3 lakh km/s","Option1ImageName":"","Option2Text":"300 km/s","Option2ImageName":"","Option3ImageName":"","Option4ImageName":"","CorrectAnsOption":1,"Marks":10}]""");
        Reply("api/galravo/UpdateChallengeAnswer", "true");
        Reply("api/galravo/GetChallengeResultByChallengeId.json", """[{"QuestionText":"Speed of light?","QuestionImageName":"","Option1ImageName":"","Option2ImageName":"","Option3ImageName":"","Option4ImageName":"","UserAns":1,"CorrectAnsOption":1,"Marks":10,"TimeBonus":5}]""");
        Reply("api/galravo/SaveUserTeacherChallenge", "true");
        SignInAsStudent();

        Assert.Contains("(SolvedChallanges)", Do("pick cvGalravoMenu Teacher Challenges"));
        string mine = Do("show");
        // The asterisk marks the selected tab.
        Assert.Contains("tabs (Teacher Challenges): *My Challenges | New Challenges | State Ranking", mine);
        // Row 1 is challenge 22, with QuestionsSolved 9.
        Assert.Contains("[1] Challenge No: 22 | Teacher: Neha Sir | Solved Question: 9 / 10", mine);
        // Picking a challenge first warns that a shown question must be answered, and yes
        // confirms.
        Assert.Contains("[alert] Growing Dots | Once the question comes up, it has to be answered.", Do("pick cvAssignment 1"));
        Assert.Contains("(ChallengeExam)", Do("yes"));
        Assert.Contains("lblQuestion Label: 10) Speed of light?", Do("show"));
        Do("tap rbOption1");
        // Option 1 is the CorrectAnsOption, so the alert awards the question's Marks of 10.
        Assert.Contains("[alert] Growing Dots | Congratulations !!! Your answer is correct. You earn 10 points", Do("tap btnNext"));
        Do("Ok");
        Assert.Contains("(ChallengeResult)", Do("yes"));
        // The total of 15 is Marks 10 plus TimeBonus 5 from the result stub.
        Assert.Contains("Total Earn Points: 15", Do("show"));
        // challengeId 22 comes from the picked row, and studentId comes from the profile.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetTeacherChallengeQuestion?") && r.EndsWith("&studentId=501&challengeId=22"));
        Assert.Single(Requests, r => r == "PUT /api/galravo/UpdateChallengeAnswer");
    }

    [Fact]
    public void New_teacher_challenges_are_listed_shared_and_taken_and_the_state_ranking_shown()
    {
        Reply("api/galravo/GetTeacherChallangesRandom.json", """[{"TeacherChallengeId":31,"ChallengeNo":31,"Student":{"FirstName":"Neha","LastName":"Sir"},"TotalParticipant":3},{"TeacherChallengeId":32,"ChallengeNo":32,"TotalParticipant":5}]""");
        Reply("api/galravo/GetChallengeRanking.json", """[{"StudentId":502,"FirstName":"Ravi","LastName":"K","Rank":1,"TotalPoint":300},{"StudentId":501,"FirstName":"Asha","LastName":"Patil","Rank":2,"TotalPoint":250}]""");
        Reply("api/galravo/SaveUserTeacherChallenge", "true");
        Reply("api/galravo/UpdateChallengeAnswer", "true");
        Reply("api/galravo/GetTeacherChallengeQuestion.json", """[{"QuestionNo":1,"QuestionText":"Speed of light?","QuestionImageName":"","Option1ImageName":"","Option2ImageName":"","Option3ImageName":"","Option4ImageName":"","CorrectAnsOption":1}]""");
        SignInAsStudent();
        Do("pick cvGalravoMenu Teacher Challenges");

        Assert.Contains("(ChallangesList)", Do("tab New Challenges"));
        string list = Do("show");
        // Row 0 credits the challenge to the name in its Student field.
        Assert.Contains("[0] Challenge No: 31 | Challenge By: Neha Sir | Total Participant : 3", list);
        Assert.Contains("[share] The Officer - inculcates Competitive Exam | ", Do("tap btnShare 1"));
        Assert.Contains("(ChallangeRanking)", Do("tab State Ranking"));
        string ranking = Do("show");
        // The ranking lists the signed-in student's entry first, even though its rank is 2, and
        // the rank 1 entry second.
        Assert.Contains("[0] Rank: 2 | Total Points: 250 | Name: Asha Patil", ranking);
        Assert.Contains("[1] Rank: 1 | Total Points: 300 | Name: Ravi K", ranking);
        Do("tab New Challenges");
        // Row 0's solve button asks for the same confirmation as a pick on My Challenges.
        Assert.Contains("[alert] Growing Dots | Once the question comes up, it has to be answered.", Do("tap btnSolveChallenge 0"));
        Assert.Contains("(ChallengeExam)", Do("yes"));
        Assert.Contains("1) Speed of light?", Do("show"));
        // The test waits 32 real seconds without answering so that the question's timer runs out.
        Thread.Sleep(TimeSpan.FromSeconds(32));
        Assert.Contains("Your time elapsed.", Do("show"));
        Do("Ok", "Ok", "yes");
        // The timed-out question is sent with UserAns 0.
        Assert.Contains("\"UserAns\":0", Do("requests"));
        // Exactly one SaveUserTeacherChallenge POST and one answer PUT are sent for the single
        // question.
        Assert.Single(Requests, r => r == "POST /api/galravo/SaveUserTeacherChallenge");
        Assert.Single(Requests, r => r == "PUT /api/galravo/UpdateChallengeAnswer");
        // standardId 8, boardId 1 and mediumId 1 come from the profile's SchoolClass, SchoolBoard
        // and LearningMedium.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetTeacherChallangesRandom?") && r.EndsWith("&studentId=501&standardId=8&boardId=1&mediumId=1"));
    }
}
