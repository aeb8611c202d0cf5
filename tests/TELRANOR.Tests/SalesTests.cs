/*
 * Follows the selling side end to end: a student subscribes to a service, and a telecaller works
 * through calls, reports, orders, schools and member OTPs. It also covers the franchise partner's
 * and business associate's pages, then a student's GK practice test. Each test signs in one
 * profile whose RoleId selects the menu, writes reply files for the calls the journey makes, and
 * checks screens and recorded requests.
 */
namespace TELRANOR.Tests;

/// <summary>Services and orders, the telecaller's and franchise partner's pages, GK tests.</summary>
public class SalesTests : PhoneTest
{
    /// <summary>Signs in by mobile OTP as StartTests does and picks the one profile, whose role is roleId.</summary>
    void SignIn(int roleId) =>
        SignInWithProfile("""{"StudentId":501,"FirstName":"Asha","LastName":"Patil","Role":{"RoleId":""" + roleId + """},"Language":{"LanguageId":1},"LearningMedium":{"LearningMediumId":1},"School":{"SchoolId":7},"SchoolClass":{"ClassId":8},"SchoolDivision":{"DivisionId":31}}""");

    [Fact]
    public void Subscribe_places_the_order_and_leaves_it_unpaid_at_the_gateway()
    {
        Reply("api/Product/GetServicesByStudentId.json", """[{"ServiceId":5,"ServiceName":"Galravo 8th English","SubcriptionRate":1999,"OfferRate":1499},{"ServiceId":6,"ServiceName":"Galravo 8th Marathi","SubcriptionRate":1999,"OfferRate":1599},{"ServiceId":2,"ServiceName":"Daily Brain Tonic","IsSubcribed":true}]""");
        Reply("api/Product/SaveOrder", "57");
        Reply("api/Product/GetOrderById.json", """[{"OrderId":57,"OrderNo":"GD0057","NetAmt":1499,"lstOrderDetail":[{"EduService":{"ServiceName":"Galravo 8th English"}}]}]""");
        SignIn(23);

        // For role 23, tile 0 of the Galravo menu is the assessment home, whose Subscribe button
        // leads to the rate chart.
        Assert.Contains("(AssessmentHome)", Do("pick cvGalravoMenu 0"));
        Assert.Contains("(RateChart)", Do("tap btnSubscribe"));
        Do("tap btnNext");
        // Proceeding with no service picked is refused with an alert.
        Assert.Contains("[alert] Growing Dots | Please select service", Do("tap btnProceed"));
        Do("Ok", "pick pickService 0", "type txtEmail asha@example.com");
        // Service 0 is the first reply row, so its rates 1999 and 1499 are shown.
        Assert.Contains("Subscription Price: 1999 Offer Price: 1499", Do("show"));
        Assert.Contains("(ServiceOrder)", Do("tap btnProceed"));
        Assert.Contains("POST /api/Product/SaveOrder", Requests);
        // SaveOrder answered 57, and that id is used to fetch the order shown on the next page.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Product/GetOrderById?") && r.EndsWith("&orderId=57"));
        // No UpdateOrder request is made, because the payment is never completed at the gateway.
        Assert.DoesNotContain(Requests, r => r.Contains("UpdateOrder"));
    }
    [Fact]
    public void Telecaller_calls_a_contact_from_the_calling_list_and_saves_the_call_log()
    {
        Reply("api/Marketing/GetStatuswiseContactsByCaller.json", """[{"StatusId":1,"StatusName":"New","Count":3},{"StatusId":2,"StatusName":"Interested","Count":5}]""");
        // The second contact's number has only three digits, which drives the alert on its Call
        // button.
        Reply("api/Marketing/GetCallingList.json", """[{"AllocationId":801,"CustomerName":"Ravi Kale","MobileNo":"5550200001","CallingCustomer":{"MemberId":301}},{"AllocationId":802,"CustomerName":"Meena Joshi","MobileNo":"555","CallingCustomer":{"MemberId":302}}]""");
        Reply("api/Marketing/GetStatusByType.json", """[{"StatusId":3,"StatusName":"Call back"},{"StatusId":4,"StatusName":"Not interested"}]""");
        Reply("api/Marketing/SaveCallLog", "true");
        SignIn(38);

        Assert.Contains("[4] Calling List", Do("show"));
        // Tile 4 is the calling list, which first shows the statuses with their counts.
        Assert.Contains("[1] Status: Interested | 5", Do("pick cvTelecallerMenu 4", "show"));
        // Picking status row 0 asks for contacts with statusId 1, as the request check at the end
        // confirms.
        Assert.Contains("Name: Meena Joshi", Do("pick cvStatus 0", "show"));
        Assert.Contains("[alert] Growing Dots | Mobile No not available.", Do("tap btnCall 1"));
        // A full number goes to the dialer.
        Assert.Contains("[dialer] 5550200001", Do("Ok", "tap btnCall 0"));
        Do("tap btnSaveLog 0");
        // Submitting the log with no status picked is refused.
        Assert.Contains("[alert] Growing Dots | Please select status.", Do("tap btnSubmit"));
        Do("Ok", "pick pickStatus 0", "type txtRemark rang twice");
        Assert.Contains("[alert] Growing Dots | Log saved successfully.", Do("tap btnSubmit"));
        // After Ok the app returns to the calling list.
        Assert.Contains("(CallingList)", Do("Ok"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Marketing/GetCallingList?") && r.EndsWith("&statusId=1"));
        Assert.Contains("POST /api/Marketing/SaveCallLog", Requests);
    }
    [Fact]
    public void Telecaller_sees_the_day_report_for_a_picked_date_and_the_sales_report_totals()
    {
        Reply("api/Marketing/GetCallerDayReport.json", """[{"LogId":11,"Contact":{"CustomerName":"Ravi Kale"},"Status":{"StatusName":"Call back"}},{"LogId":12,"Contact":{"CustomerName":"Meena Joshi"},"Status":{"StatusName":"Not interested"}}]""");
        Reply("api/Marketing/GetCallerDayReportStatuswise.json", """[{"Status":{"StatusName":"Call back"},"CallNo":4},{"Status":{"StatusName":"Not interested"},"CallNo":2}]""");
        Reply("api/Product/GetOrderByTelecaller.json", """[{"OrderNo":"GD0057","MemberName":"Ravi Kale","OrderAmt":1999},{"OrderNo":"GD0058","MemberName":"Meena Joshi","OrderAmt":2499}]""");
        SignIn(38);

        // Tile 6 is the day report, showing the statuswise counts and the per-call rows together.
        string day = Do("pick cvTelecallerMenu 6", "show");
        Assert.Contains("[0] Call back | 4", day);
        Assert.Contains("Name: Meena Joshi", day);
        // Picking a date fetches the day report again with that date as the date parameter.
        Do("pick pickDate 2025-01-15", "back");
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Marketing/GetCallerDayReport?") && r.EndsWith("&date=2025-01-15"));
        string sales = Do("pick cvTelecallerMenu 7", "show");
        // Total Sales of 4498.00 is the sum of the two order amounts, 1999 + 2499.
        Assert.Contains("Total Sales: 4498.00", sales);
        // Total Revenue of 1124.50 is a quarter of 4498.
        Assert.Contains("Total Revenue: 1124.50", sales);
        Assert.Contains("Order No: GD0058", sales);
        // The sales report asks for a range whose start date ends in -01, the first day of a
        // month.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Product/GetOrderByTelecaller?") && r.Contains("&startDate=") && r.Contains("-01&endDate="));
    }
    [Fact]
    public void Telecaller_claims_an_order_and_sends_its_receipt_photo_for_activation()
    {
        Reply("api/Product/GetOrderByMobileNo.json", """[{"OrderId":57,"OrderNo":"GD0057","MemberName":"Ravi Kale","OrderAmt":1999,"IsOrderGenerated":true,"TeleCaller":{"IsActive":true}},{"OrderId":58,"OrderNo":"GD0058","MemberName":"Ravi Kale","OrderAmt":0,"IsOrderGenerated":true,"IsActive":true}]""");
        Reply("api/Product/ClaimOrder", "true");
        string receipt = Path.Combine(Replies, "receipt.png");
        // Writes a small file into the reply folder for the file command to hand to the picker.
        File.WriteAllBytes(receipt, [0x89, 0x50, 0x4E, 0x47]);
        SignIn(38);

        Do("pick cvTelecallerMenu 5", "type txtMobileNo 55502");
        // A five-digit number is rejected before any search; the ten-digit one below is sent.
        Assert.Contains("[alert] Growing Dots | Please enter correct mobile no.", Do("tap btnSearch"));
        string orders = Do("Ok", "type txtMobileNo 5550200001", "tap btnSearch", "show");
        Assert.Contains("Order Amount: 1999 | Order No: GD0057", orders);
        Assert.Contains("Order No: GD0058", orders);
        // Claiming row 0 sends a PUT to ClaimOrder, which is answered true.
        Assert.Contains("[alert] Growing Dots | Order claimed successfully.", Do("tap btnClaimOrder 0"));
        Do("Ok", "tap btnActivate 0");
        // With neither a receipt image nor payment details, Submit is refused.
        Assert.Contains("[alert] Growing Dots | Please select image or enter payment details", Do("tap btnSubmit"));
        Do("Ok", "file " + receipt, "tap imgReceipt", "type txtPaymentDetails UPI ref 4411");
        // The backend stand-in has no reply for ActicateOrder: the order is not activated here.
        Assert.Contains("[alert] Growing Dots | Order not activated successfully.", Do("tap btnSubmit"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Product/GetOrderByMobileNo?") && r.EndsWith("&mobileNo=5550200001"));
        Assert.Contains("PUT /api/product/ClaimOrder", Requests);
        // The claim and activation requests go out with product in lower case, unlike the reply
        // folder.
        Assert.Contains("PUT /api/product/ActicateOrder", Requests);
    }
    [Fact]
    public void Telecaller_registers_a_school_and_opens_a_school_of_the_list()
    {
        Reply("api/client/GetSchoolMaster.json", """[{"SchoolId":7,"lstLanguage":[{"LanguageId":1,"LanguageName":"English"},{"LanguageId":2,"LanguageName":"Marathi"}],"lstBoard":[{"BoardId":1,"BoardName":"State Board"},{"BoardId":2,"BoardName":"CBSE"}]}]""");
        Reply("api/Common/GetDistrict.json", """[{"DistrictId":21,"DistrictName":"Pune"},{"DistrictId":22,"DistrictName":"Satara"}]""");
        Reply("api/Institute/SaveSchool", "true");
        Reply("api/Institute/GetScholarSchool.json", """[{"SchoolId":71,"SchoolName":"Sunrise High","Address1":"Pune"},{"SchoolId":72,"SchoolName":"Lakeview School","Address1":"Satara"}]""");
        SignIn(38);

        // Tile 1 opens the school registration form, where a name alone is not enough to submit.
        Do("pick cvTelecallerMenu 1", "type txtSchoolName Hilltop School");
        Assert.Contains("[alert] Growing Dots | Please fill all required fields.", Do("tap btnSubmit"));
        // Fills every field the form asks for; district 1, language 1 and board 0 are indexes into
        // the reply lists.
        Do("Ok", "type txtUDISENo 27250100101", "type txtAddress Wai", "type txtPincode 412803", "pick pickDistrict 1",
            "type txtEmail hilltop@example.com", "pick pickLanguage 1", "pick pickBoard 0", "type txtTotalStudents 420",
            "type txtPrincipalName R Deshmukh", "type txtPrincipalContactNo 5550500001", "type txtCoordinator1Name S More",
            "type txtCoordinator1ContactNo 5550500002");
        Assert.Contains("[alert] Growing Dots | School registered successfully.", Do("tap btnSubmit"));
        Assert.Contains("(Home)", Do("Ok"));
        Assert.Contains("POST /api/Institute/SaveSchool", Requests);

        // Tile 0 lists the schools from GetScholarSchool, and the second row is shown with its
        // Address1 as the place.
        string schools = Do("pick cvTelecallerMenu 0", "show");
        Assert.Contains("[1] Lakeview School | Place: Satara", schools);
        Do("pick pickSchoolType 1");
        // Picking school type index 1 fetches the list again with schoolType=4.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Institute/GetScholarSchool?") && r.EndsWith("&schoolType=4"));
        Do("pick cvSchoolList 1");
        // Opening a school shows its own menu, whose fourth item is School Info.
        Assert.Contains("[3] School Info", Do("show"));
    }

    [Fact]
    public void Telecaller_reads_a_members_recent_OTP_and_logs_in_as_that_member()
    {
        SignIn(38);
        // The same path answers the sign-in's OTP (above) and the telecaller's OTP list (here).
        Reply("api/user/GetOTP.json", """[{"FirstName":"Kiran","LastName":"Shinde","MobileValidation":{"OTP":"482913"}},{"FirstName":"Tara","LastName":"Shinde","MobileValidation":{"OTP":"118822"}}]""");
        Reply("api/user/GetChavi.json", """[{"MemberId":305,"SecurityKey":"305!5550600001!K7QW2!Mobile","FirstName":"Kiran","LastName":"Shinde","lstStudent":[{"StudentId":905,"FirstName":"Kiran","LastName":"Shinde","Role":{"RoleId":23}},{"StudentId":906,"FirstName":"Tara","LastName":"Shinde","Role":{"RoleId":23}}]}]""");

        // Tile 3 reads a member's OTPs, and a six-digit number is refused.
        Do("pick cvTelecallerMenu 3", "type txtMobileNo 555060");
        Assert.Contains("[alert] Growing Dots | Please enter correct mobile no.", Do("tap btnGetOTP"));
        string otps = Do("Ok", "type txtMobileNo 5550600001", "tap btnGetOTP", "show");
        // Each profile row shows the OTP nested in its MobileValidation.
        Assert.Contains("OTP: 482913", otps);
        Assert.Contains("[1] Tara Shinde", otps);
        Do("back", "pick cvTelecallerMenu 2", "type txtMobileNo 5550600001");
        // Tile 2 logs in as the member whose number is typed, using the GetChavi reply, and lists
        // that member's profiles.
        Assert.Contains("(UserList)", Do("tap btnLogin"));
        Assert.Contains("[1] Tara Shinde", Do("show"));
        Assert.Contains("(TaskPage)", Do("pick cvUserList 1"));
        // The menu header now shows the member logged in as, not the telecaller.
        Assert.Contains("header: Kiran Shinde", Do("menu"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/user/GetOTP?") && r.EndsWith("&mobileNo=5550600001"));
        // The key sent is the SecurityKey from GetChavi with ! and the picked profile's StudentId
        // 906 appended.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/user/GetStudentTask?securityKey=305!5550600001!K7QW2!Mobile!906"));
    }
    [Fact]
    public void Franchise_partner_sees_the_dashboard_free_and_paid_members_and_orders()
    {
        // Role 3 uses the same menu control as the telecaller, with dashboard, members and orders
        // as tiles 0 to 2.
        Reply("api/Marketing/GetFranchiseDashboard.json", """[{"Title":"Registrations","Value":"42"},{"Title":"Paid members","Value":"9"}]""");
        Reply("api/Marketing/GetFranchiseFreeMember.json", """[{"FirstName":"Nina","LastName":"Rao"},{"FirstName":"Om","LastName":"Pawar"}]""");
        Reply("api/Marketing/GetFranchisePaidMember.json", """[{"FirstName":"Raj","LastName":"Gore","TotalOrderAmt":1999},{"FirstName":"Sia","LastName":"Kale","TotalOrderAmt":2499}]""");
        Reply("api/Product/GetOrderByFranchiseId.json", """[{"OrderNo":"GD0061","MemberName":"Raj Gore"},{"OrderNo":"GD0062","MemberName":"Sia Kale"}]""");
        SignIn(3);

        Assert.Contains("[2] My Orders", Do("show"));
        Assert.Contains("[1] Paid members | 9", Do("pick cvTelecallerMenu 0", "show"));
        Assert.Contains("[1] Name: Om Pawar", Do("back", "pick cvTelecallerMenu 1", "show"));
        // Fields absent from the paid-member row print empty, and Total Referral prints 0.
        Assert.Contains("Name: Sia Kale | Mobile No: | Pincode: | Total Referral: 0 | Total Order Amt: 2499", Do("tab Paid Members", "show"));
        Assert.Contains("Order No: GD0062", Do("back", "pick cvTelecallerMenu 2", "show"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Marketing/GetFranchiseDashboard?"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Product/GetOrderByFranchiseId?"));
    }

    [Fact]
    public void Business_associate_sees_the_BA_dashboard_and_the_team_report()
    {
        Reply("api/Marketing/GetBADashboard.json", """[{"Title":"Team members","Value":"6"},{"Title":"Team revenue","Value":"35000"}]""");
        Reply("api/Product/GetTeamReport.json", """[{"MemberName":"Raj Gore","OrderId":4,"BAShare":2000},{"MemberName":"Sia Kale","OrderId":2,"BAShare":900}]""");
        SignIn(2);

        Assert.Contains("[1] Team revenue | 35000", Do("pick cvTelecallerMenu 0", "show"));
        // The report row's OrderId is shown as Total Orders and its BAShare as Total Revenue.
        Assert.Contains("[1] Name: Sia Kale | Total Orders: 2 | Total Revenue: 900", Do("back", "pick cvTelecallerMenu 1", "show"));
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Product/GetTeamReport?"));
    }
    [Fact]
    public void Student_takes_a_GK_practice_test_from_Edu_Services_and_sees_the_result()
    {
        // Two questions of four options each, each with one option marked isAnswer: 12 for the
        // first and 23 for the second.
        string paper = """[{"QuestionText":"Capital of India?","Options":[{"OptionId":11,"OptionText":"Mumbai"},{"OptionId":12,"OptionText":"Delhi","isAnswer":true},{"OptionId":13,"OptionText":"Pune"},{"OptionId":14,"OptionText":"Nagpur"}]},{"QuestionText":"Largest planet?","Options":[{"OptionId":21,"OptionText":"Mars"},{"OptionId":22,"OptionText":"Earth"},{"OptionId":23,"OptionText":"Jupiter","isAnswer":true},{"OptionId":24,"OptionText":"Venus"}]}]""";
        Reply("api/exam/GetSubjectTestListByAdmissionId.json", """[{"ExamNo":3},{"ExamNo":5}]""");
        Reply("api/exam/GetSubjectExamsPaper.json", paper);
        Reply("api/exam/SaveCandidateAnswer", "true");
        // The result reply is the paper with userAnswerOptionId 12 added to the first question
        // only, so one answer counts as right.
        Reply("api/exam/GetSubjectExamsResult.json", paper.Replace("\"QuestionText\":\"Capital", "\"userAnswerOptionId\":12,\"QuestionText\":\"Capital"));
        SignIn(23);

        Assert.Contains("[2] GK Tests", Do("show"));
        string tests = Do("pick cvEduServices 2", "show");
        // The exam numbers come back as 3 then 5 but are listed as 5 then 3.
        Assert.Contains("[0] परीक्षा क्र.: 5", tests);
        Assert.Contains("[1] परीक्षा क्र.: 3", tests);
        Assert.Contains("lblQuestion Label: 1) Capital of India?", Do("tap btnNewPracticeTest", "show"));
        // Skips question 1 and answers question 2, which leaves one question open.
        Do("tap btnNext", "tap rbOption1");
        Assert.Contains("Remaining Questions: 1", Do("show"));
        // Back to the unanswered first question: none of its options is ticked.
        Assert.Contains("rbOption1 RadioButton (tap): [ ] Mumbai", Do("tap btnBack", "show"));
        // Answers question 1 with option 12, then moves on to the last question again.
        Do("tap rbOption2", "tap btnNext");
        Reply("api/exam/SaveCandidateAnswer", "Server error");
        // Submitting at the end while the save replies with a non-bool body keeps the test page
        // open.
        Assert.DoesNotContain("(PracticeTestResult)", Do("tap btnNext"));
        Reply("api/exam/SaveCandidateAnswer", "true");
        // Once the save answers true, the same tap reaches the result page.
        Assert.Contains("(PracticeTestResult)", Do("tap btnNext"));
        string result = Do("show");
        Assert.Contains("सराव प्रश्नपत्रिका", result);
        // One answer is right: the first question's 12 matches its isAnswer option, and the second
        // question has no user answer.
        Assert.Contains("बरोबर उत्तरे: 1", result);
        Assert.Contains("PUT /api/exam/SaveCandidateAnswer", Requests);
        // The result is fetched for admission 501, the profile's StudentId, with examNo 0 rather
        // than 3 or 5 from the list.
        Assert.Contains(Requests, r => r.StartsWith("GET /api/exam/GetSubjectExamsResult?") && r.EndsWith("&admissionId=501&examNo=0"));
    }
}
