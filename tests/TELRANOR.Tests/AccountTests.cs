/*
 * Runs the app's account and task pages end to end on top of PhoneTest. Each test pairs request
 * paths with reply bodies through Reply, starts the app with Start or signs in with SignIn and a
 * member's JSON, then drives the pages through Do commands and searches the text Do returns. It
 * also checks the method-and-path strings collected in Requests. A refused step is expected to
 * raise an alert, which the next Do dismisses with "Ok" (or "OK") before going on. Most task tests
 * go through OpenTask, and which page opens depends on the TaskType string given.
 */
namespace TELRANOR.Tests;

/// <summary>The account, the task list and the flyout's own pages, each run from the start.</summary>
public class AccountTests : PhoneTest
{
    [Fact]
    public void Register_by_OTP_checks_the_pincode_and_the_OTP_and_opens_the_app()
    {
        // The MiddleName text of this reply is the same text lblMsg is expected to show at 233,
        // and MemberId 113 is what the GetMemberById request at 240 must begin its securityKey
        // with.
        Reply("api/user/ValidateUser.json", """[{"MemberId":113,"FirstName":"Ravi","LastName":"Rao","MiddleName":"OTP sent to 5550100002","PrimaryMobileNo":"5550100002","lstStudent":[{"StudentId":502,"FirstName":"Ravi","LastName":"Rao","Role":{"RoleId":21}}]}]""");
        // The OTP in this reply is the value typed at 236 to pass; 999999, typed at 234, differs
        // from it and must be refused.
        Reply("api/user/GetOTP.json", """{"OTP":"123456"}""");
        Reply("api/user/SaveSecurityKey", "true");
        Reply("api/user/GetMemberById.json", """[{"MemberId":113,"FirstName":"Ravi","LastName":"Rao","lstStudent":[{"StudentId":502,"FirstName":"Ravi","LastName":"Rao","PhotoFileName":"","Role":{"RoleId":21}}]}]""");
        Start();
        // PincodeEntry gets five digits, 41100, so the first GetOtpButton tap must stop at the
        // six-digit alert; 232 dismisses it and types 411001 before tapping again.
        Do("tap Login OR Register", "tap rbOption2", "type FirstNameEntry Ravi", "type LastNameEntry Rao",
           "type MobileEntry 5550100002", "type PincodeEntry 41100", "pick RolePicker 2");
        Assert.Contains("[alert] Growing Dots | Please enter 6 digits pincode", Do("tap GetOtpButton"));
        Do("Ok", "type PincodeEntry 411001", "tap GetOtpButton");
        Assert.Contains("lblMsg Label: OTP sent to 5550100002", Do("show"));
        Do("type OtpEntry 999999");
        Assert.Contains("Please enter correct OTP.", Do("tap SubmitButton"));
        Do("Ok", "type OtpEntry 123456");
        Assert.Contains("(TaskPage)", Do("tap SubmitButton"));
        Assert.Contains(Requests, r => r == "POST /api/user/ValidateUser");
        // Assert.Contains with a string item needs an exactly equal entry, so this PUT must carry
        // no query string; GetMemberById carries one and is matched by prefix instead.
        Assert.Contains("PUT /api/user/SaveSecurityKey", Requests);
        Assert.Contains(Requests, r => r.StartsWith("GET /api/user/GetMemberById?securityKey=113"));
    }

    [Fact]
    public void Add_a_profile_pick_one_and_switch_profile_from_the_flyout()
    {
        Reply("api/Candidate/SaveStudent", "true");
        SignIn("""{"MemberId":112,"FirstName":"Asha","LastName":"Patil","lstStudent":[{"StudentId":501,"FirstName":"Asha","LastName":"Patil","PhotoFileName":"","Role":{"RoleId":23}},{"StudentId":503,"FirstName":"Mira","LastName":"Patil","PhotoFileName":"","Role":{"RoleId":23}}]}""");
        // The two lstStudent entries take items 0 and 1. The assert pins the Add Parent entry at
        // 3, and picking item 2 is expected to open the registration page.
        Assert.Contains("[3] Add Parent profile", Do("show"));
        Assert.Contains("(NewUserReg)", Do("pick cvUserList 2"));
        Do("type FirstNameEntry Nina", "type LastNameEntry Patil");
        // No RolePicker choice has been made yet, so this submit must raise the who-are-you alert;
        // after Ok, picking index 0 lets the next submit return to the profile list.
        Assert.Contains("Please select any option from who are you list", Do("tap SubmitButton"));
        Do("Ok", "pick RolePicker 0");
        Assert.Contains("(UserList)", Do("tap SubmitButton"));
        Assert.Contains("POST /api/Candidate/SaveStudent", Requests);
        // Item 1 is Mira, StudentId 503, so the task request must end with !503&studentId=503; 258
        // picks item 0 from the flyout's Switch Profile and expects 501 the same way.
        Assert.Contains("(TaskPage)", Do("pick cvUserList 1"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/user/GetStudentTask") && r.EndsWith("!503&studentId=503"));
        Assert.Contains("(UserList)", Do("menu Switch Profile"));
        Assert.Contains("(TaskPage)", Do("pick cvUserList 0"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/user/GetStudentTask") && r.EndsWith("!501&studentId=501"));
    }

    [Fact]
    public void Update_Profile_checks_the_pincode_and_saves_the_student()
    {
        Reply("api/Institute/GetLearningMedium.json", """[{"LearningMediumId":1,"LearningMediumName":"Marathi"},{"LearningMediumId":2,"LearningMediumName":"English"}]""");
        Reply("api/Institute/GetBoard.json", """[{"BoardId":1,"BoardName":"State Board"},{"BoardId":2,"BoardName":"CBSE"}]""");
        Reply("api/Institute/GetAllStandard.json", """[{"ClassId":5,"ClassName":"5th"},{"ClassId":6,"ClassName":"6th"}]""");
        Reply("api/Client/GetDivisionByStandardId.json", """[{"DivisionId":1,"DivisionName":"A"},{"DivisionId":2,"DivisionName":"B"}]""");
        Reply("api/Candidate/UpdateStudentMaster", "true");
        // This profile's Pincode is five digits, 41100, which makes the first btnSubmit at 276
        // fail. DivisionId 2 maps to B in the division reply, and ClassId 6 and SchoolId 7 are the
        // values the division request at 283 must end with.
        SignIn("""{"MemberId":112,"FirstName":"Asha","LastName":"Patil","lstStudent":[{"StudentId":501,"FirstName":"Asha","LastName":"Patil","PhotoFileName":"","BirthDate":"2012-05-04","Pincode":"41100","Role":{"RoleId":23},"School":{"SchoolId":7,"SchoolName":"Green Valley School"},"SchoolBoard":{"BoardId":1},"SchoolClass":{"ClassId":6},"SchoolDivision":{"DivisionId":2},"LearningMedium":{"LearningMediumId":2},"Gender":{"GenderId":2},"Language":{"LanguageId":2}}]}""");
        Do("pick cvUserList 0");
        Assert.Contains("(EditProfile)", Do("menu Update Profile"));
        string page = Do("show");
        Assert.Contains("lblSchoolName Label: Green Valley School", page);
        Assert.Contains("pickDivision Picker: (Select Division) B", page);
        Assert.Contains("Please enter pincode in 6 digit only.", Do("tap btnSubmit"));
        Do("Ok", "type txtPincode 411001");
        // The test expects this later Reply for the same path to take over from the one at 269, so
        // this submit meets Server error and the not-updated alert; 280 sets true again so the
        // repeated submit succeeds.
        Reply("api/Candidate/UpdateStudentMaster", "Server error");
        Assert.Contains("Profile information not updated.", Do("tap btnSubmit"));
        Reply("api/Candidate/UpdateStudentMaster", "true");
        Assert.Contains("Profile information updated successfully.", Do("Ok", "tap btnSubmit"));
        Assert.Contains("PUT /api/Candidate/UpdateStudentMaster", Requests);
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Client/GetDivisionByStandardId") && r.EndsWith("&standardId=6&schoolId=7"));
    }

    /// <summary>
    /// Base profile of the task tests: student 501 with MembershipType 1, BoardId 1, ClassId 6 and
    /// LanguageId 2. The membership test at 445 edits this exact text, so its MembershipType part
    /// must stay as written there.
    /// </summary>
    const string Student = """{"MemberId":112,"FirstName":"Asha","LastName":"Patil","lstStudent":[{"StudentId":501,"FirstName":"Asha","LastName":"Patil","PhotoFileName":"","Role":{"RoleId":23},"School":{"SchoolId":7,"MembershipType":1},"SchoolBoard":{"BoardId":1},"SchoolClass":{"ClassId":6},"Language":{"LanguageId":2}}]}""";

    /// <summary>Signs in, picks the profile and opens the task list's item 0 of the one task given (type, parameter).</summary>
    string OpenTask(string type, string parameter = "", string member = Student)
    {
        // The $$$ raw string reads only triple braces as interpolation, so single and double
        // braces stay literal JSON. Every task built here has StudentTaskId 9001, TaskTypeId 3 and
        // GDPoint 5; only TaskType and Parameter vary. For example, OpenTask("share", "21") gives
        // TaskType share with Parameter 21, which the share test then expects back as
        // contentId=21.
        Reply("api/user/GetStudentTask.json", $$$"""[{"StudentTaskId":9001,"TaskTitle":"Task {{{type}}}","TaskDescription":"To do","GDPoint":5,"Parameter":"{{{parameter}}}","TaskMaster":{"TaskTypeId":3,"TaskType":"{{{type}}}"}}]""");
        // UpdateTaskStatus replies true for every task test, whether or not that test checks the
        // PUT.
        Reply("api/user/UpdateTaskStatus", "true");
        SignIn(member);
        Do("pick cvUserList 0");
        // The text of this last pick is returned so each caller can check which page the task
        // opened.
        return Do("pick cvTask 0");
    }

    [Fact]
    public void The_task_list_shows_each_task_and_an_info_task_is_read_and_completed()
    {
        // Two info entries: the page is expected to title the first Galravo (1/2), turn its button
        // into [Complete] after one submit, and go back to the task list on the second submit.
        Reply("api/user/GetTaskInfoByTaskTypeId.json", """[{"Title":"Galravo","Description":"<p>Short tests</p>"},{"Title":"Levels","Description":"<p>Ten questions</p>"}]""");
        // The two tasks are expected in reply order as items [0] and [1], each showing title and
        // description joined by |.
        Reply("api/user/GetStudentTask.json", """[{"StudentTaskId":9001,"TaskTitle":"Welcome","TaskDescription":"Read how it works","Parameter":"","TaskMaster":{"TaskTypeId":3,"TaskType":"todo_info_student"}},{"StudentTaskId":9002,"TaskTitle":"Your gender","TaskDescription":"Tell us","Parameter":"","TaskMaster":{"TaskTypeId":10,"TaskType":"defineGender"}}]""");
        Reply("api/user/UpdateTaskStatus", "true");
        SignIn(Student);
        Assert.Contains("(TaskPage)", Do("pick cvUserList 0"));
        string list = Do("show");
        Assert.Contains("[0] Welcome | Read how it works", list);
        Assert.Contains("[1] Your gender | Tell us", list);
        Assert.Contains("(DisplayTaskInfo)", Do("pick cvTask 0"));
        Assert.Contains("lblTitle Label: Galravo (1/2)", Do("show"));
        Do("tap btnSubmit");
        Assert.Contains("btnSubmit Button: [Complete]", Do("show"));
        Assert.Contains("(TaskPage)", Do("tap btnSubmit"));
        // taskTypeId=3 is the task's TaskMaster id and languageId=2 the Student profile's
        // Language.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/user/GetTaskInfoByTaskTypeId") && r.EndsWith("&taskTypeId=3&languageId=2"));
        Assert.Contains("PUT /api/user/UpdateTaskStatus", Requests);
    }

    [Fact]
    public void Task_defineGender_asks_for_a_gender_and_saves_it()
    {
        Reply("api/Candidate/UpdateGender", "true");
        Assert.Contains("(DefineGender)", OpenTask("defineGender"));
        // Submitting with no gender picked must be refused; after pickerGender 1 the submit
        // returns to the task list, and only the saving PUT's path is checked.
        Assert.Contains("Please select gender.", Do("tap btnSubmit"));
        Do("Ok", "pick pickerGender 1");
        Assert.Contains("(TaskPage)", Do("tap btnSubmit"));
        Assert.Contains("PUT /api/Candidate/UpdateGender", Requests);
    }

    [Fact]
    public void Task_defineLanguage_asks_for_a_language_and_saves_it()
    {
        Reply("api/Candidate/UpdateAppLanguage", "true");
        Assert.Contains("(DefineCommunicationLanguage)", OpenTask("defineLanguage"));
        Assert.Contains("Please select your app language", Do("tap btnSubmit"));
        Do("Ok", "pick LanguagePicker 1");
        // This page confirms the save with an alert, so an extra Ok is needed before the task list
        // shows, unlike the gender page.
        Assert.Contains("App language updated successfully.", Do("tap btnSubmit"));
        Assert.Contains("(TaskPage)", Do("Ok"));
        Assert.Contains("PUT /api/Candidate/UpdateAppLanguage", Requests);
    }

    [Fact]
    public void Task_defineLearningMedium_lists_the_boards_mediums_and_saves_one()
    {
        Reply("api/Institute/GetLearningMedium.json", """[{"LearningMediumId":1,"LearningMediumName":"Marathi"},{"LearningMediumId":2,"LearningMediumName":"English"}]""");
        Reply("api/Candidate/UpdateLearningMedium", "true");
        Assert.Contains("(DefineLearningMedium)", OpenTask("defineLearningMedium"));
        // The medium list shows English at index 1, though the test then picks index 0; boardId=1
        // in the medium request is the Student profile's SchoolBoard, since no board is picked on
        // this page.
        Assert.Contains("[1] English", Do("show"));
        Assert.Contains("Please select learning medium.", Do("tap btnSubmit"));
        Do("Ok", "pick pickerLearningMedium 0");
        Assert.Contains("(TaskPage)", Do("tap btnSubmit"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Institute/GetLearningMedium") && r.EndsWith("&boardId=1"));
        Assert.Contains("PUT /api/Candidate/UpdateLearningMedium", Requests);
    }

    [Fact]
    public void Task_defineStandand_asks_for_board_and_standard_and_saves_them()
    {
        Reply("api/Institute/GetBoard.json", """[{"BoardId":1,"BoardName":"State Board"},{"BoardId":2,"BoardName":"CBSE"}]""");
        Reply("api/Institute/GetAllStandard.json", """[{"ClassId":5,"ClassName":"5th"},{"ClassId":6,"ClassName":"6th"}]""");
        Reply("api/Candidate/UpdateBoardStandard", "true");
        Assert.Contains("(DefineStandard)", OpenTask("defineStandand"));
        // The checks run standard first, then board: with neither picked the standard alert comes
        // first, and the board alert shows only after pickerStandard 1.
        Assert.Contains("Please select standard.", Do("tap btnSubmit"));
        Do("Ok", "pick pickerStandard 1");
        Assert.Contains("Please select board.", Do("tap btnSubmit"));
        Do("Ok", "pick pickerBoard 1");
        Assert.Contains("(TaskPage)", Do("tap btnSubmit"));
        Assert.Contains("PUT /api/Candidate/UpdateBoardStandard", Requests);
    }

    [Fact]
    public void Task_defineDOB_saves_the_birth_date()
    {
        Reply("api/Candidate/UpdateDateofBirth", "true");
        Assert.Contains("(DefineDateOfBirth)", OpenTask("defineDOB"));
        // No date is picked; the page must show a pickDob date and accept a submit as it stands.
        Assert.Contains("pickDob DatePicker:", Do("show"));
        Assert.Contains("(TaskPage)", Do("tap btnSubmit"));
        Assert.Contains("PUT /api/Candidate/UpdateDateofBirth", Requests);
    }

    [Fact]
    public void Task_share_shares_the_text_and_completes()
    {
        Reply("api/user/GetShareContent.json", """[{"ContentId":21,"Content":"Join Galravo today","ImagePath":""}]""");
        Assert.Contains("(ShareContentPage)", OpenTask("share", "21"));
        Assert.Contains("lblMessage Label: Join Galravo today", Do("show"));
        // Tapping btnShareText is expected to report a share with the RalneBex title and the
        // reply's Content; the task completes only on btnComplete.
        Assert.Contains("[share] RalneBex | Join Galravo today", Do("tap btnShareText"));
        Assert.Contains("(TaskPage)", Do("tap btnComplete"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/user/GetShareContent") && r.EndsWith("&contentId=21"));
        Assert.Contains("PUT /api/user/UpdateTaskStatus", Requests);
    }

    [Fact]
    public void Task_dbt_question_wants_an_option_and_tells_the_right_answer()
    {
        Reply("api/Content/GetQuestionById.json", """[{"QuestionText":"Capital of Maharashtra?","Options":[{"OptionText":"Nagpur"},{"OptionText":"Mumbai","isAnswer":true},{"OptionText":"Pune"},{"OptionText":"Nashik"}]}]""");
        Assert.Contains("(DBTQuestion)", OpenTask("dbt_state", "31"));
        Assert.Contains("lblQuestion Label: Capital of Maharashtra?", Do("show"));
        Assert.Contains("Please select an option.", Do("tap btnSubmit"));
        // Alerts here are dismissed with OK rather than Ok. Mumbai, second in Options, is the one
        // marked isAnswer, and checking option1 must give the wrong-answer alert naming Mumbai, so
        // option1 is not the Mumbai entry.
        Do("OK", "check option1");
        Assert.Contains("Your answer is wrong. Correct answer is Mumbai", Do("tap btnSubmit"));
        Assert.Contains("(TaskPage)", Do("OK"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Content/GetQuestionById") && r.EndsWith("&questionId=31"));
        Assert.Contains("PUT /api/user/UpdateTaskStatus", Requests);
    }

    [Fact]
    public void Task_curiosity_question_is_shown_and_completed()
    {
        // This reply is bare HTML, not JSON, and its path has no .json ending.
        Reply("api/Content/GetCuriosityQuestionById", "<p>Why is the sky blue?</p>");
        Assert.Contains("(DisplayReportTask)", OpenTask("dbt_curiosity_que", "41"));
        // Appending a newline to both sides makes the check pass only if the show text ends with
        // the reply's body followed by the closing html tag.
        Assert.Contains("<body><p>Why is the sky blue?</p></body></html>\n", Do("show") + "\n");
        Assert.Contains("(TaskPage)", Do("tap btnSubmit"));
        Assert.Contains("PUT /api/user/UpdateTaskStatus", Requests);
    }

    [Fact]
    public void Task_defineSchool_searches_the_tehsils_schools_and_saves_the_one_confirmed()
    {
        Reply("api/Common/GetState.json", """[{"StateId":1,"StateName":"Maharashtra"},{"StateId":2,"StateName":"Goa"}]""");
        Reply("api/Common/GetDistrict.json", """[{"DistrictId":3,"DistrictName":"Pune"},{"DistrictId":4,"DistrictName":"Satara"}]""");
        Reply("api/Common/GetSubDistrict.json", """[{"SubDistrictId":5,"SubDistrictName":"Haveli"},{"SubDistrictId":6,"SubDistrictName":"Mulshi"}]""");
        Reply("api/Institute/SearchSchool.json", """[{"SchoolId":7,"SchoolName":"Green Valley School"},{"SchoolId":8,"SchoolName":"Green Hill School"}]""");
        Reply("api/Candidate/UpdateSchool", "true");
        Assert.Contains("(DefineSchools)", OpenTask("defineSchool"));
        // Searching with no tehsil picked must be refused. The picks then choose Maharashtra, Pune
        // and Mulshi (SubDistrictId 6), so the search request must end with
        // subDistrictId=6&keyword=green.
        Assert.Contains("Please select Tahsil.", Do("tap btnSearch"));
        Do("Ok", "pick pickerState 0", "pick pickerDistrict 0", "pick pickerSubDistrict 1", "type txtSchoolNameKeyword green", "tap btnSearch");
        Assert.Contains("[1] Green Hill School", Do("show"));
        // Picking item 1, Green Hill School, asks for a confirmation, and Yes is expected to save
        // it and return to the task list.
        Assert.Contains("You select Green Hill School. Is this your school?", Do("pick cvSchool 1"));
        Assert.Contains("(TaskPage)", Do("Yes"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Institute/SearchSchool") && r.EndsWith("&subDistrictId=6&keyword=green"));
        Assert.Contains("PUT /api/Candidate/UpdateSchool", Requests);
    }

    /// <summary>
    /// Teacher profile: role 21, StudentId 601, SchoolId 7, BoardId 1 and LearningMediumId 2, the
    /// values the teacher task requests below are checked against.
    /// </summary>
    const string Teacher = """{"MemberId":114,"FirstName":"Sunil","LastName":"Joshi","lstStudent":[{"StudentId":601,"FirstName":"Sunil","LastName":"Joshi","PhotoFileName":"","Role":{"RoleId":21},"School":{"SchoolId":7},"SchoolBoard":{"BoardId":1},"LearningMedium":{"LearningMediumId":2},"Language":{"LanguageId":2}}]}""";
    /// <summary>
    /// Two standard mappings for this teacher, spelled with the key Stanadard: index 0 is ClassId 5
    /// (5th) and index 1 is ClassId 6 (6th), both at SchoolId 7 with board 1 and medium 2.
    /// </summary>
    const string TeacherStandards = """[{"TeacherStandardMappingId":71,"Stanadard":{"ClassId":5,"ClassName":"5th"},"School":{"SchoolId":7},"Board":{"BoardId":1},"LearningMedium":{"LearningMediumId":2},"Teacher":{"StudentId":601,"SchoolBoard":{"BoardId":1},"LearningMedium":{"LearningMediumId":2}}},{"TeacherStandardMappingId":72,"Stanadard":{"ClassId":6,"ClassName":"6th"},"School":{"SchoolId":7},"Board":{"BoardId":1},"LearningMedium":{"LearningMediumId":2}}]""";
    const string Divisions = """[{"DivisionId":1,"DivisionName":"A"},{"DivisionId":2,"DivisionName":"B"}]""";

    [Fact]
    public void Task_defineStandand_of_a_membership_5_school_saves_board_standard_and_division()
    {
        Reply("api/Institute/GetBoard.json", """[{"BoardId":1,"BoardName":"State Board"},{"BoardId":2,"BoardName":"CBSE"}]""");
        Reply("api/Institute/GetAllStandard.json", """[{"ClassId":5,"ClassName":"5th"},{"ClassId":6,"ClassName":"6th"}]""");
        Reply("api/Client/GetDivisionByStandardId.json", Divisions);
        Reply("api/Candidate/UpdateBoardStandardDivision", "true");
        // Replace turns MembershipType 1 into 5 in the Student text, and with it the
        // defineStandand task is expected to open DefineStandardAndDivision instead of
        // DefineStandard as at 361.
        Assert.Contains("(DefineStandardAndDivision)", OpenTask("defineStandand", "", Student.Replace("\"MembershipType\":1", "\"MembershipType\":5")));
        // Board and standard are picked first, so the submit stops at the division check.
        // pickerStandard 1 is ClassId 6, hence standardId=6 in the division request.
        Do("pick pickerBoard 0", "pick pickerStandard 1");
        Assert.Contains("Please select division.", Do("tap btnSubmit"));
        Do("Ok", "pick pickerDivision 1");
        Assert.Contains("(TaskPage)", Do("tap btnSubmit"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Client/GetDivisionByStandardId") && r.EndsWith("&standardId=6&schoolId=7"));
        Assert.Contains("PUT /api/Candidate/UpdateBoardStandardDivision", Requests);
    }

    [Fact]
    public void Task_define_teaching_standard_ticks_the_saved_standards_and_saves_the_change()
    {
        Reply("api/Institute/GetBoard.json", """[{"BoardId":1,"BoardName":"State Board"},{"BoardId":2,"BoardName":"CBSE"}]""");
        Reply("api/Institute/GetAllStandard.json", """[{"ClassId":5,"ClassName":"5th"},{"ClassId":6,"ClassName":"6th"}]""");
        Reply("api/Institute/GetLearningMedium.json", """[{"LearningMediumId":1,"LearningMediumName":"Marathi"},{"LearningMediumId":2,"LearningMediumName":"English"}]""");
        // The saved mapping has ClassId 5 with board 1 and medium 2, so 5th must show ticked as
        // item 0 and the medium picker must preselect English; check 6th then adds the second
        // standard before saving.
        Reply("api/user/GetTeacherStandard.json", """[{"TeacherStandardMappingId":71,"Stanadard":{"ClassId":5},"Teacher":{"SchoolBoard":{"BoardId":1},"LearningMedium":{"LearningMediumId":2}}}]""");
        Reply("api/user/SaveTeacherStandard", "true");
        Assert.Contains("(DefineTeacherStandard)", OpenTask("define_teaching_standard", "", Teacher));
        string page = Do("show");
        Assert.Contains("[0] [x] 5th", page);
        Assert.Contains("pickerLearningMedium Picker: (Select Learning Medium) English", page);
        Do("check 6th");
        Assert.Contains("Saved Successfully.", Do("tap btnSubmit"));
        Assert.Contains("(TaskPage)", Do("Ok"));
        // These paths are asserted with User capitalised while the replies are set under api/user.
        // StartsWith and string equality are case-sensitive, so the asserted casing must match the
        // request exactly.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/User/GetTeacherStandard") && r.EndsWith("&teacherId=601"));
        Assert.Contains("POST /api/User/SaveTeacherStandard", Requests);
    }

    [Fact]
    public void Task_define_teaching_subject_saves_the_divisions_subjects_and_completes()
    {
        Reply("api/user/GetStandardByTeacherId.json", TeacherStandards);
        Reply("api/Client/GetDivisionByStandardId.json", Divisions);
        Reply("api/galravo/GetSubject.json", """[{"SubjectId":81,"SubjectName":"Maths"},{"SubjectId":82,"SubjectName":"Science"}]""");
        Reply("api/user/GetTeacherSubject.json", """[{"TeacherSubjectSectionId":91,"Subject":{"SubjectId":81}}]""");
        Reply("api/user/SaveTeacherSubject", "true");
        Assert.Contains("(DefineTeachingSubject)", OpenTask("define_teaching_subject", "", Teacher));
        // With no standard picked the submit must be refused; pickerStandard 1 is the 6th mapping
        // and pickerDivision 0 is division A.
        Assert.Contains("Please select teaching standard.", Do("tap btnSubmit"));
        Do("Ok", "pick pickerStandard 1", "pick pickerDivision 0");
        string page = Do("show");
        // The division list must hold the two replied divisions at 0 and 1 with a create-division
        // entry after them at 2. Maths, SubjectId 81, must be ticked from the saved
        // GetTeacherSubject entry.
        Assert.Contains("[2] Create new division (Click here)", page);
        Assert.Contains("[0] [x] Maths", page);
        Do("check Science");
        Assert.Contains("Saved successfully.", Do("tap btnSubmit"));
        // Saving raises an alert; after Ok, btnComplete closes the task, which is checked through
        // the UpdateTaskStatus PUT.
        Assert.Contains("(TaskPage)", Do("Ok", "tap btnComplete"));
        // standardId=6 comes from the picked 6th mapping; boardId=1 and mediumId=2 match both that
        // mapping and the Teacher profile.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Galravo/GetSubject") && r.EndsWith("&standardId=6&boardId=1&mediumId=2"));
        Assert.Contains("POST /api/user/SaveTeacherSubject", Requests);
        Assert.Contains("PUT /api/user/UpdateTaskStatus", Requests);
    }

    [Fact]
    public void Task_define_class_teacher_saves_the_division_picked()
    {
        Reply("api/user/GetStandardByTeacherId.json", TeacherStandards);
        Reply("api/Client/GetDivisionByStandardId.json", Divisions);
        Reply("api/user/UpdateClassTeacher", "true");
        Assert.Contains("(DefineDivisionClassTeacher)", OpenTask("define_class_teacher", "", Teacher));
        Assert.Contains("Please select division.", Do("tap btnSubmit"));
        // pickerStandard 0 is 5th, ClassId 5, and pickerDivision 1 is B, so the division request
        // must end with standardId=5&schoolId=7.
        Do("Ok", "pick pickerStandard 0", "pick pickerDivision 1");
        Assert.Contains("(TaskPage)", Do("tap btnSubmit"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Client/GetDivisionByStandardId") && r.EndsWith("&standardId=5&schoolId=7"));
        Assert.Contains("PUT /api/user/UpdateClassTeacher", Requests);
    }

    [Fact]
    public void Notifications_from_the_flyout_list_the_profiles_messages()
    {
        // An empty task list must show the no-pending-tasks text instead of items.
        Reply("api/user/GetStudentTask.json", "[]");
        Reply("api/Notification/GetNotificationByStudentId.json", """[{"Title":"Exam on Monday","Description":"Maths level test","ImageName":"","CreateTime":"2026-12-10T09:00:00"},{"Title":"Holiday","Description":"School closed on Friday","ImageName":"","CreateTime":"2026-12-11T09:00:00"}]""");
        SignIn(Student);
        Do("pick cvUserList 0");
        Assert.Contains("No pending tasks. Click on Services tab.", Do("show"));
        Assert.Contains("(NotificationList)", Do("menu Notifications"));
        string page = Do("show");
        Assert.Contains("[0] Exam on Monday | Maths level test", page);
        Assert.Contains("[1] Holiday | School closed on Friday", page);
        // As in the profile test, the request must end with the profile id twice, here 501.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Notification/GetNotificationByStudentId") && r.EndsWith("!501&studentId=501"));
    }

    [Fact]
    public void Report_an_issue_with_a_photo_and_give_a_suggestion_before_signing_in()
    {
        Reply("api/feedback/SaveFeedback", "true");
        // photo.jpg gets a small body too; its path under Replies is what the file command at 533
        // passes in.
        Reply("photo.jpg", "JPEG");
        // Start, not SignIn: the issue and suggestion pages are reached from the menu with no one
        // signed in.
        Start();
        Assert.Contains("(ReportIssue)", Do("menu Report Issue"));
        Do("type txtFeedbackTitle App hangs");
        Assert.Contains("Please enter issue details", Do("tap Submit"));
        // The file is given before tap imgIssue, and the submitted body checked at 538 and 539
        // must then hold an image name starting f_ and the file's data.
        Do("Ok", "type txtFeedbackDescription The level list stops at 3", "file " + Path.Combine(Replies, "photo.jpg"), "tap imgIssue");
        Assert.Contains("Issue saved successfully.", Do("tap Submit"));
        Assert.Contains("(Home)", Do("Ok"));
        // requests is a Do command whose output is searched for JSON body fields, while Requests
        // entries are matched as method and path alone.
        string sent = Do("requests");
        Assert.Contains("POST /api/feedback/SaveFeedback", sent);
        // Issue feedback is expected with FeedbackTypeId 1 directly followed by ImageName.
        Assert.Contains("\"FeedbackTypeId\":1,\"ImageName\":\"f_", sent);
        Assert.Contains("\"ImageFileData\":\"SlBFRw==\"", sent);

        Assert.Contains("(SuggestionPage)", Do("menu Give Suggestion to improve TELRANOR"));
        Do("type txtFeedbackTitle Dark mode", "type txtFeedbackDescription Please add it");
        Assert.Contains("Suggestion saved successfully.", Do("tap Submit"));
        Assert.Contains("\"Title\":\"Dark mode\"", Do("Ok", "requests"));
        // Exactly two SaveFeedback posts are expected, one for the issue and one for the
        // suggestion.
        Assert.Equal(2, Requests.Count(r => r == "POST /api/feedback/SaveFeedback"));
    }

    [Fact]
    public void The_flyouts_information_pages_links_and_a_parents_login_key()
    {
        // Each menu key gets its own HTML body under DnyContent, so the show output of each page
        // can be told apart below.
        foreach (var key in new[] { "about_zenrania", "gd_services", "reach_with_zenrania", "become_counsellor", "contact" })
            Reply("DnyContent/" + key + ".htm", "<p>Text of " + key + "</p>");
        Reply("api/user/GetStudentTask.json", "[]");
        // A Parent profile, RoleId 14, with a mobile number; the menu items below are checked for
        // this role.
        SignIn("""{"MemberId":115,"FirstName":"Lata","LastName":"Patil","PrimaryMobileNo":"5550100003","lstStudent":[{"StudentId":701,"FirstName":"Lata","LastName":"Patil","PhotoFileName":"","Role":{"RoleId":14,"RoleName":"Parent"}}]}""");
        Do("pick cvUserList 0");
        // The About item is expected to open ChatPage and the other four items DisplayHTMLPage;
        // back returns to the menu before each one.
        Assert.Contains("(ChatPage)", Do("menu About Brightwater Academy (ZENRANIA)"));
        Assert.Contains("<p>Text of about_zenrania</p>", Do("show"));
        foreach (var (item, key) in new[] { ("RalneBex (TELRANOR) Services", "gd_services"), ("Reach 100K+ Student with ZENRANIA", "reach_with_zenrania"),
                                            ("Become ZENRANIA's Education Counsellor", "become_counsellor"), ("Contact us", "contact") })
        {
            Do("back");
            Assert.Contains("(DisplayHTMLPage)", Do("menu " + item));
            Assert.Contains("<p>Text of " + key + "</p>", Do("show"));
        }
        Do("back");
        // The link items are expected to hand their URLs to the launcher rather than open a page;
        // Rate this app is matched by prefix only.
        Assert.Contains("[launcher] https://www.ralnebex.com/", Do("menu Visit RalneBex.com"));
        Assert.Contains("[launcher] https://www.youtube.com/c/RalneBex", Do("menu Visit Youtube Channel"));
        Assert.Contains("[launcher] https://www.facebook.com/iikralnebex", Do("menu Visit Facebook"));
        Assert.Contains("[launcher] https://play.google.com/store/apps/details?id=", Do("menu Rate this app"));
        Assert.Contains("(ChangePassKey)", Do("menu Change login key"));
        Assert.Contains("Login key changed.", Do("tap btnChangeKey"));
        // Exactly two SaveSecurityKey PUTs are expected though btnChangeKey is tapped once, so the
        // count also takes in any such PUT made earlier in this run.
        Assert.Equal(2, Requests.Count(r => r == "PUT /api/user/SaveSecurityKey"));
        Assert.Contains("GET /DnyContent/contact.htm", Requests);
    }

    /// <summary>
    /// Profile for the Galravo tasks: SchoolClass 8, BoardId 1, LearningMediumId 1 and LanguageId
    /// 2.
    /// </summary>
    const string GalravoStudent = """{"MemberId":112,"FirstName":"Asha","LastName":"Patil","lstStudent":[{"StudentId":501,"FirstName":"Asha","LastName":"Patil","PhotoFileName":"","Role":{"RoleId":23},"Language":{"LanguageId":2},"LearningMedium":{"LearningMediumId":1},"School":{"SchoolId":7},"SchoolClass":{"ClassId":8},"SchoolBoard":{"BoardId":1}}]}""";
    /// <summary>
    /// One level, UserLevelId 702, which the assessment and result tasks pass as their Parameter,
    /// with TotalQues 1 and none solved.
    /// </summary>
    const string Level = """[{"UserLevelId":702,"LevelNo":2,"Chapter":{"ChapterId":42,"ChapterName":"Plants","Subject":{"SubjectName":"Science"}},"TotalQues":1,"SolvedQues":0,"Score":50}]""";

    [Fact]
    public void Task_complete_assessment_is_answered_to_its_report_card_and_completes()
    {
        Reply("api/galravo/GetGalravoUserLevelById.json", Level);
        // One question whose AnswerOption is 2, the Leaf option checked at 588.
        Reply("api/galravo/GetQuestionByGalravoLevel.json", """[{"Question":{"QuestionId":5,"QuestionText":"Which part makes food?","Option1Text":"Root","Option2Text":"Leaf","AnswerOption":2}}]""");
        Reply("api/galravo/UpdateAnswerOfGalravoLevelQuestion", "true");
        Reply("api/galravo/GetGalravoLevelScore.json", """[{"TotalQues":1,"CorrectAns":1,"Score":100}]""");
        Assert.Contains("(AssessmentPage)", OpenTask("complete_assessment", "702", GalravoStudent));
        Assert.Contains("Please select any one option.", Do("tap btnNext"));
        Do("Ok", "check rbOption2");
        // With the single question answered, next is expected to show the report card, whose 100%
        // matches Score 100 in the GetGalravoLevelScore reply.
        Assert.Contains("Chapter Understanding score: 100%", Do("tap btnNext"));
        Assert.Contains("(TaskPage)", Do("Ok"));
        Assert.Contains("PUT /api/galravo/UpdateAnswerOfGalravoLevelQuestion", Requests);
        Assert.Contains("PUT /api/user/UpdateTaskStatus", Requests);
    }

    [Fact]
    public void Task_view_assessment_result_pages_the_answer_sheet_and_completes()
    {
        Reply("api/galravo/GetGalravoUserLevelById.json", Level);
        Reply("api/galravo/GetGalravoLevelResult.json", """[{"QuestionText":"Which part makes food?","QuestionImage":"","Option1Image":"","Option2Image":"","Option3Image":"","Option4Image":"","UserAns":2,"IsCorrect":true},{"QuestionText":"Plants need","QuestionImage":"","Option1Image":"","Option2Image":"","Option3Image":"","Option4Image":"","UserAns":3}]""");
        Assert.Contains("(AssessmentResult)", OpenTask("view_assessment_result", "702", GalravoStudent));
        // The first result has IsCorrect true and the second none, so the sheet must read correct
        // on page one and wrong after btnNext.
        Assert.Contains("Your answer is correct.", Do("show"));
        Do("tap btnNext");
        Assert.Contains("Your answer is wrong.", Do("show"));
        Assert.Contains("(TaskPage)", Do("tap Finished"));
        // The result request is asserted under api/Galravo with userLevelId=702, the task's
        // Parameter.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Galravo/GetGalravoLevelResult") && r.EndsWith("&userLevelId=702"));
        Assert.Contains("PUT /api/user/UpdateTaskStatus", Requests);
    }

    [Fact]
    public void Task_galravo_activity_is_marked_complete()
    {
        Reply("api/galravo/GetGalravoUserLevelById.json", """[{"UserLevelId":703,"LevelNo":2,"Chapter":{"ChapterName":"Plants","Subject":{"SubjectName":"Science"}},"LevelStatus":{"StatusId":173}}]""");
        // The first link is empty and the second is not; the list must show that second link as
        // item 1.
        Reply("api/galravo/GetGalravoActivityLevelDetails.json", """[{"Link":""},{"Link":"https://diksha.example/v/1"}]""");
        Reply("api/galravo/UpdateActivityCompletionStatus", "true");
        Assert.Contains("(ActivityLevelPage)", OpenTask("galravo_activity", "703", GalravoStudent));
        Assert.Contains("[1] [Diksha Videos]", Do("show"));
        Assert.Contains("(TaskPage)", Do("tap btnSubmit"));
        Assert.Contains("PUT /api/galravo/UpdateActivityCompletionStatus", Requests);
        Assert.Contains("PUT /api/user/UpdateTaskStatus", Requests);
    }

    [Fact]
    public void Task_galravo_revision_test_is_answered_and_completes()
    {
        // TotalQues 1 with none solved, so after the one answer btnNext is expected to return to
        // the task list.
        Reply("api/galravo/GetRevisionTestById.json", """[{"RevisionTestId":909,"RevisionTestNo":9,"ChapterNames":"Light","TotalQues":1,"SolvedQues":0}]""");
        Reply("api/galravo/GetQuestionByRevisionTest.json", """[{"QuestionId":7,"QuestionText":"A shadow forms when light is ...","AnswerOption":1,"Chapter":{"ChapterName":"Light","Subject":{"SubjectName":"Science"}}}]""");
        Reply("api/galravo/SaveAnswerRevisionTestQuestion", "true");
        Assert.Contains("(RevisionAssessmentPage)", OpenTask("galravo_revision_test", "909", GalravoStudent));
        Assert.Contains("Please select any one option.", Do("tap btnNext"));
        // rbOption1 matches AnswerOption 1 of the question; a next with no answer must be refused
        // first.
        Do("Ok", "check rbOption1");
        Assert.Contains("(TaskPage)", Do("tap btnNext"));
        Assert.Contains("POST /api/Galravo/SaveAnswerRevisionTestQuestion", Requests);
        Assert.Contains("PUT /api/user/UpdateTaskStatus", Requests);
    }

    [Fact]
    public void Task_view_revision_test_result_pages_the_answer_sheet_and_completes()
    {
        Reply("api/galravo/GetRevisionTestById.json", """[{"RevisionTestId":909,"RevisionTestNo":9,"ChapterNames":"Light","TotalQues":2,"SolvedQues":2}]""");
        Reply("api/galravo/GetRevisionTestResult.json", """[{"QuestionText":"A shadow forms when light is ...","QuestionImage":"","Option1Image":"","Option2Image":"","Option3Image":"","Option4Image":"","UserAns":1,"AnswerOption":1,"IsCorrect":true},{"QuestionText":"Light travels in ...","QuestionImage":"","Option1Image":"","Option2Image":"","Option3Image":"","Option4Image":"","UserAns":3,"AnswerOption":2}]""");
        Assert.Contains("(RevisionTestAnswersheetPage)", OpenTask("view_revision_test_result", "909", GalravoStudent));
        // Of the two results only the first has IsCorrect true, so 1 of 2 gives 50.00%; the second
        // page must show AnswerOption 2 as the correct answer.
        Assert.Contains("Correct Answers: 1 (50.00%)", Do("show"));
        Do("tap btnNext");
        Assert.Contains("Correct Ans: 2", Do("show"));
        // btnNext on the last page is expected to close the task instead of paging.
        Assert.Contains("(TaskPage)", Do("tap btnNext"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Galravo/GetRevisionTestResult") && r.EndsWith("&revisionTestId=909"));
        Assert.Contains("PUT /api/user/UpdateTaskStatus", Requests);
    }

    [Fact]
    public void Task_student_mark_chapter_wants_a_chapter_and_saves_it()
    {
        Reply("api/galravo/GetSubject.json", """[{"SubjectId":1,"SubjectName":"Science"},{"SubjectId":2,"SubjectName":"Maths"}]""");
        Reply("api/galravo/GetSubjectwiseUnlearnedChapter.json", """[{"ChapterId":43,"ChapterName":"Water"},{"ChapterId":44,"ChapterName":"Air"}]""");
        Reply("api/galravo/SaveUserChapter", "true");
        Assert.Contains("(MarkLearnedChapters)", OpenTask("student_mark_chapter", "", GalravoStudent));
        Assert.Contains("lblTitle Label: Chapter List", Do("show"));
        Assert.Contains("Please select chapters.", Do("tap btnLearnedChapers"));
        // pickSubject 0 is Science, SubjectId 1, so the chapter request must end
        // subjectId=1&studentId=501; a save with no chapter checked is refused first.
        Do("Ok", "pick pickSubject 0", "check Water");
        Assert.Contains("(TaskPage)", Do("tap btnLearnedChapers"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetSubjectwiseUnlearnedChapter") && r.EndsWith("&subjectId=1&studentId=501"));
        Assert.Contains("POST /api/galravo/SaveUserChapter", Requests);
    }

    [Fact]
    public void Task_teacher_mark_chapter_wants_a_chapter_and_saves_it()
    {
        Reply("api/user/GetStandardByTeacherId.json", TeacherStandards);
        Reply("api/Client/GetDivisionByStandardId.json", Divisions);
        Reply("api/galravo/GetSubjectByTeacherId.json", """[{"SubjectId":81,"SubjectName":"Maths"},{"SubjectId":82,"SubjectName":"Science"}]""");
        Reply("api/galravo/GetTeacherSubjectwiseUnlearnedChapter.json", """[{"ChapterId":61,"ChapterName":"Fractions"},{"ChapterId":62,"ChapterName":"Angles"}]""");
        Reply("api/galravo/SaveTeacherChapter", "true");
        Assert.Contains("(MarkLearnedChaptersTeacher)", OpenTask("teacher_mark_chapter", "", Teacher));
        Assert.Contains("Please select chapters.", Do("tap btnLearnedChapers"));
        // pickerStandard 1 is 6th, pickerDivision 0 is A (DivisionId 1), pickSubject 1 is Science
        // (SubjectId 82) and pickChapter 1 is Angles, hence subjectId=82&divisionId=1 in the
        // chapter request.
        Do("Ok", "pick pickerStandard 1", "pick pickerDivision 0", "pick pickSubject 1", "pick pickChapter 1");
        Assert.Contains("(TaskPage)", Do("tap btnLearnedChapers"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/galravo/GetTeacherSubjectwiseUnlearnedChapter") && r.EndsWith("&subjectId=82&divisionId=1"));
        Assert.Contains("POST /api/galravo/SaveTeacherChapter", Requests);
    }
}
