/*
 * Runs single UI flows that must give the right result on valid input and must refuse input that
 * breaks a checked rule. Each test registers canned replies and signs in with a role through
 * SignIn or the JSON overload. It then runs commands with Do and checks the returned screen text
 * or the recorded Requests. A path registered again after sign-in, as the task list is, serves the
 * new body to later fetches of that path.
 */
namespace TELRANOR.Tests;

/// <summary>Slips that gave a wrong result on good input or let a checked mistake through, from the start.</summary>
public class InputSlipTests : PhoneTest
{
    /// <summary>Signs in by OTP as a member whose one profile has the given role, and opens the Services tab.</summary>
    string SignIn(int roleId)
    {
        // Each sign-in through this helper first answers the version check with an empty version
        // list and no referral links.
        Reply("api/Admin/ApkVersion.json", """{"AppVersionURL":"[]","ReferralLinkList":[]}""");
        // The role id is spliced into the single profile's Role object, while the rest of the
        // profile stays fixed at school 7, class 8.
        return SignInWithProfile("""{"StudentId":501,"FirstName":"Asha","LastName":"Patil","PhotoFileName":"","Role":{"RoleId":""" + roleId + """},"Language":{"LanguageId":1},"LearningMedium":{"LearningMediumId":1},"School":{"SchoolId":7,"SchoolName":"Sunrise School"},"SchoolClass":{"ClassId":8,"ClassName":"8th"},"SchoolBoard":{"BoardId":1},"SchoolDivision":{"DivisionId":31}}""");
    }

    /// <summary>
    /// Builds a JSON array from rows numbered from 1, so Rows(3, f) yields "[f(1),f(2),f(3)]".
    /// </summary>
    static string Rows(int count, Func<int, string> row) => "[" + string.Join(",", Enumerable.Range(1, count).Select(row)) + "]";

    /// <summary>
    /// Each list holds an exact multiple of its page size, the case where the last page is full and
    /// Next must still turn off.
    /// </summary>
    [Fact]
    public void Paging_at_an_exact_page_multiple_ends_on_the_last_item_with_Next_off()
    {
        // 27 levels at nine a page means two Next taps reach 19 to 27.
        Reply("api/galravo/GetUserGalravoAssignmentLevels.json", Rows(27, i => "{\"UserLevelId\":" + (700 + i) + ",\"LevelNo\":" + i + ",\"LevelType\":{\"LevelTypeId\":1,\"LevelTypeName\":\"Assessment\"},\"Chapter\":{\"ChapterName\":\"Light\"}}"));
        // The twelve-row lists use six a page, so one Next reaches 7 to 12.
        Reply("api/galravo/GetRevisionTestByStudentId.json", Rows(12, i => "{\"RevisionTestId\":" + (900 + i) + ",\"RevisionTestNo\":" + i + ",\"TotalQues\":1,\"SolvedQues\":1}"));
        Reply("api/galravo/GetStandardMediumBoard.json", """[{"lstClass":[{"ClassId":8,"ClassName":"8th"},{"ClassId":9,"ClassName":"9th"}]}]""");
        Reply("api/galravo/GetSchoolStandardRank.json", Rows(12, i => "{\"UserLevelId\":" + i + ",\"Score\":" + (90 - i) + ",\"Student\":{\"FirstName\":\"Pupil" + i + "\",\"LastName\":\"Rao\"}}"));
        Reply("api/ScienceExhibition/GetAllSchool.json", Rows(12, i => "{\"SchoolId\":" + (10 + i) + ",\"SchoolName\":\"School " + i + "\",\"SchoolTown\":\"Pune\",\"ProjectCount\":1}"));
        SignIn(23);

        // Each tuple holds the command that opens a list, how many times to tap Next, and the
        // range the last page must show.
        foreach (var (open, next, last) in new[] { ("pick cvGalravoMenu Assess", 2, "From 19 to 27 out of 27"), ("pick cvGalravoMenu Revise", 1, "From 7 to 12 out of 12"),
                                                   ("pick cvGalravoMenu School Rank", 1, "From 7 to 12 out of 12"), ("pick cvGMRT 4", 1, "From 7 to 12 out of 12") })
        {
            Do(open);
            // The Next taps and the final show run as one Do call, so the returned text is the
            // screen after the last tap.
            string page = Do(Enumerable.Repeat("tap btnNext", next).Append("show").ToArray());
            Assert.Contains(last, page);
            Assert.Contains("btnNext Button: [Next] (disabled)", page);
            // Back leaves the list before the next tuple opens another one.
            Do("back");
        }
    }

    /// <summary>
    /// Submits two forms with a required field left empty. Each must be refused, and the division
    /// form must then succeed once filled.
    /// </summary>
    [Fact]
    public void Required_fields_never_typed_in_are_refused_by_school_registration_and_a_new_division()
    {
        Reply("api/client/GetSchoolMaster.json", """[{"SchoolId":7,"lstLanguage":[{"LanguageId":1,"LanguageName":"English"},{"LanguageId":2,"LanguageName":"Marathi"}],"lstBoard":[{"BoardId":1,"BoardName":"State Board"},{"BoardId":2,"BoardName":"CBSE"}],"lstAllClasses":[{"ClassId":8,"ClassName":"8th"},{"ClassId":9,"ClassName":"9th"}],"lstLearningMedium":[{"LearningMediumId":1,"LearningMediumName":"English"},{"LearningMediumId":2,"LearningMediumName":"Marathi"}]}]""");
        Reply("api/Common/GetDistrict.json", """[{"DistrictId":21,"DistrictName":"Pune"},{"DistrictId":22,"DistrictName":"Satara"}]""");
        Reply("api/Institute/GetScholarSchool.json", """[{"SchoolId":7,"SchoolName":"Sunrise School"},{"SchoolId":8,"SchoolName":"Lotus School"}]""");
        Reply("api/client/GetClassSectionBySchoolId.json", """[{"DivisionId":31,"DivisionName":"A","StudentCapacity":40,"SchoolClass":{"ClassId":8,"ClassName":"8th"},"LearningMedium":{"LearningMediumId":1},"SchoolBoard":{"BoardId":1}},{"DivisionId":32,"DivisionName":"B","SchoolClass":{"ClassId":9,"ClassName":"9th"}}]""");
        Reply("api/client/SaveClassSection", "true");
        Reply("api/client/UpdateClassSection", "true");
        SignIn(38);

        // Even with all these fields typed, a required field of the school form is still empty, so
        // the submit must be refused.
        Do("pick cvTelecallerMenu 1", "type txtSchoolName Hilltop School", "pick pickDistrict 1", "pick pickLanguage 1", "pick pickBoard 0", "type txtTotalStudents 420",
            "type txtPrincipalName R Deshmukh", "type txtPrincipalContactNo 5550500001", "type txtCoordinator1Name S More", "type txtCoordinator1ContactNo 5550500002");
        Assert.Contains("Please fill all required fields.", Do("tap btnSubmit"));
        // Leaves the form, then opens school 0 from the school list and its class list through
        // menu entry 1.
        Do("Ok", "back", "pick cvTelecallerMenu 0", "pick cvSchoolList 0", "pick cvSchoolMenu 1");
        // Fills everything in the new-division form except the section name.
        Do("tap btnNewClass", "pick pickClass 1", "pick pickMedium 0", "pick pickBoard 0", "type txtStudentCapacity 40");
        Assert.Contains("Please fill all information", Do("tap btnSubmit"));
        // Typing section C is the only change, after which the same submit succeeds.
        Assert.Contains("Class and devision added successfully.", Do("Ok", "type txtSectionName C", "tap btnSubmit"));
        // The refused school never reaches the server, and the division is posted exactly once, on
        // the accepted submit.
        Assert.DoesNotContain("POST /api/Institute/SaveSchool", Requests);
        Assert.Single(Requests, r => r == "POST /api/Client/SaveClassSection");
        // Opens the existing division 31 and switches its board to index 1, which is BoardId 2.
        Do("Ok", "pick cvSchoolMenu 1", "pick cvClass 0", "pick pickBoard 1");
        Assert.Contains("Class section/devision updated successfully.", Do("tap btnSubmit"));
        // The output of the requests command includes the posted body, and that body must carry
        // the new board.
        Assert.Contains("\"SchoolBoard\":{\"BoardId\":2", Do("Ok", "requests"));
    }

    [Fact]
    public void A_project_with_no_participants_is_shared_from_both_project_lists()
    {
        const string projects = """[{"ProjectId":301,"ProjectNo":1201,"ProjectTitle":"Solar Cooker","CoverImage":"","SchoolReg":{"SchoolId":7,"SchoolName":"Sunrise School","SchoolTown":"Pune"},"lstParticipant":[{"ParticipantId":41,"FirstName":"Om","LastName":"Pawar"}]},{"ProjectId":303,"ProjectNo":1203,"ProjectTitle":"Wind Mill","CoverImage":"","SchoolReg":{"SchoolId":8,"SchoolName":"Lotus School","SchoolTown":"Nashik"},"lstParticipant":[]}]""";
        Reply("api/ScienceExhibition/GetAllProjectGroup.json", """[{"GroupId":1,"GroupName":"Energy"},{"GroupId":2,"GroupName":"Water"}]""");
        Reply("api/ScienceExhibition/GetProjectsByGroupId.json", projects);
        Reply("api/ScienceExhibition/GetProjectsBySchoolId.json", projects);
        Reply("api/ScienceExhibition/GetAllSchool.json", """[{"SchoolId":7,"SchoolName":"Sunrise School","SchoolTown":"Pune","ProjectCount":1},{"SchoolId":8,"SchoolName":"Lotus School","SchoolTown":"Nashik","ProjectCount":1}]""");
        SignIn(23);

        Do("pick cvGMRT 3");
        // Index 1 is project 303, whose share text still names its school and town even with no
        // participants to list.
        Assert.Contains("| ** from school/college *Lotus School (Nashik)*", Do("tap ibShareProject 1"));
        // Opens the projects of the second school on the school-wise tab.
        Do("tab School wise Projects", "tap ibSchoolProject 1");
        string shared = Do("tap ibShareProject 1");
        // The share text carries project 303's id as its gmrt value.
        Assert.Contains("https://links.example/link?gmrt=303", shared);
        Assert.DoesNotContain("Exception", shared);
    }

    [Fact]
    public void Back_from_the_GK_test_list_returns_to_the_main_tabs()
    {
        Reply("api/exam/GetSubjectTestListByAdmissionId.json", """[{"ExamNo":3},{"ExamNo":5}]""");
        SignIn(23);

        Assert.Contains("(PracticeTestList)", Do("pick cvEduServices 2"));
        Assert.Contains("(Home)", Do("back"));
    }

    [Fact]
    public void A_contact_is_found_by_a_name_typed_with_capitals_in_both_call_lists()
    {
        const string contacts = """[{"AllocationId":801,"CustomerName":"Ravi Gaikwad","MobileNo":"5550200001","AlternateNo":"","LastRemark":"","Status":{"StatusName":"New"}},{"AllocationId":802,"CustomerName":"Meena Joshi","MobileNo":"5550200002","AlternateNo":"","LastRemark":"","Status":{"StatusName":"New"}}]""";
        Reply("api/Marketing/GetStatuswiseContactsByCaller.json", """[{"StatusId":1,"StatusName":"New","Count":2},{"StatusId":2,"StatusName":"Interested","Count":5}]""");
        Reply("api/Marketing/GetCallingList.json", contacts);
        Reply("api/Marketing/GetScheduleCalls.json", contacts);
        SignIn(38);

        // Telecaller entry 4 with status 0 ("New") lists both contacts, and sending Enter to the
        // search bar applies the filter.
        Do("pick cvTelecallerMenu 4", "pick cvStatus 0", "type sbSearch Gaikwad", "enter sbSearch");
        Assert.Contains("cvContacts CollectionView: 1 item\n  [0] Name: Ravi Gaikwad", Do("show"));
        // Runs the same surname in upper case against the scheduled calls.
        Do("back", "tap btnScheduleCall", "type sbSearch GAIKWAD", "enter sbSearch");
        Assert.Contains("cvContacts CollectionView: 1 item\n  [0] Name: Ravi Gaikwad", Do("show"));
    }

    [Fact]
    public void The_franchise_Referral_tile_lists_the_members_own_referrals()
    {
        Reply("api/user/GetReferredMember.json", """[{"MemberId":120,"FirstName":"Nina","LastName":"Rao","PrimaryMobileNo":"5550300001"},{"MemberId":121,"FirstName":"Om","LastName":"Pawar","PrimaryMobileNo":"5550300002"}]""");
        SignIn(3);

        Assert.Contains("(ReferralUsers)", Do("pick cvTelecallerMenu Referral"));
        Assert.Contains("[1] Name: Om Pawar | Mobile No: 5550300002", Do("show"));
        // The query must carry memberId=112, the signed-in member's id, rather than the profile's
        // StudentId of 501.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/user/GetReferredMember?") && r.EndsWith("&memberId=112"));
    }

    [Fact]
    public void Staff_Master_adds_a_staff_member()
    {
        Reply("api/client/GetTeacherBySchoolId.json", """[{"StaffId":3,"FirstName":"Ravi","LastName":"Kale","MobileNo":"5550100201","PhotoFileName":"","IsActive":true},{"StaffId":4,"FirstName":"Meera","LastName":"Joshi","MobileNo":"5550100202","PhotoFileName":"","IsActive":true}]""");
        Reply("api/client/GetSchoolMaster.json", """[{"SchoolId":7}]""");
        Reply("api/client/SaveSchoolStaff", "true");
        SignIn(18);

        Do("pick cvSchoolMenu Teacher List");
        Assert.Contains("(NewStaff)", Do("tap btnNewStaff"));
        Do("type txtFirstName Sunil", "type txtLastName Pawar", "type txtMobileNo 5550100203");
        Assert.Contains("Staff member added successfully.", Do("tap btnSubmit"));
        // Exactly one save is posted for the new staff member.
        Assert.Single(Requests, r => r == "POST /api/Client/SaveSchoolStaff");
    }

    [Fact]
    public void A_school_menu_tile_opens_twice_in_a_row()
    {
        Reply("api/user/GetStandardByTeacherId.json", """[{"Stanadard":{"ClassId":8,"ClassName":"8th"},"School":{"SchoolId":7}},{"Stanadard":{"ClassId":9,"ClassName":"9th"},"School":{"SchoolId":7}}]""");
        SignIn(19);

        Assert.Contains("(MarkLearnedChaptersTeacher)", Do("pick cvSchoolMenu 4"));
        Do("back");
        Assert.Contains("(MarkLearnedChaptersTeacher)", Do("pick cvSchoolMenu 4"));
    }

    [Fact]
    public void The_task_list_empties_when_the_last_task_is_done()
    {
        Reply("api/user/GetStudentTask.json", """[{"StudentTaskId":9001,"TaskTitle":"Mark your chapters","TaskDescription":"To do","Parameter":"","TaskMaster":{"TaskTypeId":3,"TaskType":"student_mark_chapter"}},{"StudentTaskId":9002,"TaskTitle":"Your gender","TaskDescription":"Tell us","Parameter":"","TaskMaster":{"TaskTypeId":10,"TaskType":"defineGender"}}]""");
        Reply("api/galravo/GetSubject.json", """[{"SubjectId":1,"SubjectName":"Science"},{"SubjectId":2,"SubjectName":"Maths"}]""");
        Reply("api/galravo/GetSubjectwiseUnlearnedChapter.json", """[{"ChapterId":43,"ChapterName":"Water"},{"ChapterId":44,"ChapterName":"Air"}]""");
        Reply("api/galravo/SaveUserChapter", "true");
        // Signs in as a member holding one student profile of role 23, which the next line picks.
        SignIn("""{"MemberId":112,"FirstName":"Asha","LastName":"Patil","lstStudent":[{"StudentId":501,"FirstName":"Asha","LastName":"Patil","PhotoFileName":"","Role":{"RoleId":23},"Language":{"LanguageId":1},"LearningMedium":{"LearningMediumId":1},"School":{"SchoolId":7},"SchoolClass":{"ClassId":8},"SchoolBoard":{"BoardId":1}}]}""");
        Do("pick cvUserList 0");

        // Task 0, of type student_mark_chapter, opens the student's mark-chapters page.
        Assert.Contains("(MarkLearnedChapters)", Do("pick cvTask 0"));
        // The reply is swapped before the save, so the reload that follows the save gets an empty
        // list.
        Reply("api/user/GetStudentTask.json", "[]");
        // Picks subject 0, checks the Water chapter and saves.
        Do("pick pickSubject 0", "check Water", "tap btnLearnedChapers");
        string page = Do("show");
        Assert.Contains("cvTask CollectionView: 0 items", page);
        Assert.Contains("No pending tasks. Click on Services tab.", page);
    }
}
