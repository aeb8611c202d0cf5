/*
 * Checks how the Core models build their requests and turn replies into results, against a local
 * server that answers from files written into a temporary folder. Lists are parsed from JSON,
 * saves are answered with a bool or an id, and failures give the empty value. Each test writes its
 * reply files first, then calls the model, then inspects the recorded requests.
 */
using Stubs;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Galravo;

namespace TELRANOR.Tests;

/// <summary>The Core rules every job rests on: how a model turns the backend's reply into its result.</summary>
[Collection("App")]
public class CoreRequestTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own reply folder and
    /// server.
    /// </summary>
    readonly string dir = Directory.CreateTempSubdirectory("core-replies").FullName;
    readonly ApiServer server;

    public CoreRequestTests()
    {
        server = new ApiServer(dir);
        // Setting.strhttp is static, and pointing it at this server is why the class sits in the
        // App collection, whose tests run one at a time.
        Setting.strhttp = server.Start();
    }

    public void Dispose()
    {
        server.Dispose();
        Directory.Delete(dir, true);
    }

    void Reply(string path, string body)
    {
        string file = Path.Combine(dir, path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, body);
    }

    [Fact]
    public async Task A_list_reply_is_parsed_and_asked_for_with_key_and_id()
    {
        Reply("api/galravo/GetDoubtByStudentId.json", """[{"DoubtId":1,"DoubtText":"Why is the sky blue?"},{"DoubtId":2,"DoubtText":"What is a cell?"}]""");

        // The key and the id reach the backend only as query values, which the recorded request
        // below confirms.
        List<Doubt> doubts = await new Doubt().GetDoubtByStudentId("KEY", 7);

        Assert.Equal(new[] { "Why is the sky blue?", "What is a cell?" }, doubts.Select(d => d.DoubtText));
        Assert.Equal("/api/galravo/GetDoubtByStudentId?securityKey=KEY&studentId=7", Assert.Single(server.Requests).PathAndQuery);
    }

    [Fact]
    public async Task An_empty_list_reply_gives_an_empty_list()
    {
        Reply("api/galravo/GetDoubtByStudentId.json", "[]");

        Assert.Empty(await new Doubt().GetDoubtByStudentId("KEY", 7));
    }

    [Theory]
    [InlineData("true", true)]
    [InlineData("false", false)]
    public async Task A_save_returns_what_the_backend_answers(string reply, bool saved)
    {
        Reply("api/galravo/SaveDoubt", reply);

        Assert.Equal(saved, await new Doubt().Save(new Doubt { DoubtText = "Why?" }));
        ApiRequest request = Assert.Single(server.Requests);
        Assert.Equal("POST", request.Method);
        Assert.Contains("\"DoubtText\":\"Why?\"", request.Body);
    }

    [Fact]
    public async Task A_save_that_answers_an_id_returns_it()
    {
        Reply("api/galravo/SaveRevisionTest", "42");

        Assert.Equal(42, await new RevisionTest().Save(new RevisionTest()));
    }

    [Fact]
    public async Task A_failed_request_gives_the_empty_result()
    {
        // No reply files: every request gets 404 with an empty body.
        Assert.Empty(await new Doubt().GetDoubtByStudentId("KEY", 7));
        Assert.False(await new Doubt().Save(new Doubt()));
        // A 404 with an empty body yields an empty list, false and 0 rather than an exception, and
        // the three calls make three requests in all.
        Assert.Equal(0, await new RevisionTest().Save(new RevisionTest()));
        Assert.Equal(3, server.Requests.Count);
    }
}
