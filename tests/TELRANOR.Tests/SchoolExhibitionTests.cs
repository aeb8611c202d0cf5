/*
 * Drives the phone app through scripted commands against canned server replies to check the school
 * admin pages and the science exhibition pages. Each test registers replies by endpoint path,
 * signs in with a profile whose role it chooses, then sends text commands through Do and asserts
 * on the screen text returned. Afterwards the recorded Requests list shows which method, path and
 * query values each page sent. Several of those values come from the signed-in profile (student
 * 501, school 7), and others come from the row a test picks.
 */
namespace TELRANOR.Tests;

/// <summary>The school admin pages and the science exhibition (GMRT).</summary>
public class SchoolExhibitionTests : PhoneTest
{
    /// <summary>Signs in by OTP as a member whose one profile has the given role, and opens the Services tab.</summary>
    string SignIn(int roleId)
    {
        // Gives the version-check endpoint a canned reply with empty lists ahead of sign-in.
        Reply("api/Admin/ApkVersion.json", """{"AppVersionURL":"[]","ReferralLinkList":[]}""");
        // The role id is spliced into the profile JSON as a bare number, so SignIn(18) yields
        // "Role":{"RoleId":18}. The fixed ids here, such as StudentId 501 and SchoolId 7, are the
        // values later found in queries like &teacherId=501 and &schoolId=7.
        return SignInWithProfile("""{"StudentId":501,"FirstName":"Asha","LastName":"Patil","PhotoFileName":"","Role":{"RoleId":""" + roleId + """},"Language":{"LanguageId":1},"LearningMedium":{"LearningMediumId":1},"School":{"SchoolId":7,"SchoolName":"Sunrise School"},"SchoolClass":{"ClassId":8,"ClassName":"8th"},"SchoolBoard":{"BoardId":1},"SchoolDivision":{"DivisionId":31}}""");
    }

    /// <summary>
    /// Walks the school master screens from row 0 of the school list. The dashboard shows the facts
    /// reply's total of 420, menu item 3 shares a link built from that school's ReferralCode, and
    /// approving staff row 0 sends its StaffId 3 as studentId. Menu item 4 then opens division 31,
    /// whose students can be called. The second student's mobile "123" gets a not-available message
    /// instead of the dialer.
    /// </summary>
    [Fact]
    public void School_master_shows_figures_info_staff_and_a_class_s_students()
    {
        Reply("api/Institute/GetScholarSchool.json", """[{"SchoolId":7,"SchoolName":"Sunrise School","ReferralCode":"SUN7"},{"SchoolId":8,"SchoolName":"Lotus School","ReferralCode":"LOT8"}]""");
        Reply("api/Report/GetSchoolScholarFacts.json", """[{"TotalSchoolStudent":420,"Logins":33}]""");
        Reply("api/client/GetTeacherBySchoolId.json", """[{"StaffId":3,"FirstName":"Ravi","LastName":"Kale","MobileNo":"5550100201","PhotoFileName":""},{"StaffId":4,"FirstName":"Meera","LastName":"Joshi","MobileNo":"5550100202","PhotoFileName":""}]""");
        Reply("api/client/ApproveSchoolStaff.json", """[{"StudentId":3}]""");
        Reply("api/client/GetClassSectionBySchoolId.json", """[{"DivisionId":31,"DivisionName":"A","StudentCapacity":40,"SchoolClass":{"ClassId":8,"ClassName":"8th"}},{"DivisionId":32,"DivisionName":"B","SchoolClass":{"ClassId":9,"ClassName":"9th"}}]""");
        Reply("api/client/GetClassSectionStudent.json", """[{"StudentId":601,"FirstName":"Om","LastName":"Pawar","MobileNo":"5550100301","PhotoFileName":""},{"StudentId":602,"FirstName":"Sia","LastName":"More","MobileNo":"123","PhotoFileName":""}]""");
        SignIn(38);

        Do("pick cvTelecallerMenu 0");
        // Row 0 of the school list has SchoolId 7, the same id as the profile's school, so the
        // later &schoolId=7 check does not tell these two sources apart.
        Assert.Contains("(SchoolMaster)", Do("pick cvSchoolList 0"));
        Assert.Contains("[4] Class List", Do("show"));
        Do("pick cvSchoolMenu 0");
        string dashboard = Do("show");
        Assert.Contains("Sunrise School", dashboard);
        Assert.Contains("Total Students: 420", dashboard);
        Do("back", "pick cvSchoolMenu 3");
        // The shared link carries SUN7, the first school reply's ReferralCode, as its s value.
        Assert.Contains("https://links.example/link?s=SUN7", Do("tap btnShareRefCode"));
        Do("back", "pick cvSchoolMenu 2");
        Assert.Contains("[1] Meera Joshi", Do("show"));
        // Approving asks for confirmation, which is answered here with yes.
        Do("tap btnApprove 0", "yes");
        Do("back", "pick cvSchoolMenu 4", "pick cvClass 0");
        Assert.Contains("(ClasswiseStudents)", Do("pick cvClassActivityMenu 1"));
        Assert.Contains("[1] Sia More", Do("show"));
        Assert.Contains("[dialer] 5550100301", Do("tap ibCall 0"));
        Assert.Contains("Mobile No not available.", Do("tap ibCall 1"));
        // Queries are matched only by prefix and suffix, because other parameters come before the
        // checked one. The checked id must therefore stay the last parameter the page appends.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Report/GetSchoolScholarFacts?") && r.EndsWith("&schoolId=7"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/client/ApproveSchoolStaff?") && r.EndsWith("&studentId=3"));
        // sectionId=31 is the DivisionId of class row 0, the row picked above.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/client/GetClassSectionStudent?") && r.EndsWith("&sectionId=31"));
    }

    /// <summary>
    /// The standards page opens with 8th ticked because the GetTeacherStandard reply maps ClassId
    /// 8; ticking 9th and submitting posts the mapping. On the subject page, submitting before a
    /// standard is chosen only prompts. Picking the first standard and the first division (31)
    /// fetches the subjects of teacher 501 in division 31. Because that reply is empty, Maths
    /// starts unticked and is then saved.
    /// </summary>
    [Fact]
    public void Teaching_standards_and_subjects_are_defined_from_the_school_menu()
    {
        Reply("api/Institute/GetBoard.json", """[{"BoardId":1,"BoardName":"State Board"},{"BoardId":2,"BoardName":"CBSE"}]""");
        Reply("api/Institute/GetAllStandard.json", """[{"ClassId":8,"ClassName":"8th"},{"ClassId":9,"ClassName":"9th"}]""");
        Reply("api/Institute/GetLearningMedium.json", """[{"LearningMediumId":1,"LearningMediumName":"English"},{"LearningMediumId":2,"LearningMediumName":"Marathi"}]""");
        // The key Stanadard keeps this spelling in every reply of this test, and the ticked 8th
        // row depends on the ClassId 8 inside it.
        Reply("api/user/GetTeacherStandard.json", """[{"TeacherStandardMappingId":70,"Teacher":{"SchoolBoard":{"BoardId":1},"LearningMedium":{"LearningMediumId":1}},"Stanadard":{"ClassId":8}}]""");
        Reply("api/user/SaveTeacherStandard", "true");
        Reply("api/user/GetStandardByTeacherId.json", """[{"TeacherStandardMappingId":70,"Stanadard":{"ClassId":8,"ClassName":"8th"},"School":{"SchoolId":7}},{"TeacherStandardMappingId":71,"Stanadard":{"ClassId":9,"ClassName":"9th"},"School":{"SchoolId":7}}]""");
        Reply("api/client/GetDivisionByStandardId.json", """[{"DivisionId":31,"DivisionName":"A"},{"DivisionId":32,"DivisionName":"B"}]""");
        Reply("api/galravo/GetSubject.json", """[{"SubjectId":11,"SubjectName":"Science"},{"SubjectId":12,"SubjectName":"Maths"}]""");
        Reply("api/user/GetTeacherSubject.json", "[]");
        Reply("api/user/SaveTeacherSubject", "true");
        SignIn(18);

        Assert.Contains("(DefineTeacherStandard)", Do("pick cvSchoolMenu 1"));
        Assert.Contains("[0] [x] 8th", Do("show"));
        Do("check 9th");
        Assert.Contains("Saved Successfully.", Do("tap btnSubmit"));
        // Confirming the save dialog returns to Home rather than staying on the standards page.
        Assert.Contains("(Home)", Do("Ok"));

        Assert.Contains("(DefineTeachingSubject)", Do("pick cvSchoolMenu 2"));
        Assert.Contains("Please select teaching standard.", Do("tap btnSubmit"));
        Do("Ok", "pick pickerStandard 0", "pick pickerDivision 0");
        Assert.Contains("[1] [ ] Maths", Do("show"));
        Do("check Maths");
        Assert.Contains("Saved successfully.", Do("tap btnSubmit"));
        Assert.Contains("(Home)", Do("Ok", "tap btnComplete"));
        // Request lines are compared whole and ordinally, so the capital U in /api/User/ is part
        // of what the page must send.
        Assert.Contains("POST /api/User/SaveTeacherStandard", Requests);
        Assert.Contains(Requests, r => r.StartsWith("GET /api/user/GetTeacherSubject?") && r.EndsWith("&teacherId=501&divisionId=31"));
        Assert.Contains("POST /api/user/SaveTeacherSubject", Requests);
    }

    /// <summary>
    /// With no registered school (empty GetSchoolById reply), the registration tab offers Submit. A
    /// five-digit principal number is rejected with the 10-digit message. After the first save, the
    /// reply is replaced by a stored record, so the page's next fetch shows Update with the saved
    /// fields. The second submit is therefore a PUT, and SaveSchool is posted exactly once.
    /// </summary>
    [Fact]
    public void A_school_registers_for_the_exhibition_and_edits_its_registration()
    {
        Reply("api/ScienceExhibition/GetProjectByStudentId.json", "[]");
        Reply("api/ScienceExhibition/GetSchoolById.json", "[]");
        Reply("api/ScienceExhibition/SaveSchool", "true");
        Reply("api/ScienceExhibition/UpdateSchool", "true");
        // SignIn's returned text is joined with the next screen dump, so one assertion can find
        // the exhibition menu entry at index 2.
        Assert.Contains("[2] My Project", SignIn(18) + Do("show"));

        Assert.Contains("(SchoolProject)", Do("pick cvGMRT 2"));
        Assert.Contains("btnSubmit Button: [Submit]", Do("tab School Registration", "show"));
        Do("type txtSchoolName Sunrise School", "type txtSchoolAddress Main Road", "type txtSchoolTown Pune", "type txtSchoolPincode 411001",
            "type txtPrincipalName R Patil", "type txtPrincipalMobileNo 55501", "type txtSciTeacherName1 M Joshi",
            "type txtSciTeacherMobile1 5550100202", "type txtEmail s@school.example");
        Assert.Contains("Principal mobile number only allowed 10 digit.", Do("tap btnSubmit"));
        Do("Ok", "type txtPrincipalMobileNo 5550100201");
        Assert.Contains("School information saved successfully.", Do("tap btnSubmit"));
        // Registering a reply again replaces the earlier one for later fetches. This one stands
        // for the saved registration the page loads after its success dialog.
        Reply("api/ScienceExhibition/GetSchoolById.json", """[{"SchoolId":7,"SchoolName":"Sunrise School","SchoolAddress":"Main Road","SchoolTown":"Pune","SchoolPincode":"411001","PrincipalName":"R Patil","PrincipalMobileNo":"5550100201","SciTeacherName1":"M Joshi","SciTeacherMobileNo1":"5550100202","Email":"s@school.example"}]""");
        Assert.Contains("btnSubmit Button: [Update]", Do("Ok", "show"));

        // Switching to another tab and back reloads the registration, which fills the town entry
        // and keeps the Update caption.
        string edit = Do("tab Projects", "tab School Registration", "show");
        Assert.Contains("txtSchoolTown Entry: \"Pune\"", edit);
        Assert.Contains("btnSubmit Button: [Update]", edit);
        Do("type txtSchoolTown Pune City");
        Assert.Contains("School information updated successfully.", Do("tap btnSubmit"));
        // Assert.Single shows that the edit went through UpdateSchool and did not post a second
        // registration.
        Assert.Single(Requests, r => r == "POST /api/ScienceExhibition/SaveSchool");
        Assert.Contains(Requests, r => r.StartsWith("GET /api/ScienceExhibition/GetSchoolById?") && r.EndsWith("&schoolId=7"));
        Assert.Contains("PUT /api/ScienceExhibition/UpdateSchool", Requests);
    }

    /// <summary>
    /// Full record returned by GetProjectById for project 301. Its two participants fill the
    /// participant list shown before a new student is added.
    /// </summary>
    const string Project301 = """[{"ProjectId":301,"ProjectNo":1201,"ProjectTitle":"Solar Cooker","ProjectConcept":"Sun heat","MaterialUsed":"Foil","SocietyBenefit":"Fuel saved","GuideTeacherName1":"M Joshi","GuideTeacherMobile1":"5550100202","CoverImage":"","VideoFileName":"","SchoolReg":{"SchoolId":7,"SchoolName":"Sunrise School"},"Group":{"GroupId":1},"Status":{"StatusId":13},"lstParticipant":[{"ParticipantId":41,"FirstName":"Om","MiddleName":"R","LastName":"Pawar","Standard":"8th","MobileNo":"5550100301"},{"ParticipantId":42,"FirstName":"Sia","MiddleName":"K","LastName":"More","Standard":"9th","MobileNo":"5550100302"}]}]""";

    /// <summary>
    /// Covers a project's life cycle. A new project with only a title fails validation, then saves
    /// once the required fields are filled, and the save reply is the new id 305. Opening row 0
    /// loads project 301 in full and switches the button to Update. Adding a student reloads the
    /// list from GetParticipantByProjectId, so row 1 changes from the second stored participant to
    /// the new one. Both uploads refuse to run with nothing selected.
    /// </summary>
    [Fact]
    public void A_school_registers_a_project_adds_a_student_and_uploads_a_cover_photo()
    {
        Reply("api/ScienceExhibition/GetProjectByStudentId.json", """[{"ProjectId":301,"ProjectNo":1201,"ProjectTitle":"Solar Cooker","CoverImage":""},{"ProjectId":302,"ProjectNo":1202,"ProjectTitle":"Rain Alarm","CoverImage":"p302.jpg"}]""");
        Reply("api/ScienceExhibition/GetSchoolById.json", "[]");
        Reply("api/ScienceExhibition/GetAllProjectGroup.json", """[{"GroupId":1,"GroupName":"Energy"},{"GroupId":2,"GroupName":"Water"}]""");
        Reply("api/ScienceExhibition/SaveProject", "305");
        Reply("api/ScienceExhibition/GetProjectById.json", Project301);
        Reply("api/ScienceExhibition/UpdateProject", "true");
        Reply("api/Institute/GetAllStandard.json", """[{"ClassId":8,"ClassName":"8th"},{"ClassId":9,"ClassName":"9th"}]""");
        Reply("api/ScienceExhibition/SaveParticipant", "true");
        Reply("api/ScienceExhibition/GetParticipantByProjectId.json", """[{"ParticipantId":41,"FirstName":"Om","MiddleName":"R","LastName":"Pawar","Standard":"8th"},{"ParticipantId":43,"FirstName":"Jay","MiddleName":"P","LastName":"Rao","Standard":"8th"}]""");
        Reply("api/Competition/UploadVideo", "OK");
        Reply("api/ScienceExhibition/UpdateCoverImageName", "true");
        Reply("api/ScienceExhibition/UpdateVideoFileName", "true");
        // The cover is a four-byte file written into the Replies folder. The file command hands
        // its path to the tap that follows it.
        string cover = Path.Combine(Replies, "cover.jpg");
        File.WriteAllBytes(cover, new byte[] { 0xff, 0xd8, 0xff, 0xd9 });
        SignIn(18);

        Do("pick cvGMRT 2");
        // Rows count from 0, so row 1 is the second project, number 1202.
        Assert.Contains("[1] Project No: 1202 | Project Title: Rain Alarm", Do("show"));
        Do("tap btnNewProject", "type txtProjectTitle Wind Mill");
        Assert.Contains("Please fill all red color information.", Do("tap btnSubmitProject"));
        Do("Ok", "pick pickGroup 1", "type txtSchoolName Sunrise School", "type txtProjectConcept Wind power", "type txtMaterialUsed Paper",
            "type txtSocietyBenefit Power", "type txtGuideTeacher1 M Joshi", "type txtGuideTeacherMobile1 5550100202");
        Assert.Contains("Project information saved successfully.", Do("tap btnSubmitProject"));
        Assert.Contains("(SchoolProject)", Do("Ok"));

        Do("pick cvSEVideos 0");
        Assert.Contains("btnSubmitProject Button: [Update]", Do("show"));
        Do("type txtProjectTitle Solar Cooker 2");
        Assert.Contains("Project information updated successfully.", Do("tap btnSubmitProject"));
        Do("Ok", "tap btnParticipant");
        // Row 1 comes from the participants in Project301, shown as first, middle and last name.
        Assert.Contains("[1] Name: Sia K More", Do("show"));
        Do("tap btnNewStudent", "type txtFirstName Jay", "type txtMiddleName P", "type txtLastName Rao", "pick pickStandard 0", "type txtParticipantMobile 5550100303");
        Assert.Contains("Student information saved successfully.", Do("tap btnSubmitPersonalInfo"));
        Assert.Contains("[1] Name: Jay P Rao", Do("Ok", "show"));

        Do("back", "tap btnCoverImage");
        Assert.Contains("Please select image.", Do("tap btnUploadImage"));
        Do("Ok", "file " + cover, "tap imgCover");
        Do("tap btnUploadImage");
        // Uploading shows one dialog before the success message, so one Ok is needed to reach that
        // message and another to close it.
        Assert.Contains("Image uploaded successfully.", Do("Ok"));
        Do("Ok", "back", "tap btnVideo");
        Assert.Contains("Please select video file.", Do("tap btnUploadVideo"));
        string video = Path.Combine(Replies, "big.mp4");
        // 61440 × 1024 bytes is exactly 60 × 1024 × 1024, so a file of exactly 60 MB is already
        // refused. The 1024-byte file that replaces it passes, and its name appears in the label.
        File.WriteAllBytes(video, new byte[61440 * 1024]);
        Assert.Contains("File is more than 60 MB.", Do("Ok", "file " + video, "tap btnVideoFile"));
        File.WriteAllBytes(video, new byte[1024]);
        Assert.Contains("lblVideoFileName Label: big.mp4", Do("Ok", "file " + video, "tap btnVideoFile", "show"));
        Do("tap btnUploadVideo");
        Assert.Contains("Video uploaded successfully.", Do("Ok"));

        Assert.Contains("POST /api/ScienceExhibition/SaveProject", Requests);
        Assert.Contains("PUT /api/ScienceExhibition/UpdateProject", Requests);
        Assert.Contains("POST /api/ScienceExhibition/SaveParticipant", Requests);
        Assert.Contains("POST /api/Competition/UploadVideo", Requests);
        Assert.Contains("PUT /api/ScienceExhibition/UpdateCoverImageName", Requests);
        Assert.Contains("PUT /api/ScienceExhibition/UpdateVideoFileName", Requests);
    }

    /// <summary>
    /// Start runs the app without signing in. Both calls return "OK", yet exactly one UploadVideo
    /// POST is recorded. So one of the two third arguments leads to the upload, and the other
    /// returns "OK" without sending a request.
    /// </summary>
    [Fact]
    public async Task Video_UploadFile_posts_the_exhibition_s_files_and_sends_nothing_for_a_name_it_does_not_know()
    {
        Reply("api/Competition/UploadVideo", "OK");
        Start();
        var video = new TELRANOR.Core.Model.Video { FileName = "1201.mp4", FileData = new byte[] { 1, 2, 3 } };

        Assert.Equal("OK", await video.UploadFile(video, "video", "GMRT"));
        Assert.Equal("OK", await video.UploadFile(video, "video", "VELSAFEN"));
        Assert.Single(Requests, r => r == "POST /api/Competition/UploadVideo");
    }

    /// <summary>
    /// The project listing opens on the first group (groupId=1). Sharing row 0 builds its link from
    /// ProjectId 301, not ProjectNo 1201. Rating shows only the question flagged
    /// IsPublicRatingQuestion, hence 1/1 out of two questions, and it asks for a value before
    /// saving. The school tab hides the school whose ProjectCount is 0. Opening row 1 loads that
    /// school's projects with schoolId=8 and heads the page with its name and town.
    /// </summary>
    [Fact]
    public void Projects_are_browsed_by_group_and_by_school_rated_and_shared()
    {
        const string projects = """[{"ProjectId":301,"ProjectNo":1201,"ProjectTitle":"Solar Cooker","Participants":"Om Pawar","CoverImage":"x","VideoFileName":"1201.mp4","Views":12,"SchoolReg":{"SchoolId":7,"SchoolName":"Sunrise School","SchoolTown":"Pune"},"lstParticipant":[{"ParticipantId":41,"FirstName":"Om","LastName":"Pawar"}]},{"ProjectId":303,"ProjectNo":1203,"ProjectTitle":"Wind Mill","CoverImage":"","SchoolReg":{"SchoolId":8,"SchoolName":"Lotus School"},"lstParticipant":[]}]""";
        Reply("api/ScienceExhibition/GetAllProjectGroup.json", """[{"GroupId":1,"GroupName":"Energy"},{"GroupId":2,"GroupName":"Water"}]""");
        Reply("api/ScienceExhibition/GetProjectsByGroupId.json", projects);
        Reply("api/ScienceExhibition/GetProjectsBySchoolId.json", projects);
        Reply("api/ScienceExhibition/GetAllSchool.json", """[{"SchoolId":7,"SchoolName":"Sunrise School","SchoolTown":"Pune","ProjectCount":2},{"SchoolId":8,"SchoolName":"Lotus School","SchoolTown":"Nashik","ProjectCount":1},{"SchoolId":9,"SchoolName":"Empty School","ProjectCount":0}]""");
        Reply("api/ScienceExhibition/GetAllEvaluationQuestion.json", """[{"QuestionId":1,"QuestionText":"Is the idea new?","IsPublicRatingQuestion":true,"Point":5},{"QuestionId":2,"QuestionText":"Judge only","Point":10}]""");
        Reply("api/ScienceExhibition/SaveRating", "true");
        SignIn(23);

        Assert.Contains("(ProjectListing)", Do("pick cvGMRT 3"));
        string group = Do("show");
        Assert.Contains("[0] P No: 1201 | Solar Cooker | By: Om Pawar", group);
        Assert.Contains("[1] P No: 1203 | Wind Mill", group);
        Assert.Contains("https://links.example/link?gmrt=301", Do("tap ibShareProject 0"));
        Do("tap btnRateProject 0");
        Assert.Contains("Que 1/1) Is the idea new?", Do("show"));
        Assert.Contains("Please give rating.", Do("tap btnRate"));
        Do("Ok", "pick pickRating 3");
        Assert.Contains("Thank you for your rating.", Do("tap btnRate"));
        Assert.Contains("(ProjectListing)", Do("Ok"));

        Do("tab School wise Projects");
        string schools = Do("show");
        Assert.Contains("[1] Lotus School | Place: Nashik", schools);
        Assert.DoesNotContain("Empty School", schools);
        Do("tap ibSchoolProject 1");
        Assert.Contains("lblSchoolName Label: Lotus School (Nashik)", Do("show"));
        Assert.Contains("GET /api/ScienceExhibition/GetProjectsByGroupId?groupId=1", Requests);
        Assert.Contains("POST /api/ScienceExhibition/SaveRating", Requests);
        Assert.Contains("GET /api/ScienceExhibition/GetProjectsBySchoolId?schoolId=8", Requests);
    }

    /// <summary>
    /// The participant search rejects 12a before searching. With 1201, rows list name, standard,
    /// title and number, and downloading row 1 requests participant 42 and opens a PDF path ending
    /// in 42. In the teacher search, downloading row 0 sends teacherNo=1. That row's ParticipantId
    /// and its 1-based position are both 1, so this test does not tell which of the two supplies
    /// the value.
    /// </summary>
    [Fact]
    public void Participant_and_guide_teacher_certificates_open_as_PDFs()
    {
        Reply("api/ScienceExhibition/GetPendingCertificates.json", """[{"ParticipantId":41,"FirstName":"Om","LastName":"Pawar","Standard":"8th","ScienceProject":{"ProjectNo":1201,"ProjectTitle":"Solar Cooker"}},{"ParticipantId":42,"FirstName":"Sia","LastName":"More","Standard":"9th","ScienceProject":{"ProjectNo":1201,"ProjectTitle":"Solar Cooker"}}]""");
        Reply("api/ScienceExhibition/GetGuideTeacherByProjectNo.json", """[{"ParticipantId":1,"FirstName":"M Joshi","ScienceProject":{"ProjectNo":1201,"ProjectTitle":"Solar Cooker"}},{"ParticipantId":2,"FirstName":"R Kale","ScienceProject":{"ProjectNo":1201,"ProjectTitle":"Solar Cooker"}}]""");
        Reply("api/CompetitionReport/GetGMRTParticipantCertificate", "true");
        Reply("api/CompetitionReport/GetGuideTeacherCertificate", "true");
        SignIn(23);

        Assert.Contains("(DownloadParticipantCertificate)", Do("pick cvGMRT 6"));
        Do("type txtProjectNo 12a");
        Assert.Contains("Please enter project no.", Do("tap btnSearchParticipant"));
        Do("Ok", "type txtProjectNo 1201", "tap btnSearchParticipant");
        Assert.Contains("[1] Name: Sia More Std: 9th | Project: Solar Cooker (1201)", Do("show"));
        Assert.Contains("/reports/GMRTSEP202442.pdf", Do("tap ibDownloadCertificate 1"));

        Do("back");
        Assert.Contains("(DownloadTeacherCertificate)", Do("pick cvGMRT 7"));
        Do("type txtProjectNo 1201", "tap btnSearchParticipant");
        Assert.Contains("[1] R Kale", Do("show"));
        Assert.Contains("/reports/GMRTSEGT202412011.pdf", Do("tap ibDownloadCertificate 0"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/CompetitionReport/GetGMRTParticipantCertificate?") && r.EndsWith("&participantId=42"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/CompetitionReport/GetGuideTeacherCertificate?") && r.EndsWith("&projectNo=1201&teacherNo=1"));
    }

    /// <summary>
    /// Opening row 0 sends its AllocationId 900, not its ProjectId 501. The first question arrives
    /// with Rating -1 and must be marked before it can be saved. The second arrives with Rating 2
    /// and shows a disabled picker preset to 2. Tapping Rate on it returns to the list without
    /// another save, which the single SaveEvaluationRating check confirms.
    /// </summary>
    [Fact]
    public void An_evaluator_marks_an_allocated_project_question_by_question()
    {
        Reply("api/VidnyanGanga/GetProjectsForEvaluation.json", """[{"ProjectId":501,"ProjectNo":2201,"ProjectTitle":"Water Filter","AllocationId":900},{"ProjectId":502,"ProjectNo":2202,"ProjectTitle":"Seed Drone","AllocationId":901}]""");
        Reply("api/VidnyanGanga/GetEvaluationQueByProjectId.json", """[{"ProjectId":501,"lstEvaQuestion":[{"QuestionId":1,"QuestionText":"Originality","Point":5,"Rating":-1},{"QuestionId":2,"QuestionText":"Presentation","Point":5,"Rating":2}]}]""");
        Reply("api/VidnyanGanga/SaveEvaluationRating", "true");
        SignIn(18);

        Assert.Contains("(Evaluation)", Do("pick cvSchoolMenu 5"));
        Assert.Contains("[1] Project Title: Seed Drone", Do("show"));
        Do("tap btnRateProject 0");
        Assert.Contains("Que 1/2) Originality", Do("show"));
        // Playing the project video opens the player page, and back returns to the same question.
        Assert.Contains("(VideoPlayerView)", Do("tap btnPlay"));
        Do("back");
        Assert.Contains("Please give marks.", Do("tap btnRate"));
        Do("Ok", "pick pickMarks 3");
        Assert.Contains("Marks saved.", Do("tap btnRate"));
        string second = Do("Ok", "show");
        Assert.Contains("Que 2/2) Presentation", second);
        Assert.Contains("pickMarks Picker: (Enter marks) 2 (disabled)", second);
        Assert.Contains("(Evaluation)", Do("tap btnRate"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/VidnyanGanga/GetEvaluationQueByProjectId?") && r.EndsWith("&allocationId=900"));
        Assert.Single(Requests, r => r == "POST /api/VidnyanGanga/SaveEvaluationRating");
    }
}
