namespace TELRANOR.Tests;

/// <summary>Issue 9 jobs 9 to 16: services and orders, the telecaller's and franchise partner's pages, GK tests.</summary>
public class Issue9SalesTests : PhoneTest
{
    /// <summary>Signs in by mobile OTP as StartTests does and picks the one profile, whose role is roleId.</summary>
    void SignIn(int roleId)
    {
        Reply("api/user/SendLoginOTP.json", """[{"MemberId":112,"FirstName":"Asha","LastName":"Patil","PrimaryMobileNo":"5550100001"}]""");
        Reply("api/user/GetOTP.json", """{"OTP":"123456"}""");
        Reply("api/user/SaveSecurityKey", "true");
        Reply("api/user/GetMemberById.json", """[{"MemberId":112,"FirstName":"Asha","LastName":"Patil","PrimaryMobileNo":"5550100001","lstStudent":[{"StudentId":501,"FirstName":"Asha","LastName":"Patil","Role":{"RoleId":""" + roleId + """},"LearningMedium":{"LearningMediumId":1},"School":{"SchoolId":7},"SchoolClass":{"ClassId":8},"SchoolDivision":{"DivisionId":31}}]}]""");
        Start();
        Do("tap Login OR Register", "type txtLoginMobileEntry 5550100001", "tap btmLoginGetOtpButton",
            "type txtLoginOtpEntry 123456", "tap btnLogin", "pick cvUserList 0", "tab Services");
    }

    [Fact]
    public void Job9_Subscribe_places_the_order_and_leaves_it_unpaid_at_the_gateway()
    {
        Reply("api/Product/GetServicesByStudentId.json", """[{"ServiceId":5,"ServiceName":"Galravo 8th English","SubcriptionRate":1999,"OfferRate":1499},{"ServiceId":6,"ServiceName":"Galravo 8th Marathi","SubcriptionRate":1999,"OfferRate":1599},{"ServiceId":2,"ServiceName":"Daily Brain Tonic","IsSubcribed":true}]""");
        Reply("api/Product/SaveOrder", "57");
        Reply("api/Product/GetOrderById.json", """[{"OrderId":57,"OrderNo":"GD0057","NetAmt":1499,"lstOrderDetail":[{"EduService":{"ServiceName":"Galravo 8th English"}}]}]""");
        SignIn(23);

        Assert.Contains("(AssessmentHome)", Do("pick cvGalravoMenu 0"));
        Assert.Contains("(RateChart)", Do("tap btnSubscribe"));
        Do("tap btnNext");
        Assert.Contains("[alert] Growing Dots | Please select service", Do("tap btnProceed"));
        Do("Ok", "pick pickService 0", "type txtEmail asha@example.com");
        Assert.Contains("Subscription Price: 1999 Offer Price: 1499", Do("show"));
        Assert.Contains("(ServiceOrder)", Do("tap btnProceed"));
        Assert.Contains("POST /api/Product/SaveOrder", Requests);
        Assert.Contains(Requests, r => r.StartsWith("GET /api/Product/GetOrderById?") && r.EndsWith("&orderId=57"));
        Assert.DoesNotContain(Requests, r => r.Contains("UpdateOrder"));
    }
}
