// Stand-in for the phone the app runs on (the platform's part of MAUI, and a finger on the screen).
// Phone starts the backend stand-in (Stubs.ApiServer) over a folder of reply files and points the
// app's base address at it, gives MAUI what a platform gives (a UI thread with its dispatcher, the
// Essentials services, handlers for the window and its pages, the dialogs), builds the app's MauiApp,
// creates its window, and then takes commands, one a line, as a person would use the screen:
//   show | type NAME TEXT | tap NAME-or-TEXT [N] | pick NAME INDEX-or-TEXT | check NAME | enter NAME
//   file PATH | back | menu [TEXT] | tab TEXT | requests [all] | quit
// After each command it waits until the app is idle (no queued UI work, no request in flight), and
// returns what was printed. Pages, routes, menus and navigation are the app's own; it opens nothing
// by itself. One phone runs at a time in a process (the app keeps static state); Dispose it before
// the next starts.
using System.Diagnostics;
using System.Reflection;
using System.Text;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Storage;
using Stubs;

namespace PhoneHost;

/// <summary>Options for <see cref="Phone.Start(string, Func{MauiApp}, PhoneOptions)"/>.</summary>
public sealed class PhoneOptions
{
    /// <summary>The phone's own folder (AppDataDirectory, CacheDirectory, Preferences, SecureStorage).
    /// Default: a new folder under the temp dir, deleted on Dispose.</summary>
    public string Home { get; set; }

    /// <summary>Points the app at the backend stand-in. Default: sets the public static field
    /// TELRANOR.Core.Model.Setting.strhttp (found by name, if that assembly is there).</summary>
    public Action<string> SetBaseAddress { get; set; }

    /// <summary>How long everything must stay quiet to count as idle (ms).</summary>
    public int QuietMilliseconds { get; set; } = 150;

    /// <summary>The longest a command waits for the app to become idle.</summary>
    public TimeSpan IdleTimeout { get; set; } = TimeSpan.FromSeconds(30);

    /// <summary>Whether the app's own Console output is taken into the phone's output (as "[console] ...").</summary>
    public bool CaptureConsole { get; set; } = true;
}

public sealed partial class Phone : IDisposable
{
    private static readonly object StartGate = new();
    private static IDisposable _httpWatch;

    private readonly StringBuilder _output = new();
    private readonly object _doGate = new();
    private readonly PhoneOptions _options;
    private readonly bool _ownHome;
    private Dialogs _dialogs;
    private TextWriter _consoleBefore;
    private IServiceScope _scope;
    private MauiContext _context;
    private Window _window;
    private string _nextFile;
    private int _requestsShown;
    private int _clientInFlight;
    private readonly HashSet<object> _requestsInFlight = new();
    private long _lastNetwork;
    private bool _disposed;
    private object _pageShown;
    private readonly HashSet<ShellContent> _failedContent = new();

    /// <summary>The phone that is running in this process, if any.</summary>
    public static Phone Active { get; private set; }

    internal UiThread Ui { get; private set; }
    internal KeyValueFile Preferences { get; private set; }
    internal KeyValueFile SecureStore { get; private set; }
    internal string AppName { get; private set; } = "App";

    /// <summary>The backend stand-in the app talks to.</summary>
    public ApiServer Server { get; private set; }

    /// <summary>"http://127.0.0.1:PORT/", the address the app was pointed at.</summary>
    public string BaseAddress => Server.BaseAddress;

    public string Home { get; }
    public string AppDataDirectory { get; }
    public string CacheDirectory { get; }

    /// <summary>What the phone printed while starting (through the first idle).</summary>
    public string StartOutput { get; private set; }

    /// <summary>The app's MauiApp, its Application and its window.</summary>
    public MauiApp MauiApp { get; private set; }
    public Application Application { get; private set; }
    public Window Window => _window;

    /// <summary>Every request the app sent to the backend stand-in so far.</summary>
    public IReadOnlyList<ApiRequest> Requests => Server.Requests;

    /// <summary>True once `quit` was given.</summary>
    public bool HasQuit { get; private set; }

    /// <summary>True while a dialog waits for its answer (the next line given to Do answers it).</summary>
    public bool DialogOpen => _dialogs?.IsOpen ?? false;

    private Phone(PhoneOptions options)
    {
        _options = options;
        _ownHome = string.IsNullOrEmpty(options.Home);
        Home = Path.GetFullPath(_ownHome ? Path.Combine(Path.GetTempPath(), "phonehost-" + Guid.NewGuid().ToString("N")) : options.Home);
        AppDataDirectory = Path.Combine(Home, "data");
        CacheDirectory = Path.Combine(Home, "cache");
        Directory.CreateDirectory(AppDataDirectory);
        Directory.CreateDirectory(CacheDirectory);
    }

    /// <summary>Starts the backend stand-in over dataDir, the phone, and the app createApp builds;
    /// returns once the app is idle. What starting printed is in <see cref="StartOutput"/>.</summary>
    public static Phone Start(string dataDir, Func<MauiApp> createApp, PhoneOptions options = null)
    {
        ArgumentNullException.ThrowIfNull(createApp);
        options ??= new PhoneOptions();
        // The host waits by blocking threads (the caller, the UI thread in sync-over-async calls):
        // with the pool's few default threads a reply's continuation could wait for a new thread
        // longer than the quiet time, and the app would look idle too early.
        ThreadPool.GetMinThreads(out int workers, out int io);
        ThreadPool.SetMinThreads(Math.Max(workers, 32), Math.Max(io, 32));
        lock (StartGate)
        {
            if (Active != null) throw new InvalidOperationException("A phone is already running in this process; Dispose it first.");
            var phone = new Phone(options);
            Active = phone;
            try
            {
                phone.Boot(dataDir, createApp);
            }
            catch (Exception ex)
            {
                string printed = phone.TakeOutput();
                phone.Dispose();
                throw new InvalidOperationException("The app did not start: " + ex.GetType().FullName + ": " + ex.Message
                    + (printed.Length > 0 ? "\n" + printed : ""), ex);
            }
            return phone;
        }
    }

    private void Boot(string dataDir, Func<MauiApp> createApp)
    {
        Preferences = new KeyValueFile(Path.Combine(Home, "preferences.json"));
        SecureStore = new KeyValueFile(Path.Combine(Home, "securestorage.json"));

        Server = new ApiServer(dataDir ?? Path.Combine(Home, "no-data"));
        string baseAddress = Server.Start();
        (_options.SetBaseAddress ?? SetTelranorBaseAddress)(baseAddress);

        if (_options.CaptureConsole)
        {
            _consoleBefore = Console.Out;
            Console.SetOut(new ConsoleCapture(this, _consoleBefore));
        }

        _dialogs = new Dialogs(this);
        Ui = new UiThread(ex => PrintException(ex));
        Platform.Install();
        WatchHttp();
        DispatcherProvider.SetCurrent(UiDispatcherProvider.Instance);
        TaskScheduler.UnobservedTaskException -= OnUnobserved;
        TaskScheduler.UnobservedTaskException += OnUnobserved;

        Ui.Invoke(() =>
        {
            ResetMauiStatics();
            MauiApp = createApp();
            var services = MauiApp.Services;
            IPlatformApplication.Current = new HostApplication(services);
            var app = services.GetRequiredService<IApplication>();
            Application = app as Application;
            AppName = app.GetType().Assembly.GetName().Name;
            ((HostApplication)IPlatformApplication.Current).Application = app;

            _scope = services.CreateScope();
            _context = new MauiContext(new HostServices(_scope.ServiceProvider, _dialogs));
            foreach (var init in _scope.ServiceProvider.GetServices<IMauiInitializeScopedService>())
                init.Initialize(_scope.ServiceProvider);
            if (app is Element appElement) Attach(appElement);

            var window = app.CreateWindow(new ActivationState(_context)) as Window
                ?? throw new InvalidOperationException("The app's CreateWindow gave no Microsoft.Maui.Controls.Window.");
            _window = window;
            Attach(window);
            window.DescendantAdded += (s, e) => { if (e.Element is Page p) Attach(p); };
            window.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Window.Page) && window.Page != null) Attach(window.Page); };
            if (window.Page != null) Attach(window.Page);
            Sweep();
            Guard(((IWindow)window).Created);
            Guard(((IWindow)window).Activated);
        });
        WaitIdle();
        OnUiWithin(() =>
        {
            var page = CurrentPage();
            _pageShown = page;
            Print(Screen.PageLine(page));
        });
        StartOutput = TakeOutput();
    }

    /// <summary>Runs app code on the UI thread; what escapes it is printed and the host goes on.</summary>
    private void Guard(Action action)
    {
        try { action(); }
        catch (Exception ex) { PrintException(ex); }
    }

    /// <summary>The default way to point the app at the backend stand-in: TELRANOR.Core.Model.Setting.strhttp.</summary>
    private void SetTelranorBaseAddress(string baseAddress)
    {
        var setting = Type.GetType("TELRANOR.Core.Model.Setting, TELRANOR.Core");
        var field = setting?.GetField("strhttp", BindingFlags.Public | BindingFlags.Static);
        if (field == null || field.FieldType != typeof(string))
        {
            Print("[host] the app's base address was not set: no public static TELRANOR.Core.Model.Setting.strhttp (give PhoneOptions.SetBaseAddress)");
            return;
        }
        field.SetValue(null, baseAddress);
    }

    /// <summary>What an earlier phone left in MAUI's statics goes before the next app starts.</summary>
    private static void ResetMauiStatics()
    {
        Application.Current = null;
        IPlatformApplication.Current = null;
        typeof(Routing).GetMethod("Clear", BindingFlags.NonPublic | BindingFlags.Static)?.Invoke(null, null);
    }

    /// <summary>Gives an element (the window, a page) its stand-in handler, as a platform does when it shows it.</summary>
    internal void Attach(Element element)
    {
        if (element == null || element.Handler != null || _context == null) return;
        var handler = new StandInHandler(this, _context);
        element.Handler = handler;
    }

    private sealed class HostApplication : IPlatformApplication
    {
        public HostApplication(IServiceProvider services) => Services = services;
        public IServiceProvider Services { get; }
        public IApplication Application { get; set; }
    }

    // ---- commands ---------------------------------------------------------------------------

    /// <summary>Runs one command line (or answers the open dialog with it), waits until the app is
    /// idle and returns what was printed.</summary>
    public string Do(string line)
    {
        if (_disposed) throw new ObjectDisposedException(nameof(Phone));
        line ??= "";
        lock (_doGate)
        {
            bool ran = _dialogs.IsOpen
                ? OnUiWithin(() => _dialogs.Answer(line))
                : OnUiWithin(() => Guard(() => Execute(line)));
            if (HasQuit || !ran) return TakeOutput();
            if (!WaitIdle()) return TakeOutput();
            OnUiWithin(() =>
            {
                var page = CurrentPage();
                if (!ReferenceEquals(page, _pageShown))
                {
                    _pageShown = page;
                    Print(Screen.PageLine(page));
                }
            });
            return TakeOutput();
        }
    }

    /// <summary>Runs an action on the UI thread, unless that thread stays blocked (the app hangs).</summary>
    private bool OnUiWithin(Action action)
    {
        var done = new ManualResetEventSlim();
        Exception error = null;
        if (Ui.IsCurrent) { action(); return true; }
        Ui.Post(() =>
        {
            try { action(); }
            catch (Exception ex) { error = ex; }
            finally { done.Set(); }
        });
        if (!done.Wait(_options.IdleTimeout))
        {
            Print("[host] the app does not respond (its UI thread is blocked)");
            return false;
        }
        if (error != null) PrintException(error);
        return true;
    }

    /// <summary>Answers for the dialogs to come, taken in order as each one opens (an open one takes
    /// the first at once).</summary>
    public void Answer(params string[] answers) => OnUiWithin(() => _dialogs.Queue(answers));

    /// <summary>Runs code on the phone's UI thread (for tests that look at the app's objects).</summary>
    public T OnUi<T>(Func<T> func) => Ui.Invoke(func);

    /// <summary>The page the user sees (a modal page, the top of a navigation stack, the current tab).</summary>
    public Page CurrentPage() => Ui.IsCurrent ? Screen.CurrentPage(_window) : Ui.Invoke(() => Screen.CurrentPage(_window));

    private void Execute(string line)
    {
        string trimmed = line.Trim();
        if (trimmed.Length == 0) return;
        int space = trimmed.IndexOf(' ');
        string verb = (space < 0 ? trimmed : trimmed.Substring(0, space)).ToLowerInvariant();
        string rest = space < 0 ? "" : trimmed.Substring(space + 1).Trim();
        var screen = new Screen(this);
        switch (verb)
        {
            case "show": screen.Show(); break;
            case "type": screen.Type(rest); break;
            case "tap": screen.Tap(rest); break;
            case "pick": screen.Pick(rest); break;
            case "check": screen.Check(rest); break;
            case "enter": screen.Enter(rest); break;
            case "back": Back(); break;
            case "menu": screen.Menu(rest); break;
            case "tab": screen.Tab(rest); break;
            case "file": NextFile(rest); break;
            case "requests": PrintRequests(rest.Equals("all", StringComparison.OrdinalIgnoreCase)); break;
            case "quit": case "exit": HasQuit = true; Print("[host] bye"); break;
            default: Print("[host] unknown command: " + verb + " (show, type, tap, pick, check, enter, file, back, menu, tab, requests, quit)"); break;
        }
    }

    private void NextFile(string path)
    {
        if (path.Length == 0) { _nextFile = null; Print("[host] no file for the next picker"); return; }
        string full = Path.GetFullPath(path.Trim('"'));
        _nextFile = full;
        Print("[host] next picked file: " + full + (File.Exists(full) ? "" : " (no such file)"));
    }

    internal FileResult TakeFile(string picker)
    {
        string file = _nextFile;
        _nextFile = null;
        Print("[picker] " + picker + " -> " + (file ?? "cancelled"));
        return file == null ? null : new FileResult(file);
    }

    private void Back()
    {
        var window = _window;
        if (window.Navigation.ModalStack.Count > 0)
        {
            var top = window.Navigation.ModalStack[^1];
            if (top.SendBackButtonPressed()) return;
            _ = Run(() => window.Navigation.PopModalAsync());
            return;
        }
        if (!((IWindow)window).BackButtonClicked())
            Print("[host] back: nothing to go back to (the app would close)");
    }

    /// <summary>Runs an async action of the host on the UI thread; what it throws is printed.</summary>
    internal async Task Run(Func<Task> action)
    {
        try { await action(); }
        catch (Exception ex) { PrintException(ex); }
    }

    private void PrintRequests(bool all)
    {
        var requests = Server.Requests;
        int from = all ? 0 : Math.Min(_requestsShown, requests.Count);
        Print("[requests] " + (requests.Count - from) + (all ? "" : " new") + " of " + requests.Count);
        for (int i = from; i < requests.Count; i++)
        {
            var r = requests[i];
            Print("  " + r.Number + " " + r.Method + " " + r.PathAndQuery + " -> " + r.Status);
            if (!string.IsNullOrEmpty(r.Body)) Print("    body: " + r.Body.Replace("\r", "").Replace("\n", "\\n"));
        }
        _requestsShown = requests.Count;
    }

    // ---- idle ----------------------------------------------------------------------------------

    /// <summary>Waits until the app is idle; false when it is still busy at the timeout.</summary>
    private bool WaitIdle()
    {
        var deadline = Stopwatch.StartNew();
        int quiet = Math.Max(20, _options.QuietMilliseconds);
        while (true)
        {
            if (deadline.Elapsed > _options.IdleTimeout)
            {
                Print("[host] the app was still busy after " + (int)_options.IdleTimeout.TotalSeconds + " s");
                return false;
            }
            if (!IsQuiet(quiet))
            {
                Thread.Sleep(10);
                continue;
            }
            // The platform's part once the app is quiet: handlers for new pages, the shown tab's page.
            bool changed = false;
            if (!OnUiWithin(() => changed = Sweep())) return false;
            if (!changed && IsQuiet(0)) return true;
        }
    }

    private bool IsQuiet(int forMs)
    {
        if (!Ui.IsQuiet || Server.InFlight > 0 || Volatile.Read(ref _clientInFlight) > 0) return false;
        long network = Environment.TickCount64 - Interlocked.Read(ref _lastNetwork);
        return Ui.QuietFor >= forMs && network >= forMs;
    }

    /// <summary>Does what a platform does for what is on screen; true when it changed something.</summary>
    private bool Sweep()
    {
        if (_window == null) return false;
        bool changed = false;
        foreach (var page in Screen.PagesOf(_window))
        {
            if (page.Handler == null)
            {
                Attach(page);
                changed = true;
            }
        }
        // A Shell shows the page of its current content: the platform creates it from the ContentTemplate.
        if (Screen.ShownShell(_window) is Shell shell && shell.CurrentItem?.CurrentItem?.CurrentItem is ShellContent content
            && ((IShellContentController)content).Page == null && !_failedContent.Contains(content))
        {
            try
            {
                ((IShellContentController)content).GetOrCreateContent();
            }
            catch (Exception ex)
            {
                _failedContent.Add(content);
                PrintException(ex);
            }
            changed = true;
        }
        return changed;
    }

    private void WatchHttp()
    {
        lock (StartGate)
        {
            _httpWatch ??= DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
        }
    }

    private sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                listener.Subscribe(this, (name, _, _) => name.StartsWith("System.Net.Http.HttpRequestOut", StringComparison.Ordinal));
        }

        public void OnNext(KeyValuePair<string, object> e)
        {
            var phone = Active;
            if (phone == null) return;
            // Counted per request, so a request that an earlier phone started and that ends now
            // (an error log sent as a test ends) does not count against this phone.
            object request = e.Value?.GetType().GetProperty("Request")?.GetValue(e.Value);
            lock (phone._requestsInFlight)
            {
                if (e.Key.EndsWith(".Start", StringComparison.Ordinal)) phone._requestsInFlight.Add(request);
                else if (e.Key.EndsWith(".Stop", StringComparison.Ordinal)) phone._requestsInFlight.Remove(request);
                phone._clientInFlight = phone._requestsInFlight.Count;
            }
            Interlocked.Exchange(ref phone._lastNetwork, Environment.TickCount64);
        }

        public void OnCompleted() { }
        public void OnError(Exception error) { }
    }

    // ---- output --------------------------------------------------------------------------------

    /// <summary>Prints one line to the phone's output.</summary>
    public void Print(string line)
    {
        lock (_output) _output.Append(line).Append('\n');
    }

    private string TakeOutput()
    {
        lock (_output)
        {
            string s = _output.ToString();
            _output.Clear();
            return s;
        }
    }

    internal void PrintException(Exception ex)
    {
        while (ex is AggregateException { InnerExceptions.Count: 1 } agg) ex = agg.InnerException;
        if (ex is TargetInvocationException { InnerException: not null } tie) ex = tie.InnerException;
        var sb = new StringBuilder("[exception] " + ex.GetType().FullName + ": " + ex.Message);
        string where = new StackTrace(ex, false).GetFrames()?.Select(f => f.GetMethod())
            .Where(m => m?.DeclaringType != null)
            .Select(MethodName)
            .FirstOrDefault();
        if (where != null) sb.Append(" (at " + where + ")");
        for (var inner = ex.InnerException; inner != null; inner = inner.InnerException)
            sb.Append("\n  inner: " + inner.GetType().FullName + ": " + inner.Message);
        Print(sb.ToString());
    }

    /// <summary>"Namespace.Type.Method", also for async methods and lambdas (not their compiler names).</summary>
    private static string MethodName(MethodBase m)
    {
        var type = m.DeclaringType;
        string name = m.Name;
        while (type.DeclaringType != null && type.Name.StartsWith('<'))
        {
            if (name == "MoveNext" && type.Name.IndexOf('>') > 1) name = type.Name.Substring(1, type.Name.IndexOf('>') - 1);
            type = type.DeclaringType;
        }
        if (name.StartsWith('<') && name.IndexOf('>') > 1) name = name.Substring(1, name.IndexOf('>') - 1);
        return type.FullName + "." + name;
    }

    private void OnUnobserved(object sender, UnobservedTaskExceptionEventArgs e)
    {
        if (Active != this) return;
        e.SetObserved();
        Print("[exception] (unobserved task)");
        PrintException(e.Exception);
    }

    /// <summary>The app's Console output (what runs on the UI thread) goes to the phone's output;
    /// other threads' (a test's own) goes where it went before.</summary>
    private sealed class ConsoleCapture : TextWriter
    {
        private readonly Phone _phone;
        private readonly TextWriter _before;
        private readonly StringBuilder _line = new();
        public ConsoleCapture(Phone phone, TextWriter before)
        {
            _phone = phone;
            _before = before;
        }
        public override Encoding Encoding => Encoding.UTF8;

        public override void Write(char value)
        {
            if (_phone.Ui == null || !_phone.Ui.IsCurrent)
            {
                _before.Write(value);
                return;
            }
            lock (_line)
            {
                if (value == '\n')
                {
                    _phone.Print("[console] " + _line.ToString().TrimEnd('\r'));
                    _line.Clear();
                }
                else _line.Append(value);
            }
        }

        public override void Write(string value)
        {
            if (value == null) return;
            if (_phone.Ui == null || !_phone.Ui.IsCurrent) { _before.Write(value); return; }
            foreach (char c in value) Write(c);
        }

        public override void Flush() => _before.Flush();
    }

    // ---- end -----------------------------------------------------------------------------------

    public void Dispose()
    {
        if (_disposed) return;
        _disposed = true;
        try
        {
            if (Ui != null && _window != null)
            {
                OnUiWithin(() =>
                {
                    Guard(((IWindow)_window).Deactivated);
                    Guard(((IWindow)_window).Stopped);
                    Guard(((IWindow)_window).Destroying);
                });
            }
            if (Ui != null)
            {
                OnUiWithin(() =>
                {
                    ResetMauiStatics();
                    _scope?.Dispose();
                    (MauiApp as IDisposable)?.Dispose();
                });
            }
        }
        catch (Exception) { }
        finally
        {
            Ui?.Dispose();
            Server?.Dispose();
            if (_consoleBefore != null) Console.SetOut(_consoleBefore);
            lock (StartGate)
            {
                if (Active == this) Active = null;
            }
            TaskScheduler.UnobservedTaskException -= OnUnobserved;
            if (_ownHome)
            {
                try { Directory.Delete(Home, true); } catch { }
            }
        }
    }
}
