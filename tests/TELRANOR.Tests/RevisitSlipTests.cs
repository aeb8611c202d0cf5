/*
 * Guards against three faults: screens that open only the first time, searches that miss because
 * of letter case, and a hub panel that loses its filter on return. Each test signs in with one
 * profile of a chosen role and repeats an action after Back.
 */
namespace TELRANOR.Tests;

/// <summary>Menu tiles that open only once, searches typed with a capital, and the Galravo hub after coming back.</summary>
public class RevisitSlipTests : PhoneTest
{
    string SignIn(int roleId)
    {
        Reply("api/Admin/ApkVersion.json", """{"AppVersionURL":"[]","ReferralLinkList":[]}""");
        return SignInWithProfile("""{"StudentId":501,"FirstName":"Asha","LastName":"Patil","PhotoFileName":"","Role":{"RoleId":""" + roleId + """},"Language":{"LanguageId":1},"LearningMedium":{"LearningMediumId":1},"School":{"SchoolId":7},"SchoolClass":{"ClassId":8},"SchoolBoard":{"BoardId":1},"SchoolDivision":{"DivisionId":31}}""");
    }

    [Fact]
    public void Telecaller_and_Edu_Services_tiles_open_again_after_Back()
    {
        Reply("api/user/GetReferredMember.json", """[{"MemberId":120,"FirstName":"Nina","LastName":"Rao","PrimaryMobileNo":"5550300001"}]""");
        Reply("api/exam/GetSubjectTestListByAdmissionId.json", """[{"ExamNo":3}]""");
        SignIn(3);

        // This is the first open and Back; the assertion below is on the second open of the same
        // tile.
        Do("pick cvTelecallerMenu Referral", "back");
        Assert.Contains("(ReferralUsers)", Do("pick cvTelecallerMenu Referral"));
        Do("back", "pick cvEduServices GK Tests", "back");
        Assert.Contains("(PracticeTestList)", Do("pick cvEduServices GK Tests"));
        // Each open of the Referral tile fetches the referred members again, so two requests are
        // recorded.
        Assert.Equal(2, Requests.Count(r => r.StartsWith("GET /api/user/GetReferredMember?")));
    }

    [Fact]
    public void A_search_typed_with_a_capital_finds_the_lower_cased_schools()
    {
        Reply("api/ScienceExhibition/GetSEDashboard.json", """[{"Title":"Schools","Value":"3","IdentityKey":"Schools"}]""");
        Reply("api/ScienceExhibition/GetAllSchool.json", """[{"SchoolId":7,"SchoolNo":101,"SchoolName":"Sunrise School","SchoolTown":"Kolhapur"},{"SchoolId":8,"SchoolNo":102,"SchoolName":"Lotus School","SchoolTown":"Nashik"},{"SchoolId":9,"SchoolNo":103,"SchoolName":"Kolhapur Public School","SchoolTown":"Ichalkaranji"}]""");
        SignIn(31);

        Do("pick cvGMRT Exhibition Dashboard", "pick lvDashboard 0", "type sbSearch Kolhapur", "enter sbSearch");
        // Kolhapur matches one school by its town and another by its name, while the third school
        // matches neither and drops out.
        Assert.Contains("lvSchool ListView: 2 items\n  [0] 101) | Sunrise School | (Kolhapur)\n  [1] 103) | Kolhapur Public School", Do("show"));
    }

    [Fact]
    public void The_hubs_Assess_panel_keeps_its_subject_and_paging_text_after_Back()
    {
        // Builds one Assessment level, in which UserLevelId is 700 plus the level number and the
        // chapter name is the subject followed by that number.
        string Level(int no, string subject) => "{\"UserLevelId\":" + (700 + no) + ",\"LevelNo\":" + no + ",\"TotalQues\":2,\"SolvedQues\":2,\"LevelType\":{\"LevelTypeId\":1,\"LevelTypeName\":\"Assessment\"},\"Chapter\":{\"ChapterName\":\"" + subject + no + "\",\"Subject\":{\"SubjectName\":\"" + subject + "\"}}}";
        // Eleven levels are written: 1 to 6 are Geography and 7 to 11 Science, so the Geography
        // filter leaves 6.
        Reply("api/galravo/GetUserGalravoAssignmentLevels.json", "[" + string.Join(",", Enumerable.Range(1, 11).Select(i => Level(i, i <= 6 ? "Geography" : "Science"))) + "]");
        Reply("api/galravo/GetSubject.json", """[{"SubjectId":1,"SubjectName":"Science"},{"SubjectId":2,"SubjectName":"Geography"}]""");
        Reply("api/galravo/GetRevisionTestByStudentId.json", """[{"RevisionTestId":901,"RevisionTestNo":1,"TotalQues":2,"SolvedQues":2},{"RevisionTestId":902,"RevisionTestNo":2,"TotalQues":2,"SolvedQues":1}]""");
        SignIn(23);

        Do("pick cvGalravoMenu Study Status", "pick cvGalravoMenu Assess", "pick pickSubject Geography");
        Assert.Contains("(AssessmentResult)", Do("pick cvGalravoLevel 0"));
        string page = Do("back", "show");
        // The list still holds 6 items after Back, so the picked subject survives the return from
        // the result page.
        Assert.Contains("cvGalravoLevel CollectionView: 6 items", page);
        // The paging text matches the filtered 6, not the 11 levels in the reply.
        Assert.Contains("lblPagingStatus Label: From 1 to 6 out of 6", page);
    }
}
