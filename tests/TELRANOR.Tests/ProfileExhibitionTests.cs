/*
 * Drives whole journeys through the phone host for a signed-in student profile and for profiles
 * whose role is swapped in. It covers the profile page with its tabs and edit form, messages, the
 * version check, the exhibition dashboard and the school-admin choice. Each test writes its reply
 * files, signs in, issues the typed commands, then checks both the printed screen and the recorded
 * requests.
 */
using MonkeyCache.FileStore;

namespace TELRANOR.Tests;

/// <summary>The profile, the member's messages, the update prompt, the exhibition organiser's dashboard
/// and the principal's school admin, each opened from the start.</summary>
public class ProfileExhibitionTests : PhoneTest
{
    /// <summary>
    /// One Student row is reused by every test here; SignInAs swaps only its RoleId, so the school
    /// (7), class (8) and division (31) stay fixed.
    /// </summary>
    const string Student = """{"StudentId":501,"FirstName":"Asha","LastName":"Patil","PhotoFileName":"","Role":{"RoleId":23},"Language":{"LanguageId":1,"LanguageName":"English"},"LearningMedium":{"LearningMediumId":1},"School":{"SchoolId":7},"SchoolClass":{"ClassId":8},"SchoolDivision":{"DivisionId":31}}""";

    /// <summary>Signs in Asha Patil (member 112, referral code ASHA12) and picks her one profile.</summary>
    void SignInAsStudent()
    {
        // The ReferralCode in this member row is what the Referral share button prints later.
        SignIn("""{"MemberId":112,"FirstName":"Asha","LastName":"Patil","PrimaryMobileNo":"5550100001","ReferralCode":"ASHA12","lstStudent":[""" + Student + "]}");
        Do("pick cvUserList 0");
    }

    [Fact]
    public void My_Profile_shows_the_member_s_coins_orders_referrals_and_statement_and_edits_the_profile()
    {
        Reply("api/user/GetGDCoinBalance.json", """[{"GDCoinQty":120}]""");
        Reply("api/user/GetGDCoinTranByMemberId.json", """[{"GDCoinQty":100,"CreateTime":"2026-11-02T10:00:00","StatusName":"Credit","Description":"Referral bonus"},{"GDCoinQty":20,"CreateTime":"2026-11-05T10:00:00","StatusName":"Credit","Description":"Task reward"}]""");
        Reply("api/user/GetReferredMember.json", """[{"FirstName":"Om","LastName":"Pawar","PrimaryMobileNo":"5550100301"},{"FirstName":"Sia","LastName":"More","PrimaryMobileNo":"5550100302"}]""");
        Reply("api/Product/GetOrderIdByMember.json", """[{"OrderId":71,"OrderNo":"ORD-71","OrderAmt":499,"ServiceName":"Galravo","IsActive":true},{"OrderId":72,"OrderNo":"ORD-72","OrderAmt":299,"ServiceName":"GK Tests"}]""");
        Reply("api/client/GetSchoolMaster.json", """[{"SchoolId":7,"lstLanguage":[{"LanguageId":1,"LanguageName":"English"},{"LanguageId":2,"LanguageName":"Marathi"}],"lstClass":[{"ClassId":8,"ClassName":"8th"},{"ClassId":9,"ClassName":"9th"}],"lstSection":[{"DivisionId":31,"DivisionName":"A","SchoolClass":{"ClassId":8}},{"DivisionId":32,"DivisionName":"B","SchoolClass":{"ClassId":8}}]}]""");
        Reply("api/Candidate/UpdateStudentMaster", "true");
        SignInAsStudent();

        Do("menu My Profile");
        string profile = Do("show");
        Assert.Contains("tabs (My Profile): *TELRANOR Coins | My Orders | Referral | GD Coins Statement", profile);
        // lblGDCoin carries GDCoinQty from the GetGDCoinBalance row.
        Assert.Contains("lblGDCoin Label: 120", profile);
        Assert.Contains("[Share Referral Code: ASHA12]", profile);
        Assert.Contains("[1] Order No: ORD-72", Do("tab My Orders", "show"));
        Assert.Contains("[1] Name: Sia More | Mobile No: 5550100302", Do("tab Referral", "show"));
        // The second statement row's CreateTime is printed day-month-year with dashes, and Coins,
        // status and description are joined with bars.
        Assert.Contains("[1] Date: 05-11-2026 | Coins: 20 | Credit | Task reward", Do("tab GD Coins Statement", "show"));
        Assert.Contains("(StudentProfile)", Do("tab TELRANOR Coins", "tap btnEditProfile"));
        // Clearing the first name is enough to raise the required-field alert; the Ok that follows
        // dismisses it before the name is typed back.
        Assert.Contains("Please fill all required fields.", Do("type txtFirstName ", "tap btnSubmit"));
        // Section index 1 is the second division, B, of class 8 in the school master reply.
        Do("Ok", "type txtFirstName Asha", "pick pickSection 1");
        Assert.Contains("Student information saved successfully.", Do("tap btnSubmit"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Product/GetOrderIdByMember?") && r.EndsWith("&memberId=112"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/user/GetReferredMember?") && r.EndsWith("&memberId=112"));
        Assert.Contains("PUT /api/Candidate/UpdateStudentMaster", Requests);
    }

    [Fact]
    public void My_Messages_lists_the_member_s_own_messages()
    {
        Reply("api/user/GetMemberNotification.json", """[{"MsgId":1,"MsgTitle":"Fee reminder","MsgText":"Pay the term fee by Friday."},{"MsgId":2,"MsgTitle":"Exhibition","MsgText":"Projects are due on Monday."}]""");
        SignInAsStudent();

        Assert.Contains("(Notification)", Do("menu My Messages"));
        Assert.Contains("[1] Exhibition | Projects are due on Monday.", Do("show"));
        // The security key begins with the member id and an exclamation mark, which arrives
        // URL-encoded as %21.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/user/GetMemberNotification?securityKey=112%21"));
    }

    [Fact]
    public void A_higher_version_code_opens_the_update_prompt_an_equal_one_does_not()
    {
        // Builds the ApkVersion reply in which only RowVersionCode changes; the device reports
        // version code 1, as the request checked at the end shows.
        string version(int code) => """{"AppVersionURL":"[]","ReferralLinkList":[],"RowVersionCode":""" + code + "}";
        Reply("api/Admin/ApkVersion.json", version(1));
        // With the backend's code equal to the device's 1, sign-in stops at the profile list and
        // no prompt appears.
        Assert.Contains("(UserList)", SignIn("""{"MemberId":112,"FirstName":"Asha","LastName":"Patil","lstStudent":[""" + Student + "]}"));

        // Raising the code to 2 before a profile is picked makes the next version check open the
        // update prompt.
        Reply("api/Admin/ApkVersion.json", version(2));
        Assert.Contains("(UpdateMessage)", Do("pick cvUserList 0"));
        // A cached GetMember entry, valid for a week, is planted so that the Update tap can be
        // seen to expire it.
        Barrel.Current.Add("GetMember", "{}", TimeSpan.FromDays(7));
        // Update hands the store page to the launcher.
        Assert.Contains("[launcher] https://play.google.com/store/apps/details?id=", Do("tap btnUpdate"));
        Assert.True(Barrel.Current.IsExpired("GetMember"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Admin/ApkVersion?UserRoleId=23&loginUserId=112&deviceVersionCode=1"));
    }

    /// <summary>Signs in with one profile of the given role (school 7) and opens the Services tab.</summary>
    void SignInAs(int roleId) =>
        SignInWithProfile(Student.Replace("\"RoleId\":23", "\"RoleId\":" + roleId));

    [Fact]
    public void The_organiser_opens_the_exhibition_dashboard_and_its_schools_read_only()
    {
        Reply("api/ScienceExhibition/GetSEDashboard.json", """[{"Title":"Schools","Value":"2","IdentityKey":"Schools"},{"Title":"Projects","Value":"14","IdentityKey":"Projects"}]""");
        Reply("api/ScienceExhibition/GetAllSchool.json", """[{"SchoolId":7,"SchoolNo":101,"SchoolName":"Sunrise School","SchoolTown":"Pune"},{"SchoolId":8,"SchoolNo":102,"SchoolName":"Lotus School","SchoolTown":"Nashik"}]""");
        Reply("api/ScienceExhibition/GetSchoolById.json", """[{"SchoolId":8,"SchoolName":"Lotus School","SchoolTown":"Nashik","PrincipalName":"K Rao"}]""");
        SignInAs(31);

        Assert.Contains("[3] Exhibition Dashboard", Do("show"));
        // Tile 3 opens the dashboard, whose second row is Projects with value 14.
        Assert.Contains("[1] Projects: | 14", Do("pick cvGMRT 3", "show"));
        // Only the Schools row leads further; the Projects row answers with an alert that the next
        // Ok dismisses.
        Assert.Contains("No second level.", Do("pick lvDashboard 1"));
        Assert.Contains("(SchoolList)", Do("Ok", "pick lvDashboard 0"));
        // The lower-case search nash matches the town Nashik, leaving one of the two schools.
        Assert.Contains("lvSchool ListView: 1 item\n  [0] 102) | Lotus School | (Nashik)", Do("type sbSearch nash", "enter sbSearch", "show"));
        string school = Do("pick lvSchool 0", "show");
        Assert.Contains("txtPrincipalName Entry: \"K Rao\"", school);
        // The organiser sees the school's fields filled in but gets no submit button.
        Assert.DoesNotContain("btnSubmit", school);
        Assert.Contains(Requests, r => r.StartsWith("GET /api/ScienceExhibition/GetSchoolById?") && r.EndsWith("&schoolId=8"));
    }

    [Fact]
    public void The_principal_names_a_teacher_school_admin()
    {
        Reply("api/client/GetTeacherBySchoolId.json", """[{"StudentId":3,"FirstName":"Ravi","LastName":"Kale"},{"StudentId":4,"FirstName":"Meera","LastName":"Joshi"}]""");
        Reply("api/Candidate/UpdateRole", "true");
        SignInAs(18);

        Assert.Contains("(DefineSchoolAdmin)", Do("pick cvSchoolMenu School Admin"));
        // Submitting before any teacher is picked gives a validation alert.
        Assert.Contains("Please select teacher name from list.", Do("tap btnSubmit"));
        // Teacher names print with two spaces between the first and last name.
        Assert.Contains("[1] Meera  Joshi", Do("Ok", "show"));
        Assert.Contains("School admin define successfully.", Do("pick pickerTeacher 1", "tap btnSubmit"));
        Assert.Contains("(Home)", Do("Ok", "tap btnCancel"));
        // The schoolId comes from the profile's School, 7.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/client/GetTeacherBySchoolId?") && r.EndsWith("&schoolId=7"));
        Assert.Contains("PUT /api/Candidate/UpdateRole", Requests);
    }
}
