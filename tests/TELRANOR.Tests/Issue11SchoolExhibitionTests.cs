namespace TELRANOR.Tests;

/// <summary>Issue 11, jobs 1 to 7: the school admin pages and the science exhibition (GMRT).</summary>
public class Issue11SchoolExhibitionTests : PhoneTest
{
    /// <summary>Signs in by OTP as a member whose one profile has the given role, and opens the Services tab.</summary>
    string SignIn(int roleId)
    {
        Reply("api/Admin/ApkVersion.json", """{"AppVersionURL":"[]","ReferralLinkList":[]}""");
        Reply("api/user/SendLoginOTP.json", """[{"MemberId":112,"FirstName":"Asha","LastName":"Patil","PrimaryMobileNo":"5550100001"}]""");
        Reply("api/user/GetOTP.json", """{"OTP":"123456"}""");
        Reply("api/user/SaveSecurityKey", "true");
        Reply("api/user/GetMemberById.json", """[{"MemberId":112,"FirstName":"Asha","LastName":"Patil","lstStudent":[{"StudentId":501,"FirstName":"Asha","LastName":"Patil","PhotoFileName":"","Role":{"RoleId":""" + roleId + """},"Language":{"LanguageId":1},"LearningMedium":{"LearningMediumId":1},"School":{"SchoolId":7,"SchoolName":"Sunrise School"},"SchoolClass":{"ClassId":8,"ClassName":"8th"},"SchoolDivision":{"DivisionId":31}}]}]""");
        Start();
        Do("tap Login OR Register", "type txtLoginMobileEntry 5550100001", "tap btmLoginGetOtpButton", "type txtLoginOtpEntry 123456", "tap btnLogin", "pick cvUserList 0");
        return Do("tab Services");
    }

    [Fact]
    public void Job1_School_master_shows_figures_info_staff_and_a_class_s_students()
    {
        Reply("api/Institute/GetScholarSchool.json", """[{"SchoolId":7,"SchoolName":"Sunrise School","ReferralCode":"SUN7"},{"SchoolId":8,"SchoolName":"Lotus School","ReferralCode":"LOT8"}]""");
        Reply("api/Report/GetSchoolScholarFacts.json", """[{"TotalSchoolStudent":420,"Logins":33}]""");
        Reply("api/client/GetTeacherBySchoolId.json", """[{"StaffId":3,"FirstName":"Ravi","LastName":"Kale","MobileNo":"5550100201","PhotoFileName":""},{"StaffId":4,"FirstName":"Meera","LastName":"Joshi","MobileNo":"5550100202","PhotoFileName":""}]""");
        Reply("api/client/ApproveSchoolStaff.json", """[{"StudentId":3}]""");
        Reply("api/client/GetClassSectionBySchoolId.json", """[{"DivisionId":31,"DivisionName":"A","StudentCapacity":40,"SchoolClass":{"ClassId":8,"ClassName":"8th"}},{"DivisionId":32,"DivisionName":"B","SchoolClass":{"ClassId":9,"ClassName":"9th"}}]""");
        Reply("api/client/GetClassSectionStudent.json", """[{"StudentId":601,"FirstName":"Om","LastName":"Pawar","MobileNo":"5550100301","PhotoFileName":""},{"StudentId":602,"FirstName":"Sia","LastName":"More","MobileNo":"123","PhotoFileName":""}]""");
        SignIn(38);

        Do("pick cvTelecallerMenu 0");
        Assert.Contains("(SchoolMaster)", Do("pick cvSchoolList 0"));
        Assert.Contains("[4] Class List", Do("show"));
        Do("pick cvSchoolMenu 0");
        string dashboard = Do("show");
        Assert.Contains("Sunrise School", dashboard);
        Assert.Contains("Total Students: 420", dashboard);
        Do("back", "pick cvSchoolMenu 3");
        Assert.Contains("https://links.example/link?s=SUN7", Do("tap btnShareRefCode"));
        Do("back", "pick cvSchoolMenu 2");
        Assert.Contains("[1] Meera Joshi", Do("show"));
        Do("tap btnApprove 0", "yes");
        Do("back", "pick cvSchoolMenu 4", "pick cvClass 0");
        Assert.Contains("(ClasswiseStudents)", Do("pick cvClassActivityMenu 1"));
        Assert.Contains("[1] Sia More", Do("show"));
        Assert.Contains("[dialer] 5550100301", Do("tap ibCall 0"));
        Assert.Contains("Mobile No not available.", Do("tap ibCall 1"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Report/GetSchoolScholarFacts?") && r.EndsWith("&schoolId=7"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/client/ApproveSchoolStaff?") && r.EndsWith("&studentId=3"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/client/GetClassSectionStudent?") && r.EndsWith("&sectionId=31"));
    }
}
