// Stand-in for the phone's native views: the window and every page that appears get a handler
// whose MauiContext serves the app's services, as a platform's handlers do. It draws nothing; it
// answers what MAUI waits for from a platform (a navigation stack that is done), and through its
// services it shows the dialogs a page asks for (DisplayAlert, DisplayActionSheet, DisplayPrompt):
// MAUI asks the keyed services "Microsoft.Maui.Controls.DisplayAlert"
// (Func<Page, AlertArguments, Task<bool>>), "...DisplayActionSheet" and "...DisplayPrompt".
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace PhoneHost;

internal sealed class StandInHandler : IViewHandler
{
    private readonly Phone _phone;

    public StandInHandler(Phone phone, IMauiContext context)
    {
        _phone = phone;
        MauiContext = context;
    }

    public object PlatformView { get; } = new object();
    public IElement VirtualView { get; private set; }
    IView IViewHandler.VirtualView => VirtualView as IView;
    public IMauiContext MauiContext { get; private set; }
    public bool HasContainer { get; set; }
    public object ContainerView => null;

    public void SetMauiContext(IMauiContext mauiContext) => MauiContext = mauiContext;

    public void SetVirtualView(IElement view)
    {
        VirtualView = view;
        if (view is Element element && element.Handler != this) element.Handler = this;
    }

    /// <summary>
    /// Empty here, whereas a MAUI handler's UpdateValue runs its property mapper to push the
    /// changed property onto the native view. No property ever reaches a native view, so a page's
    /// look is never rendered.
    /// </summary>
    public void UpdateValue(string property) { }

    /// <summary>
    /// Only three commands get an answer here; a MAUI handler dispatches every command through its
    /// command mapper, and any other command is ignored. "Terminate" and "OpenWindow" only print a
    /// line, so the process and the single window stay as they are.
    /// </summary>
    public void Invoke(string command, object args)
    {
        // A NavigationPage asks its platform to show the new stack and waits to hear it is done.
        if (command == "RequestNavigation" && VirtualView is IStackNavigation stack && args is NavigationRequest request)
            _phone.Ui.Post(() => stack.NavigationFinished(request.NavigationStack));
        else if (VirtualView is IApplication && command == "Terminate")
            _phone.Print("[host] the app closed itself (Application.Quit)");
        else if (VirtualView is IApplication && command == "OpenWindow")
            _phone.Print("[host] the app asked for a second window (a phone has one)");
    }

    public void DisconnectHandler()
    {
        if (VirtualView is Element element && element.Handler == this) element.Handler = null;
        VirtualView = null;
    }

    /// <summary>
    /// Unlike a MAUI handler, which measures its native view, this one returns the constraints
    /// themselves. An unbounded side gets 360 wide or 780 high. For example, an infinite width with
    /// a height of 400 gives 360 by 400, whatever the content.
    /// </summary>
    public Size GetDesiredSize(double widthConstraint, double heightConstraint) => new(
        double.IsInfinity(widthConstraint) ? 360 : widthConstraint,
        double.IsInfinity(heightConstraint) ? 780 : heightConstraint);

    /// <summary>
    /// Empty, unlike MAUI, which places the native view in the given frame; nothing is laid out
    /// here.
    /// </summary>
    public void PlatformArrange(Rect frame) { }
}

/// <summary>The app's services, plus the dialog services a platform registers.</summary>
internal sealed class HostServices : IServiceProvider, IKeyedServiceProvider
{
    public const string AlertKey = "Microsoft.Maui.Controls.DisplayAlert";
    public const string ActionSheetKey = "Microsoft.Maui.Controls.DisplayActionSheet";
    public const string PromptKey = "Microsoft.Maui.Controls.DisplayPrompt";

    private readonly IServiceProvider _inner;
    private readonly Func<Page, AlertArguments, Task<bool>> _alert;
    private readonly Func<Page, ActionSheetArguments, Task<string>> _actionSheet;
    private readonly Func<Page, PromptArguments, Task<string>> _prompt;

    public HostServices(IServiceProvider inner, Dialogs dialogs)
    {
        _inner = inner;
        _alert = dialogs.Alert;
        _actionSheet = dialogs.ActionSheet;
        _prompt = dialogs.Prompt;
    }

    public object GetService(Type serviceType) =>
        serviceType == typeof(IServiceProvider) || serviceType == typeof(IKeyedServiceProvider) ? this : _inner.GetService(serviceType);

    public object GetKeyedService(Type serviceType, object serviceKey)
    {
        if (serviceKey is string key)
        {
            if (key == AlertKey && serviceType.IsInstanceOfType(_alert)) return _alert;
            if (key == ActionSheetKey && serviceType.IsInstanceOfType(_actionSheet)) return _actionSheet;
            if (key == PromptKey && serviceType.IsInstanceOfType(_prompt)) return _prompt;
        }
        return (_inner as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey);
    }

    public object GetRequiredKeyedService(Type serviceType, object serviceKey) =>
        GetKeyedService(serviceType, serviceKey)
        ?? throw new InvalidOperationException("No keyed service " + serviceType + " for " + serviceKey);
}

/// <summary>Dialogs print, then wait for their answer: the next queued answer, else the next input
/// line. One is open at a time; one that opens meanwhile waits its turn (and prints then).</summary>
internal sealed class Dialogs
{
    private readonly Phone _phone;
    private readonly Queue<string> _answers = new();
    private readonly Queue<Pending> _waiting = new();
    private Pending _pending;

    public Dialogs(Phone phone) => _phone = phone;

    public bool IsOpen => _pending != null;

    public void Queue(IEnumerable<string> answers)
    {
        foreach (var a in answers) _answers.Enqueue(a ?? "");
        while (_pending != null && _answers.Count > 0) Answer(_answers.Dequeue());
    }

    public Task<bool> Alert(Page page, AlertArguments args)
    {
        var buttons = args.Accept == null ? new[] { args.Cancel } : new[] { args.Accept, args.Cancel };
        var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        Open(new Pending("the alert", buttons,
            "[alert] " + Text(args.Title) + " | " + Text(args.Message) + " | " + string.Join(" / ", buttons),
            answer =>
            {
                string a = answer.Trim();
                if (args.Accept == null)
                {
                    if (a.Length == 0 || Same(a, args.Cancel) || Same(a, "ok")) { tcs.TrySetResult(false); return true; }
                    return false;
                }
                if (Same(a, args.Accept) || Same(a, "y") || Same(a, "yes")) { tcs.TrySetResult(true); return true; }
                if (Same(a, args.Cancel) || Same(a, "n") || Same(a, "no")) { tcs.TrySetResult(false); return true; }
                return false;
            }));
        return tcs.Task;
    }

    public Task<string> ActionSheet(Page page, ActionSheetArguments args)
    {
        var buttons = new List<string>();
        if (args.Destruction != null) buttons.Add(args.Destruction);
        buttons.AddRange(args.Buttons ?? Enumerable.Empty<string>());
        if (args.Cancel != null) buttons.Add(args.Cancel);
        var tcs = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        Open(new Pending("the action sheet", buttons,
            "[actionsheet] " + Text(args.Title) + " | " + string.Join(" / ", buttons),
            answer =>
            {
                string a = answer.Trim();
                string chosen = buttons.FirstOrDefault(b => Same(a, b));
                if (chosen == null && int.TryParse(a, out int n) && n >= 1 && n <= buttons.Count) chosen = buttons[n - 1];
                if (chosen == null) return false;
                tcs.TrySetResult(chosen);
                return true;
            }));
        return tcs.Task;
    }

    public Task<string> Prompt(Page page, PromptArguments args)
    {
        var tcs = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        Open(new Pending("the prompt", new[] { "any text", args.Cancel },
            "[prompt] " + Text(args.Title) + " | " + Text(args.Message) + " | " + args.Accept + " / " + args.Cancel
                + (string.IsNullOrEmpty(args.InitialValue) ? "" : " | initial: " + args.InitialValue),
            answer =>
            {
                tcs.TrySetResult(Same(answer.Trim(), args.Cancel) ? null : answer);
                return true;
            }));
        return tcs.Task;
    }

    private void Open(Pending pending)
    {
        if (_pending != null) { _waiting.Enqueue(pending); return; }
        Show(pending);
    }

    private void Show(Pending pending)
    {
        _pending = pending;
        _phone.Print(pending.Line);
        if (_answers.Count > 0) Answer(_answers.Dequeue());
    }

    /// <summary>Gives the open dialog its answer; false (and a hint printed) when it does not fit.</summary>
    public bool Answer(string line)
    {
        var pending = _pending;
        if (pending == null) return false;
        _phone.Print("[answer] " + line);
        if (!pending.Take(line))
        {
            _phone.Print("[host] " + pending.What + " waits for one of: " + string.Join(" / ", pending.Buttons));
            return false;
        }
        _pending = null;
        if (_waiting.Count > 0) Show(_waiting.Dequeue());
        return true;
    }

    private static bool Same(string answer, string button) =>
        button != null && string.Equals(answer, button.Trim(), StringComparison.OrdinalIgnoreCase);

    private static string Text(string s) => (s ?? "").Replace("\r", "").Replace("\n", " / ");

    private sealed record Pending(string What, IReadOnlyList<string> Buttons, string Line, Func<string, bool> Take);
}
