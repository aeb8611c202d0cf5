namespace TELRANOR.Tests;

/// <summary>Issue 9 jobs 1-8: the account, the task list and the flyout's own pages, each run from the start.</summary>
public class Issue9AccountTests : PhoneTest
{
    const string Asha = """{"MemberId":112,"FirstName":"Asha","LastName":"Patil","PrimaryMobileNo":"5550100001","ReferralCode":"ASHA12","lstStudent":[{"StudentId":501,"FirstName":"Asha","LastName":"Patil","MemberId":112,"PhotoFileName":"","Role":{"RoleId":23,"RoleName":"Student"}}]}""";

    /// <summary>The real sign-in (as StartTests does it): ends on the profile list.</summary>
    string SignIn(string member = Asha)
    {
        Reply("api/user/SendLoginOTP.json", "[" + member + "]");
        Reply("api/user/GetOTP.json", """{"OTP":"123456"}""");
        Reply("api/user/SaveSecurityKey", "true");
        Reply("api/user/GetMemberById.json", "[" + member + "]");
        Start();
        Do("tap Login OR Register", "type txtLoginMobileEntry 5550100001", "tap btmLoginGetOtpButton", "type txtLoginOtpEntry 123456");
        return Do("tap btnLogin");
    }

    [Fact]
    public void Job1_Register_by_OTP_checks_the_pincode_and_the_OTP_and_opens_the_app()
    {
        Reply("api/user/ValidateUser.json", """[{"MemberId":113,"FirstName":"Ravi","LastName":"Rao","MiddleName":"OTP sent to 5550100002","PrimaryMobileNo":"5550100002","lstStudent":[{"StudentId":502,"FirstName":"Ravi","LastName":"Rao","Role":{"RoleId":21}}]}]""");
        Reply("api/user/GetOTP.json", """{"OTP":"123456"}""");
        Reply("api/user/SaveSecurityKey", "true");
        Reply("api/user/GetMemberById.json", """[{"MemberId":113,"FirstName":"Ravi","LastName":"Rao","lstStudent":[{"StudentId":502,"FirstName":"Ravi","LastName":"Rao","PhotoFileName":"","Role":{"RoleId":21}}]}]""");
        Start();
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
        Assert.Contains("PUT /api/user/SaveSecurityKey", Requests);
        Assert.Contains(Requests, r => r.StartsWith("GET /api/user/GetMemberById?securityKey=113"));
    }

    [Fact]
    public void Job2_Add_a_profile_pick_one_and_switch_profile_from_the_flyout()
    {
        Reply("api/Candidate/SaveStudent", "true");
        SignIn("""{"MemberId":112,"FirstName":"Asha","LastName":"Patil","lstStudent":[{"StudentId":501,"FirstName":"Asha","LastName":"Patil","PhotoFileName":"","Role":{"RoleId":23}},{"StudentId":503,"FirstName":"Mira","LastName":"Patil","PhotoFileName":"","Role":{"RoleId":23}}]}""");
        Assert.Contains("[3] Add Parent profile", Do("show"));
        Assert.Contains("(NewUserReg)", Do("pick cvUserList 2"));
        Do("type FirstNameEntry Nina", "type LastNameEntry Patil");
        Assert.Contains("Please select any option from who are you list", Do("tap SubmitButton"));
        Do("Ok", "pick RolePicker 0");
        Assert.Contains("(UserList)", Do("tap SubmitButton"));
        Assert.Contains("POST /api/Candidate/SaveStudent", Requests);
        Assert.Contains("(TaskPage)", Do("pick cvUserList 1"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/user/GetStudentTask") && r.EndsWith("!503&studentId=503"));
        Assert.Contains("(UserList)", Do("menu Switch Profile"));
        Assert.Contains("(TaskPage)", Do("pick cvUserList 0"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/user/GetStudentTask") && r.EndsWith("!501&studentId=501"));
    }

    [Fact]
    public void Job3_Update_Profile_checks_the_pincode_and_saves_the_student()
    {
        Reply("api/Institute/GetLearningMedium.json", """[{"LearningMediumId":1,"LearningMediumName":"Marathi"},{"LearningMediumId":2,"LearningMediumName":"English"}]""");
        Reply("api/Institute/GetBoard.json", """[{"BoardId":1,"BoardName":"State Board"},{"BoardId":2,"BoardName":"CBSE"}]""");
        Reply("api/Institute/GetAllStandard.json", """[{"ClassId":5,"ClassName":"5th"},{"ClassId":6,"ClassName":"6th"}]""");
        Reply("api/Client/GetDivisionByStandardId.json", """[{"DivisionId":1,"DivisionName":"A"},{"DivisionId":2,"DivisionName":"B"}]""");
        Reply("api/Candidate/UpdateStudentMaster", "true");
        SignIn("""{"MemberId":112,"FirstName":"Asha","LastName":"Patil","lstStudent":[{"StudentId":501,"FirstName":"Asha","LastName":"Patil","PhotoFileName":"","BirthDate":"2012-05-04","Pincode":"41100","Role":{"RoleId":23},"School":{"SchoolId":7,"SchoolName":"Green Valley School"},"SchoolBoard":{"BoardId":1},"SchoolClass":{"ClassId":6},"SchoolDivision":{"DivisionId":2},"LearningMedium":{"LearningMediumId":2},"Gender":{"GenderId":2},"Language":{"LanguageId":2}}]}""");
        Do("pick cvUserList 0");
        Assert.Contains("(EditProfile)", Do("menu Update Profile"));
        string page = Do("show");
        Assert.Contains("lblSchoolName Label: Green Valley School", page);
        Assert.Contains("pickDivision Picker: (Select Division) B", page);
        Assert.Contains("Please enter pincode in 6 digit only.", Do("tap btnSubmit"));
        Do("Ok", "type txtPincode 411001");
        Assert.Contains("Profile information updated successfully.", Do("tap btnSubmit"));
        Assert.Contains("PUT /api/Candidate/UpdateStudentMaster", Requests);
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Client/GetDivisionByStandardId") && r.EndsWith("&standardId=6&schoolId=7"));
    }
}
