using PhoneHost;
using TELRANOR.App;

namespace TELRANOR.Tests;

/// <summary>
/// Base of the job tests: starts the app through PhoneHost (as a person's phone does) over reply files
/// that the test writes, and drives it with the commands a person types.
/// </summary>
[Collection("App")]
public abstract class PhoneTest : IDisposable
{
    protected readonly string Replies = Directory.CreateTempSubdirectory("replies").FullName;
    Phone phone;

    protected void Reply(string path, string body)
    {
        string file = Path.Combine(Replies, path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, body);
    }

    /// <summary>Starts the app; the reply files written so far (and later) answer its requests.</summary>
    protected string Start()
    {
        TELRANOR.App.App.Member = null;
        TELRANOR.App.App.IsAnyLogin = false;
        phone = Phone.Start(Replies, MauiProgram.CreateMauiApp);
        return phone.StartOutput;
    }

    /// <summary>Signs in by mobile OTP as the member (a GetMemberById row with its profiles) and returns
    /// what the profile list showed.</summary>
    protected string SignIn(string member)
    {
        Reply("api/user/SendLoginOTP.json", "[" + member + "]");
        Reply("api/user/GetOTP.json", """{"OTP":"123456"}""");
        Reply("api/user/SaveSecurityKey", "true");
        Reply("api/user/GetMemberById.json", "[" + member + "]");
        Start();
        Do("tap Login OR Register", "type txtLoginMobileEntry 5550100001", "tap btmLoginGetOtpButton", "type txtLoginOtpEntry 123456");
        return Do("tap btnLogin");
    }

    /// <summary>Signs in with the one profile given (a Student row), picks it and opens Home.</summary>
    protected string SignInWithProfile(string student, string name = "\"FirstName\":\"Asha\",\"LastName\":\"Patil\"")
    {
        SignIn("{\"MemberId\":112," + name + ",\"PrimaryMobileNo\":\"5550100001\",\"lstStudent\":[" + student + "]}");
        Do("pick cvUserList 0");
        return Do("tab Services");
    }

    /// <summary>Runs each command and returns all that the screen printed.</summary>
    protected string Do(params string[] commands) => string.Join("\n", commands.Select(c => phone.Do(c)));

    protected IEnumerable<string> Requests => phone.Requests.Select(r => r.Method + " " + r.PathAndQuery);

    public void Dispose()
    {
        phone?.Dispose();
        Directory.Delete(Replies, true);
    }
}
