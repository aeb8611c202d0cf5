// Stand-in for the phone: the console side of Phone (standard input in, standard output out).
using Microsoft.Maui.Hosting;

namespace PhoneHost;

public sealed partial class Phone
{
    /// <summary>Runs the phone over the console: `--data DIR` (reply files, required), `--home DIR`
    /// (the phone's own folder; default a new temp folder). Each input line is a command (or the
    /// answer to an open dialog); its output follows. When input is redirected each line is echoed
    /// as "> line" first.</summary>
    public static int RunConsole(string[] args, Func<MauiApp> createApp, TextReader input, TextWriter output, PhoneOptions options = null)
    {
        options ??= new PhoneOptions();
        string data = null;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--data" when i + 1 < args.Length: data = args[++i]; break;
                case "--home" when i + 1 < args.Length: options.Home = args[++i]; break;
                case "--quiet-ms" when i + 1 < args.Length: options.QuietMilliseconds = int.Parse(args[++i]); break;
                default:
                    output.WriteLine("usage: PhoneHost --data DIR [--home DIR] [--quiet-ms N]");
                    return 2;
            }
        }
        if (data == null || !Directory.Exists(data))
        {
            output.WriteLine(data == null ? "usage: PhoneHost --data DIR [--home DIR] [--quiet-ms N]" : "[host] no folder " + data);
            return 2;
        }
        bool echo = ReferenceEquals(input, Console.In) && Console.IsInputRedirected;
        Phone phone;
        try
        {
            phone = Start(data, createApp, options);
        }
        catch (InvalidOperationException ex)
        {
            output.WriteLine("[host] " + ex.Message);
            return 1;
        }
        using var _ = phone;
        output.WriteLine("[host] backend stand-in at " + phone.BaseAddress + " over " + Path.GetFullPath(data));
        output.Write(phone.StartOutput);
        output.Flush();
        string line;
        while ((line = input.ReadLine()) != null)
        {
            if (echo) output.WriteLine("> " + line);
            output.Write(phone.Do(line));
            output.Flush();
            if (phone.HasQuit) break;
        }
        return 0;
    }
}
