/*
 * Signs in as a student with a full profile and walks Home's science and learning sections: hobby
 * class sessions and activity videos, student and expert questions, Talk with Scientist, resource
 * categories, the knowledge bank, a day-in-history article and syllabus content. Each test sets
 * its canned replies, then calls SignIn, then drives the screens with pick, tap, type and back
 * commands. Finally it checks the requests the app sent, including ids taken from picked items or
 * from the profile.
 */
namespace TELRANOR.Tests;

/// <summary>Vidnyan Ganga, Talk with Scientist and the learning resources from Home.</summary>
public class VidnyanGangaResourceTests : PhoneTest
{
    /// <summary>Signs in as the student Asha Patil (as StartTests does) and opens Home's Services tab.</summary>
    void SignIn()
    {
        Reply("api/Admin/ApkVersion.json", """{"AppVersionURL":"[]","ReferralLinkList":[{"reference_category_id":37}]}""");
        // StudentId 501 and LanguageId 2 in this profile reappear as studentId=501 and
        // languageId=2 in later requests, whose security key begins with 112 and an exclamation
        // mark.
        Assert.Contains("(Home)", SignInWithProfile("""{"StudentId":501,"FirstName":"Asha","LastName":"Patil","PhotoFileName":"","Role":{"RoleId":23},"Language":{"LanguageId":2},"LearningMedium":{"LearningMediumId":1},"School":{"SchoolId":7},"SchoolClass":{"ClassId":8},"SchoolBoard":{"BoardId":1},"SchoolDivision":{"DivisionId":31}}"""));
    }

    [Fact]
    public void Hobby_class_sessions_activity_videos_and_submitting_a_link()
    {
        // There are two sessions, so picking index 1 opens the second session's Link in the
        // browser.
        Reply("api/VGHC/GetHCSession.json", """[{"SessionId":1,"SessionName":"Paper Rockets","ExpertName":"Dr. Rao","Link":"https://video.example/s1"},{"SessionId":2,"SessionName":"Water Filters","ExpertName":"Ms. Joshi","Link":"https://video.example/s2"}]""");
        Reply("api/VGHC/GetActivityVideoBySessionId.json", """[{"VideoId":11,"Title":"My rocket","Student":{"FirstName":"Asha"}},{"VideoId":12,"Title":"Rocket two","Student":{"FirstName":"Ravi"}}]""");
        Reply("api/VGHC/GetActivityVideoByStudentId.json", """[{"VideoId":11,"Title":"My rocket","Student":{"FirstName":"Asha"}}]""");
        Reply("api/VGHC/SaveActivityVideoLink", "true");
        SignIn();

        // In cvVidnyanganga, index 1 is sessions, 0 activity videos, 2 student questions, 3 expert
        // questions and 5 unanswered questions, as the tests below use them.
        Assert.Contains("(HCSession)", Do("pick cvVidnyanganga 1"));
        Assert.Contains("[browser] https://video.example/s2", Do("pick cvSession 1"));
        Do("back");
        // The all-videos list is loaded by session, and the request checked below carries
        // sessionId=1, the first session's id.
        Assert.Contains("(AllActivityVideo)", Do("pick cvVidnyanganga 0"));
        Assert.Contains("[1] Title: Rocket two", Do("show"));
        Assert.Contains("(MyActivityVideo)", Do("tap btnMyVideos"));
        Assert.Contains("(SubmitActivityVideo)", Do("tap btnUploadVideos"));
        // A title alone fails: the link and the session are also required, so the first submit
        // raises the red-field alert.
        Assert.Contains("Please fill all red color information.", Do("type txtTitle Rocket", "tap btnSubmit"));
        // Index 1 in pickSessionName is the second of the two sessions from GetHCSession.
        Do("Ok", "type txtLink https://video.example/mine", "pick pickSessionName 1");
        Assert.Contains("Video link saved successfully.", Do("tap btnSubmit"));
        Assert.Contains("GET /api/VGHC/GetActivityVideoBySessionId?sessionId=1", Requests);
        // My videos are fetched by the profile's student id 501, not by session.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/VGHC/GetActivityVideoByStudentId?securityKey=112!") && r.EndsWith("&studentId=501"));
        Assert.Contains("POST /api/VGHC/SaveActivityVideoLink", Requests);
    }

    [Fact]
    public void Ask_an_expert_read_answers_and_an_expert_answers_students()
    {
        // These sessions fill pickSessionName on the new-question page.
        Reply("api/VGHC/GetHCSession.json", """[{"SessionId":1,"SessionName":"Paper Rockets"},{"SessionId":2,"SessionName":"Water Filters"}]""");
        // Question 71 has an answer and IsAnswerAvailable set, so opening index 0 shows its answer
        // text, while 72 has none.
        Reply("api/VGHC/GetAllStudentQue.json", """[{"QueId":71,"QueNo":1,"QueText":"Why is the sky blue?","Student":{"FirstName":"Asha"},"Session":{"SessionName":"Paper Rockets"},"AnswerText":"Scattering of light","AnsGivenByTeacher":{"FirstName":"Dr. Rao"},"AnswerImage":"","IsAnswerAvailable":true},{"QueId":72,"QueNo":2,"QueText":"How do rockets fly?","Student":{"FirstName":"Ravi"},"Session":{"SessionName":"Paper Rockets"}}]""");
        Reply("api/VGHC/GetQueByStudentId.json", """[{"QueId":71,"QueNo":1,"QueText":"Why is the sky blue?","Student":{"FirstName":"Asha"},"Session":{"SessionName":"Paper Rockets"},"IsAnswerAvailable":true}]""");
        Reply("api/VGHC/GetUnansweredStudentQue.json", """[{"QueId":72,"QueNo":2,"QueText":"How do rockets fly?","Student":{"FirstName":"Ravi"},"Session":{"SessionName":"Paper Rockets"}},{"QueId":73,"QueNo":3,"QueText":"What is a filter?","Student":{"FirstName":"Meera"},"Session":{"SessionName":"Water Filters"}}]""");
        Reply("api/VGHC/SaveStudentQue", "true");
        Reply("api/VGHC/UpdateExpertAns", "true");
        SignIn();

        Assert.Contains("(StudentAllQuestion)", Do("pick cvVidnyanganga 2"));
        Assert.Contains("(ViewStudentQueAns)", Do("pick cvStudentAllQuestion 0"));
        Assert.Contains("lblAnswer Label: Ans: Scattering of light", Do("show"));
        Do("back");
        Assert.Contains("(StudentMyQuestion)", Do("tap btnMyQuestions"));
        Assert.Contains("(StudentNewQuestion)", Do("tap btnNewQuestion"));
        // A question with no session chosen is refused.
        Assert.Contains("Please fill all red color information.", Do("type txtTypeYourQuestion Why do magnets attract?", "tap btnSubmit"));
        Do("Ok", "pick pickSessionName 1");
        Assert.Contains("Question saved successfully.", Do("tap btnSubmit"));
        // After the success alert, three backs leave the new-question, my-questions and
        // all-questions pages in turn and return to Home.
        Do("Ok", "back", "back", "back");
        Assert.Contains("(StudentUnAnsweredQuestions)", Do("pick cvVidnyanganga 5"));
        // Give Answer 1 targets the second unanswered item, question 73, so its text heads the
        // answer page.
        Assert.Contains("Que: What is a filter?", Do("tap Give Answer 1", "show"));
        Assert.Contains("Answer saved successfully.", Do("type txtYourAnswer Sand and charcoal trap dirt.", "tap btnSubmit"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/VGHC/GetQueByStudentId?securityKey=112!") && r.EndsWith("&studentId=501"));
        Assert.Contains("POST /api/VGHC/SaveStudentQue", Requests);
        // Expert answers are sent as PUT, while new student questions go out as POST.
        Assert.Contains("PUT /api/VGHC/UpdateExpertAns", Requests);
    }

    [Fact]
    public void Expert_questions_answer_one_browse_answers_and_my_answers()
    {
        Reply("api/VGHC/GetAllExpertQue.json", """[{"QueId":81,"QueText":"What makes a paper rocket go farther?","Session":{"SessionName":"Paper Rockets"},"TotalAnswer":2},{"QueId":82,"QueText":"Which layer of a filter stops mud?","Session":{"SessionName":"Water Filters"}}]""");
        Reply("api/VGHC/GetExpertQueAnsByQuestionId.json", """[{"AnswerId":91,"ExpertQue":{"QueText":"What makes a paper rocket go farther?"},"Student":{"FirstName":"Ravi"},"AnswerText":"More air pressure","AnswerImage":"http://media.example/vgmedia/"},{"AnswerId":92,"ExpertQue":{"QueText":"What makes a paper rocket go farther?"},"Student":{"FirstName":"Meera"},"AnswerText":"Lighter rocket","AnswerImage":"http://media.example/vgmedia/"}]""");
        Reply("api/VGHC/GetExpertQueAnsByStudentId.json", """[{"AnswerId":93,"ExpertQue":{"QueText":"Which layer of a filter stops mud?"},"AnswerText":"Sand","AnswerImage":"http://media.example/vgmedia/"}]""");
        Reply("api/VGHC/SaveStudentAnswer", "true");
        SignIn();

        Assert.Contains("(ExpertAllQuestions)", Do("pick cvVidnyanganga 3"));
        // View Answers 0 opens question 81's answers, matching the queId=81 request checked below.
        Assert.Contains("(ExpertQueAllAnswer)", Do("tap View Answers 0"));
        // View Answer 1 opens the second of the two answers.
        Assert.Contains("Ans Given By: Meera", Do("tap View Answer 1", "show"));
        // Two backs leave the answer page and the answer list and land on ExpertAllQuestions,
        // where btnMyAnswers is tapped.
        Do("back", "back");
        Assert.Contains("(ExpertMyAnswer)", Do("tap btnMyAnswers"));
        Assert.Contains("lblAnswer Label: Ans: Sand", Do("tap View Answer 0", "show"));
        Do("back", "back");
        // After two more backs the list is ExpertAllQuestions again, and Give Answer 1 opens
        // question 82.
        Assert.Contains("Que: Which layer of a filter stops mud?", Do("tap Give Answer 1", "show"));
        // Submitting with no answer text raises the red-field alert.
        Assert.Contains("Please fill all red color information.", Do("tap btnSubmit"));
        Do("Ok", "type txtYourAnswer Sand");
        Assert.Contains("Answer saved successfully.", Do("tap btnSubmit"));
        // Dismissing the success alert returns to the expert question list.
        Assert.Contains("(ExpertAllQuestions)", Do("Ok"));
        Assert.Contains("GET /api/VGHC/GetExpertQueAnsByQuestionId?queId=81", Requests);
        Assert.Contains(Requests, r => r.StartsWith("GET /api/VGHC/GetExpertQueAnsByStudentId?securityKey=112!") && r.EndsWith("&studentId=501"));
        Assert.Contains("POST /api/VGHC/SaveStudentAnswer", Requests);
    }

    [Fact]
    public void Talk_with_scientist_ask_a_question_and_watch_episodes()
    {
        // Competition 5 is the first item, and picking cvTws 0 or 1 both use its id, as the
        // programId=5 and competitionId=5 requests show.
        Reply("api/Competition/GetCompetitionActivity.json", """[{"CompetitionId":5,"CompetitionName":"Talk with Scientist","BannerFile":"tws5.jpg"},{"CompetitionId":6,"CompetitionName":"Science Quiz"}]""");
        Reply("api/Competition/GetTWSQuestions.json", """[{"QuestionText":"How big is a radio dish?","Student":{"FirstName":"Asha","LastName":"Patil","School":{"SchoolName":"Model School"}}},{"QuestionText":"Can it see black holes?","Student":{"FirstName":"Ravi","LastName":"K","School":{"SchoolName":"City School"}}}]""");
        Reply("api/Competition/GetCompetitionLink.json", """[{"LinkId":1,"Link":"https://www.youtube.example/embed/ep1"},{"LinkId":2,"Link":"https://www.youtube.example/embed/ep2"}]""");
        Reply("api/Competition/SaveTWSQuestion", "true");
        SignIn();

        Assert.Contains("(TWSQuestions)", Do("pick cvTws 0"));
        Assert.Contains("[1] Que: Can it see black holes? | By: Ravi K | From: City School", Do("show"));
        // An empty question is refused with the required-values alert.
        Assert.Contains("Please fill all required values.", Do("tap btnSaveQuestion"));
        Do("Ok", "type txtQuestion What does a radio telescope hear?");
        Assert.Contains("Your question sumitted successfully.", Do("tap btnSaveQuestion"));
        Do("Ok", "back");
        Assert.Contains("(Episodes)", Do("pick cvTws 1"));
        // The episode list holds one item per link in GetCompetitionLink's reply.
        Assert.Contains("cvEpisodes CollectionView: 2 items", Do("show"));
        Assert.Contains("GET /api/Competition/GetTWSQuestions?programId=5", Requests);
        Assert.Contains("POST /api/Competition/SaveTWSQuestion", Requests);
        Assert.Contains("GET /api/Competition/GetCompetitionLink?competitionId=5", Requests);
    }

    [Fact]
    public void ALVANEX_and_other_resource_categories_and_their_contents()
    {
        // The ALVANEX endpoints are queried by categoryId alone, while the other resource
        // endpoints also carry the security key.
        Reply("api/Resourse/GetALVANEXResourseCategory.json", """[{"CategoryId":1,"CategoryName":"Physics"},{"CategoryId":2,"CategoryName":"Biology"}]""");
        Reply("api/Resourse/GetALVANEXResourseByCategoryId.json", """[{"ContentName":"Newton laws","FileName":"newton.pdf"},{"ContentName":"Optics","FileName":"optics.pdf"}]""");
        Reply("api/Resourse/GetResourseCategory.json", """[{"CategoryId":11,"CategoryName":"Mathematics"},{"CategoryId":12,"CategoryName":"History"}]""");
        Reply("api/Resourse/GetResourseByCategoryId.json", """[{"ContentName":"Fractions worksheet","FileName":"fractions.pdf"},{"ContentName":"Algebra notes","FileName":"algebra.pdf"}]""");
        SignIn();

        Assert.Contains("(ALVANEXResourseCategory)", Do("pick cvLearnAcademics 1"));
        // Searching "bio" narrows the category list to Biology, so index 0 then opens category 2,
        // as the categoryId=2 request shows.
        Assert.Contains("cvCategory CollectionView: 1 item\n  [0] Biology", Do("type sbSearch bio", "enter sbSearch", "show"));
        Assert.Contains("(ALVANEXResourseContent)", Do("pick cvCategory 0"));
        // Picking content index 1 opens its FileName under /resourse/.
        Assert.Contains("/resourse/optics.pdf", Do("pick cvContent 1"));
        Do("back", "back");
        Assert.Contains("(ResourseCategory)", Do("pick cvLearnAcademics 2"));
        Assert.Contains("(ResourseContent)", Do("pick cvCategory 0"));
        // A search with no match shows the empty-list text.
        Assert.Contains("No items to display", Do("type sbSearch geometry", "enter sbSearch", "show"));
        // The next search, "alg", narrows the list to the algebra notes, so index 0 now opens that
        // file.
        Assert.Contains("/resourse/algebra.pdf", Do("type sbSearch alg", "enter sbSearch", "pick cvContent 0"));
        Assert.Contains("GET /api/Resourse/GetALVANEXResourseByCategoryId?categoryId=2", Requests);
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Resourse/GetResourseByCategoryId?securityKey=112!") && r.EndsWith("&categoryId=11"));
        // Category 11 comes from the non-ALVANEX list, so it must never reach the ALVANEX content
        // endpoint.
        Assert.DoesNotContain("GET /api/Resourse/GetALVANEXResourseByCategoryId?categoryId=11", Requests);
    }

    [Fact]
    public void Knowledge_bank_categories_breadcrumb_and_an_article()
    {
        // Item 301 is a category, so picking it lists children, while 302 is not, so picking it
        // loads the article requested as DnyContent/302.htm.
        Reply("api/content/GetChildTitles.json", """[{"ContentTitleId":301,"TitleName":"Rivers","IsCategory":true,"CoverImage":""},{"ContentTitleId":302,"TitleName":"Forts of the State","IsCategory":false,"CoverImage":"forts.jpg"}]""");
        Reply("DnyContent/302.htm", "<p>Stone forts on hills.</p>");
        SignIn();

        Assert.Contains("Know Our State (KBCategories)", Do("pick cvKB 1"));
        string rivers = Do("pick cvSubCategory 0", "show");
        // Opening a category puts its name in the page title and in a breadcrumb button.
        Assert.Contains("[page] Rivers (KBCategories)", rivers);
        Assert.Contains("- Button: [Rivers]", rivers);
        // Tapping the root breadcrumb returns to the top level, drops the Rivers button and
        // fetches parentId=0 again.
        Assert.DoesNotContain("[Rivers]", Do("tap Know Our State", "show"));
        // At the top level, index 1 is item 302, the article.
        Assert.Contains("<p>Stone forts on hills.</p>", Do("pick cvSubCategory 1", "show"));
        // The exact order shows that each level is fetched again when it is shown, with no cached
        // copy reused.
        Assert.Equal(new[] { "GET /api/content/GetChildTitles?parentId=0", "GET /api/content/GetChildTitles?parentId=301", "GET /api/content/GetChildTitles?parentId=0", "GET /DnyContent/302.htm" },
            Requests.Where(r => r.Contains("/content/") || r.Contains("/DnyContent/")));
    }

    [Fact]
    public void Day_in_history_shows_todays_article_and_keeps_it_for_the_day()
    {
        Reply("api/content/GetDBT.json", """[{"DayInHistory":{"ContentTitle":"13 December","HTMLContent":"<p>A famous bridge opened.</p>"}}]""");
        SignIn();

        // The page title begins "Today in History: ".
        Assert.Contains("Today in History: ", Do("pick cvKB 0"));
        Assert.Contains("wvContent WebView: html: <p>A famous bridge opened.</p>", Do("show"));
        Do("back");
        Assert.Contains("(DayInHistory)", Do("pick cvKB 0"));
        // Assert.Single proves the second visit sends no new GetDBT request. The one request
        // carries today's date as yyyy-MM-dd and the profile's language 2.
        Assert.Single(Requests, r => r.StartsWith("GET /api/content/GetDBT?securityKey=112!") && r.Contains("&dtdate=" + DateTime.Now.ToString("yyyy-MM-dd") + "&languageId=2"));
    }

    [Fact]
    public void Syllabus_content_from_board_to_chapter_and_its_links()
    {
        // Board, class and medium lists arrive in a single reply.
        Reply("api/Galravo/GetStandardMediumBoard.json", """[{"lstBoard":[{"BoardId":1,"BoardName":"State Board"},{"BoardId":2,"BoardName":"CBSE"}],"lstClass":[{"ClassId":7,"ClassName":"7th"},{"ClassId":8,"ClassName":"8th"}],"lstLearningMedium":[{"LearningMediumId":1,"LearningMediumName":"English"},{"LearningMediumId":2,"LearningMediumName":"Marathi"}]}]""");
        Reply("api/Galravo/GetSubject.json", """[{"SubjectId":41,"SubjectName":"Science"},{"SubjectId":42,"SubjectName":"Geography"}]""");
        Reply("api/galravo/GetSubjectwiseChapter.json", """[{"ChapterId":501,"ChapterName":"Light"},{"ChapterId":502,"ChapterName":"Sound"}]""");
        // The video link is no valid video id, so the player stops before calling any host.
        Reply("api/SyllabusChapter/GetContentByChaptorId.json", """[{"ContentLink":"https://youtu.be/abc"},{"ContentLink":"https://diksha.example/play/xyz"}]""");
        SignIn();

        Assert.Contains("(SyllabusContentPage)", Do("pick cvLearnAcademics 0"));
        // Picking a standard before any board raises the board alert.
        Assert.Contains("Please select board.", Do("pick pickStandard 1"));
        // These picks select board 0 (id 1), medium 1 (id 2), standard 0 (id 7), subject 0 (id 41)
        // and chapter 1 (id 502), the ids checked in the requests at the end.
        Do("OK", "pick pickBoard 0", "pick pickMedium 1", "pick pickStandard 0", "pick pickSubject 0", "pick pickChapter 1");
        string contents = Do("show");
        Assert.Contains("[0] Click here for view video", contents);
        Assert.Contains("[1] Click here for view Diksha video", contents);
        // The second link opens in the browser, while the first opens the in-app YoutubePlayer
        // page.
        Assert.Contains("[browser] https://diksha.example/play/xyz", Do("pick cvContentList 1"));
        Assert.Contains("(YoutubePlayer)", Do("pick cvContentList 0"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Galravo/GetSubject?securityKey=112!") && r.EndsWith("&standardId=7&boardId=1&mediumId=2"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetSubjectwiseChapter?") && r.EndsWith("&subjectId=41"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/SyllabusChapter/GetContentByChaptorId?") && r.EndsWith("&chaptorId=502"));
    }
}
