// Stand-in for the phone's UI thread and its dispatcher (what a MAUI platform gives through
// DispatcherProvider and MainThread): one thread of the host runs every piece of UI work, posted
// work and async continuations, one at a time, in order.
using System.Collections.Concurrent;
using Microsoft.Maui.Dispatching;

namespace PhoneHost;

internal sealed class UiThread : IDisposable
{
    private readonly BlockingCollection<Action> _queue = new();
    private readonly Thread _thread;
    private readonly Action<Exception> _onError;
    private volatile bool _busy;
    private long _lastActivity;
    private int _delayedDueSoon;

    public UiThread(Action<Exception> onError)
    {
        _onError = onError;
        Dispatcher = new UiDispatcher(this);
        SyncContext = new UiSynchronizationContext(this);
        _thread = new Thread(Loop) { IsBackground = true, Name = "PhoneHost UI" };
        _thread.Start();
    }

    public UiDispatcher Dispatcher { get; }
    public SynchronizationContext SyncContext { get; }
    public bool IsCurrent => Thread.CurrentThread == _thread;

    /// <summary>No work queued, none running, no delayed work due within a second.</summary>
    public bool IsQuiet => _queue.Count == 0 && !_busy && Volatile.Read(ref _delayedDueSoon) == 0;

    /// <summary>Milliseconds since work was last posted or finished.</summary>
    public long QuietFor => Environment.TickCount64 - Interlocked.Read(ref _lastActivity);

    public void Post(Action action)
    {
        Touch();
        if (!_queue.IsAddingCompleted)
        {
            try { _queue.Add(action); } catch (InvalidOperationException) { }
        }
    }

    public void PostDelayed(TimeSpan delay, Action action)
    {
        bool soon = delay <= TimeSpan.FromSeconds(1);
        if (soon) Interlocked.Increment(ref _delayedDueSoon);
        Timer timer = null;
        timer = new Timer(_ =>
        {
            timer?.Dispose();
            Post(action);
            if (soon) Interlocked.Decrement(ref _delayedDueSoon);
        }, null, delay < TimeSpan.Zero ? TimeSpan.Zero : delay, Timeout.InfiniteTimeSpan);
    }

    /// <summary>Runs func on the UI thread and waits for it (not for what it starts).</summary>
    public T Invoke<T>(Func<T> func)
    {
        if (IsCurrent) return func();
        var done = new ManualResetEventSlim();
        T result = default;
        Exception error = null;
        Post(() =>
        {
            try { result = func(); }
            catch (Exception ex) { error = ex; }
            finally { done.Set(); }
        });
        done.Wait();
        if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        return result;
    }

    public void Invoke(Action action) => Invoke(() => { action(); return 0; });

    private void Touch() => Interlocked.Exchange(ref _lastActivity, Environment.TickCount64);

    private void Loop()
    {
        SynchronizationContext.SetSynchronizationContext(SyncContext);
        foreach (var action in _queue.GetConsumingEnumerable())
        {
            _busy = true;
            try
            {
                action();
            }
            catch (Exception ex)
            {
                try { _onError(ex); } catch { }
            }
            finally
            {
                Touch();
                _busy = false;
            }
        }
    }

    public void Dispose()
    {
        _queue.CompleteAdding();
        if (!IsCurrent) _thread.Join(TimeSpan.FromSeconds(5));
    }
}

/// <summary>Async continuations of the UI thread come back to it, through the same queue.</summary>
internal sealed class UiSynchronizationContext : SynchronizationContext
{
    private readonly UiThread _ui;
    public UiSynchronizationContext(UiThread ui) => _ui = ui;

    public override void Post(SendOrPostCallback d, object state) => _ui.Post(() => d(state));

    public override void Send(SendOrPostCallback d, object state) => _ui.Invoke(() => d(state));

    public override SynchronizationContext CreateCopy() => this;
}

internal sealed class UiDispatcher : IDispatcher
{
    private readonly UiThread _ui;
    public UiDispatcher(UiThread ui) => _ui = ui;

    public bool IsDispatchRequired => !_ui.IsCurrent;

    public bool Dispatch(Action action)
    {
        _ui.Post(action);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        _ui.PostDelayed(delay, action);
        return true;
    }

    public IDispatcherTimer CreateTimer() => new UiDispatcherTimer(_ui);
}

internal sealed class UiDispatcherTimer : IDispatcherTimer
{
    private readonly UiThread _ui;
    private Timer _timer;

    public UiDispatcherTimer(UiThread ui) => _ui = ui;

    public TimeSpan Interval { get; set; }
    public bool IsRepeating { get; set; } = true;
    public bool IsRunning { get; private set; }
    public event EventHandler Tick;

    public void Start()
    {
        if (IsRunning) return;
        IsRunning = true;
        var period = Interval <= TimeSpan.Zero ? TimeSpan.FromMilliseconds(1) : Interval;
        _timer = new Timer(_ => _ui.Post(() =>
        {
            if (!IsRunning) return;
            if (!IsRepeating) Stop();
            Tick?.Invoke(this, EventArgs.Empty);
        }), null, period, IsRepeating ? period : Timeout.InfiniteTimeSpan);
    }

    public void Stop()
    {
        IsRunning = false;
        _timer?.Dispose();
        _timer = null;
    }
}

/// <summary>Every thread of the process gets the one UI dispatcher of the running phone.</summary>
internal sealed class UiDispatcherProvider : IDispatcherProvider
{
    public static readonly UiDispatcherProvider Instance = new();
    /// <summary>
    /// Unlike MAUI, where a thread without a dispatcher of its own gets null, here every thread
    /// gets the active phone's dispatcher; the result is null only while no phone is active.
    /// </summary>
    public IDispatcher GetForCurrentThread() => Phone.Active?.Ui.Dispatcher;
}
