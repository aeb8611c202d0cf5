/*
 * Drives the app through the PhoneTest harness: canned replies are set per API path, the app is
 * started, text commands tap, type, pick or show, and the recorded requests are checked last. One
 * test checks Home and its flyout. The other walks OTP sign-in through a failed send, a wrong OTP
 * and a right one.
 */
namespace TELRANOR.Tests;

/// <summary>The start, and signing in by mobile OTP.</summary>
public class StartTests : PhoneTest
{
    [Fact]
    public void The_start_shows_Homes_sections_and_the_flyout()
    {
        Reply("api/Admin/ApkVersion.json", """{"AppVersionURL":"[]","ReferralLinkList":[]}""");

        Assert.Contains("(Home)", Start());
        string home = Do("show");
        Assert.Contains("btnRegistration Button: [Login OR Register]", home);
        Assert.Contains("[0] Assess", home);
        Assert.Contains("[3] School Rank", home);
        string menu = Do("menu");
        Assert.Contains("Contact us", menu);
        Assert.Contains("Report Issue", menu);
        // ApkVersion must be asked with UserRoleId 0 before anyone has signed in.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Admin/ApkVersion?UserRoleId=0"));
    }

    [Fact]
    public void Sign_in_by_OTP_refuses_a_wrong_OTP_and_ends_on_the_profile_list()
    {
        // Member 112 from this reply reappears as memberId=112 in GetOTP and as the start of
        // GetMemberById's security key.
        Reply("api/user/SendLoginOTP.json", """[{"MemberId":112,"FirstName":"Asha","LastName":"Patil","MiddleName":"OTP sent","PrimaryMobileNo":"5550100001"}]""");
        Reply("api/user/GetOTP.json", """{"OTP":"123456"}""");
        Reply("api/user/SaveSecurityKey", "true");
        Reply("api/user/GetMemberById.json", """[{"MemberId":112,"FirstName":"Asha","LastName":"Patil","lstStudent":[{"StudentId":501,"FirstName":"Asha","LastName":"Patil","PhotoFileName":"","Role":{"RoleId":23}}]}]""");
        Start();

        Assert.Contains("(Registration)", Do("tap Login OR Register"));
        // The good reply is read back from Replies so it can be restored after the empty-list
        // case.
        string otpReply = File.ReadAllText(Path.Combine(Replies, "api/user/SendLoginOTP.json"));
        Reply("api/user/SendLoginOTP.json", "[]");
        // An empty SendLoginOTP list leaves the app on the mobile entry with a send-failure alert.
        Assert.Contains("Unable to send OTP. Please try again.", Do("type txtLoginMobileEntry 5550100009", "tap btmLoginGetOtpButton"));
        Reply("api/user/SendLoginOTP.json", otpReply);
        Do("Ok", "type txtLoginMobileEntry 5550100001", "tap btmLoginGetOtpButton", "type txtLoginOtpEntry 111111");
        // 111111 differs from the 123456 that GetOTP returns, so login is refused.
        Assert.Contains("[alert] Growing Dots | Please enter correct OTP.", Do("tap btnLogin"));
        Do("Ok", "type txtLoginOtpEntry 123456");
        Assert.Contains("(UserList)", Do("tap btnLogin"));
        string profiles = Do("show");
        Assert.Contains("[0] Asha Patil", profiles);
        // The profile list shows each student from lstStudent, then an Add new profile entry.
        Assert.Contains("[1] Add new profile", profiles);
        Assert.Contains("GET /api/user/GetOTP?securityKey=&memberId=112", Requests);
        Assert.Contains(Requests, r => r.StartsWith("GET /api/user/GetMemberById?securityKey=112"));
    }
}
