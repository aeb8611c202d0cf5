// Stand-ins for the phone's platform services that MAUI's Essentials ask for (Preferences,
// SecureStorage, FileSystem, Connectivity, DeviceInfo, DeviceDisplay, AppInfo, Launcher, Browser,
// Share, PhoneDialer, Email, MediaPicker, FilePicker, TextToSpeech, Permissions, MainThread). On plain
// net10.0 each of these throws NotImplementedInReferenceAssembly until a platform sets it; their
// SetDefault/SetCurrent are internal, so they are set here by reflection, once per process, and each
// forwards to the phone that is running. Those that would open something outside the app print what
// they were asked instead.
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using HarmonyLib;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace PhoneHost;

internal static class Platform
{
    private static readonly object Gate = new();
    private static bool _installed;

    /// <summary>Sets every stand-in into MAUI (once per process).</summary>
    public static void Install()
    {
        lock (Gate)
        {
            if (_installed) return;
            var s = new Services();
            Set(typeof(Preferences), typeof(IPreferences), s);
            Set(typeof(SecureStorage), typeof(ISecureStorage), s);
            Set(typeof(FileSystem), typeof(IFileSystem), s);
            Set(typeof(Connectivity), typeof(IConnectivity), s);
            Set(typeof(DeviceInfo), typeof(IDeviceInfo), s);
            Set(typeof(DeviceDisplay), typeof(IDeviceDisplay), s);
            Set(typeof(AppInfo), typeof(IAppInfo), s);
            Set(typeof(Launcher), typeof(ILauncher), s);
            Set(typeof(Browser), typeof(IBrowser), s);
            Set(typeof(Share), typeof(IShare), s);
            Set(typeof(PhoneDialer), typeof(IPhoneDialer), s);
            Set(typeof(Email), typeof(IEmail), s);
            Set(typeof(MediaPicker), typeof(IMediaPicker), s);
            Set(typeof(FilePicker), typeof(IFilePicker), s);
            Set(typeof(TextToSpeech), typeof(ITextToSpeech), s);

            // MainThread.SetCustomImplementation(Func<bool> isMainThread, Action<Action> beginInvoke) is internal.
            var custom = typeof(MainThread).GetMethod("SetCustomImplementation", BindingFlags.NonPublic | BindingFlags.Static)
                ?? throw new MissingMethodException("MainThread.SetCustomImplementation");
            custom.Invoke(null, new object[]
            {
                new Func<bool>(() => Phone.Active?.Ui.IsCurrent ?? false),
                new Action<Action>(a => (Phone.Active ?? throw new InvalidOperationException("no phone is running")).Ui.Post(a)),
            });

            // A platform's font service: XAML's named font sizes (FontSize="Medium") ask it for the value.
            DependencyService.Register<Microsoft.Maui.Controls.Internals.IFontNamedSizeService, FontNamedSizes>();

            Patches.Apply();
            _installed = true;
        }
    }

    private static void Set(Type holder, Type contract, object impl)
    {
        var method = holder.GetMethods(BindingFlags.NonPublic | BindingFlags.Static)
            .FirstOrDefault(m => (m.Name == "SetDefault" || m.Name == "SetCurrent")
                && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == contract)
            ?? throw new MissingMethodException(holder.FullName + ".SetDefault/SetCurrent(" + contract.Name + ")");
        method.Invoke(null, new[] { impl });
    }

    /// <summary>The named font sizes a phone gives (points; Default, Small and the rest as on Android).</summary>
    private sealed class FontNamedSizes : Microsoft.Maui.Controls.Internals.IFontNamedSizeService
    {
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 17, NamedSize.Large => 22,
            NamedSize.Body => 16, NamedSize.Header => 96, NamedSize.Title => 24, NamedSize.Subtitle => 16, NamedSize.Caption => 12,
            _ => 14,
        };
    }

    private static Phone P => Phone.Active ?? throw new InvalidOperationException("no phone is running");

    /// <summary>One object serves every Essentials contract, always for the running phone.</summary>
    private sealed class Services : IPreferences, ISecureStorage, IFileSystem, IConnectivity, IDeviceInfo, IDeviceDisplay,
        IAppInfo, ILauncher, IBrowser, IShare, IPhoneDialer, IEmail, IMediaPicker, IFilePicker, ITextToSpeech
    {
        // Preferences
        public bool ContainsKey(string key, string sharedName) => P.Preferences.Contains(Key(key, sharedName));
        public void Remove(string key, string sharedName) => P.Preferences.Remove(Key(key, sharedName));
        public void Clear(string sharedName) => P.Preferences.Clear(k => k.StartsWith((sharedName ?? "") + "\u0001"));
        public void Set<T>(string key, T value, string sharedName)
        {
            if (value == null) { Remove(key, sharedName); return; }
            P.Preferences.Set(Key(key, sharedName), ToText(value));
        }
        public T Get<T>(string key, T defaultValue, string sharedName)
        {
            string text = P.Preferences.Get(Key(key, sharedName));
            if (text == null) return defaultValue;
            try { return FromText<T>(text); } catch { return defaultValue; }
        }
        private static string Key(string key, string sharedName) => (sharedName ?? "") + "\u0001" + key;

        private static string ToText<T>(T value) => value switch
        {
            DateTime d => d.ToBinary().ToString(CultureInfo.InvariantCulture),
            DateTimeOffset o => o.ToString("O", CultureInfo.InvariantCulture),
            IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
            _ => value.ToString(),
        };
        private static T FromText<T>(string text)
        {
            var t = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            object v = t == typeof(string) ? text
                : t == typeof(DateTime) ? DateTime.FromBinary(long.Parse(text, CultureInfo.InvariantCulture))
                : t == typeof(DateTimeOffset) ? DateTimeOffset.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
                : Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
            return (T)v;
        }

        // SecureStorage
        public Task<string> GetAsync(string key) => Task.FromResult(P.SecureStore.Get(key));
        public Task SetAsync(string key, string value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            P.SecureStore.Set(key, value);
            return Task.CompletedTask;
        }
        public bool Remove(string key) => P.SecureStore.Remove(key);
        public void RemoveAll() => P.SecureStore.Clear(_ => true);

        // FileSystem
        public string CacheDirectory => P.CacheDirectory;
        public string AppDataDirectory => P.AppDataDirectory;
        public Task<Stream> OpenAppPackageFileAsync(string filename)
        {
            string path = PackageFile(filename) ?? throw new FileNotFoundException("The app package has no file " + filename, filename);
            return Task.FromResult<Stream>(File.OpenRead(path));
        }
        public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(PackageFile(filename) != null);
        private static string PackageFile(string filename)
        {
            foreach (var dir in new[] { AppContext.BaseDirectory, Path.Combine(AppContext.BaseDirectory, "Resources", "Raw") })
            {
                string path = Path.Combine(dir, filename.Replace('\\', '/'));
                if (File.Exists(path)) return path;
            }
            return null;
        }

        // Connectivity: the phone is on Wi-Fi with internet.
        public IEnumerable<ConnectionProfile> ConnectionProfiles => new[] { ConnectionProfile.WiFi };
        /// <summary>
        /// This is a fixed answer. The real Connectivity reads the device's current network, so it
        /// can also report no access.
        /// </summary>
        public NetworkAccess NetworkAccess => NetworkAccess.Internet;
        /// <summary>
        /// Handlers are dropped, so ConnectivityChanged never fires here. On a device it fires when
        /// the network comes or goes.
        /// </summary>
        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }

        // DeviceInfo: an Android phone (the platform the app ships for).
        public string Model => "PhoneHost";
        public string Manufacturer => "PhoneHost";
        public string Name => "PhoneHost";
        /// <summary>
        /// These are fixed answers, so code that branches on the OS version or platform always sees
        /// Android 14 here, whatever machine runs it.
        /// </summary>
        public string VersionString => "14";
        public Version Version => new(14, 0);
        public DevicePlatform Platform => DevicePlatform.Android;
        public DeviceIdiom Idiom => DeviceIdiom.Phone;
        public DeviceType DeviceType => DeviceType.Virtual;

        // DeviceDisplay
        public bool KeepScreenOn { get; set; }
        public DisplayInfo MainDisplayInfo => new(1080, 2340, 2.75, DisplayOrientation.Portrait, DisplayRotation.Rotation0, 60);
        /// <summary>
        /// As with ConnectivityChanged, handlers are dropped, so a display change or rotation is
        /// never reported.
        /// </summary>
        public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }

        // AppInfo
        public string PackageName => P.AppName;
        string IAppInfo.Name => P.AppName;
        string IAppInfo.VersionString => "1.0";
        Version IAppInfo.Version => new(1, 0);
        public string BuildString => "1";
        /// <summary>
        /// This is always Light, whereas on a device RequestedTheme follows the system's light or
        /// dark setting.
        /// </summary>
        public AppTheme RequestedTheme => AppTheme.Light;
        public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
        public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
        public void ShowSettingsUI() => P.Print("[settings] app settings");

        // Launcher
        public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);
        /// <summary>
        /// No app is opened and every URI is taken: the request is printed and true returned. On a
        /// device, OpenAsync and CanOpenAsync can return false when no app handles the URI.
        /// </summary>
        public Task<bool> OpenAsync(Uri uri)
        {
            P.Print("[launcher] " + uri.OriginalString);
            return Task.FromResult(true);
        }
        public Task<bool> OpenAsync(OpenFileRequest request)
        {
            P.Print("[launcher] file " + request.File?.FullPath + (string.IsNullOrEmpty(request.Title) ? "" : " | " + request.Title));
            return Task.FromResult(true);
        }
        public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);

        // Browser
        public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
        {
            P.Print("[browser] " + uri.OriginalString);
            return Task.FromResult(true);
        }

        // Share
        public Task RequestAsync(ShareTextRequest request)
        {
            P.Print("[share] " + Join(request.Title, request.Subject, request.Text, request.Uri));
            return Task.CompletedTask;
        }
        public Task RequestAsync(ShareFileRequest request)
        {
            P.Print("[share] " + Join(request.Title, request.File?.FullPath));
            return Task.CompletedTask;
        }
        public Task RequestAsync(ShareMultipleFilesRequest request)
        {
            P.Print("[share] " + Join(new[] { request.Title }.Concat(request.Files?.Select(f => f.FullPath) ?? Enumerable.Empty<string>()).ToArray()));
            return Task.CompletedTask;
        }
        private static string Join(params string[] parts) => string.Join(" | ", parts.Where(p => !string.IsNullOrEmpty(p)));

        // PhoneDialer
        public bool IsSupported => true;
        public void Open(string number) => P.Print("[dialer] " + number);

        // Email
        public bool IsComposeSupported => true;
        public Task ComposeAsync(EmailMessage message)
        {
            P.Print("[email] " + Join(string.Join(", ", message?.To ?? new List<string>()), message?.Subject, message?.Body));
            return Task.CompletedTask;
        }

        // MediaPicker / FilePicker: the file of the last `file PATH` command, once; else cancelled (null).
        public bool IsCaptureSupported => true;
        /// <summary>
        /// The picker options are ignored here, so PickOptions.FileTypes filters nothing. A null
        /// result is how the real pickers report a cancelled pick.
        /// </summary>
        public Task<FileResult> PickPhotoAsync(MediaPickerOptions options) => Task.FromResult(P.TakeFile("PickPhotoAsync"));
        public Task<List<FileResult>> PickPhotosAsync(MediaPickerOptions options) => Task.FromResult(Many(P.TakeFile("PickPhotosAsync")).ToList());
        public Task<FileResult> CapturePhotoAsync(MediaPickerOptions options) => Task.FromResult(P.TakeFile("CapturePhotoAsync"));
        public Task<FileResult> PickVideoAsync(MediaPickerOptions options) => Task.FromResult(P.TakeFile("PickVideoAsync"));
        public Task<List<FileResult>> PickVideosAsync(MediaPickerOptions options) => Task.FromResult(Many(P.TakeFile("PickVideosAsync")).ToList());
        public Task<FileResult> CaptureVideoAsync(MediaPickerOptions options) => Task.FromResult(P.TakeFile("CaptureVideoAsync"));
        public Task<FileResult> PickAsync(PickOptions options) => Task.FromResult(P.TakeFile("FilePicker.PickAsync"));
        public Task<IEnumerable<FileResult>> PickMultipleAsync(PickOptions options) => Task.FromResult(Many(P.TakeFile("FilePicker.PickMultipleAsync")));
        private static IEnumerable<FileResult> Many(FileResult one) => one == null ? Array.Empty<FileResult>() : new[] { one };

        // TextToSpeech
        public Task<IEnumerable<Locale>> GetLocalesAsync() => Task.FromResult<IEnumerable<Locale>>(Array.Empty<Locale>());
        /// <summary>
        /// This completes at once after printing, and the options and cancelToken are unused. A
        /// device's SpeakAsync completes only when speech ends and can be cancelled.
        /// </summary>
        public Task SpeakAsync(string text, SpeechOptions options = null, CancellationToken cancelToken = default)
        {
            P.Print("[speech] " + text);
            return Task.CompletedTask;
        }
    }

    /// <summary>What has no setter at all is patched in place (Harmony): permissions are granted, a
    /// picker takes any file type, and a picked file opens from its path, as on a phone.</summary>
    private static class Patches
    {
        public static void Apply()
        {
            var harmony = new Harmony("PhoneHost.Platform");
            var permissionTypes = typeof(Permissions).GetNestedTypes()
                .Where(t => typeof(Permissions.BasePermission).IsAssignableFrom(t)).ToList();
            foreach (var t in permissionTypes)
            {
                Patch(harmony, t, "CheckStatusAsync", nameof(Granted));
                Patch(harmony, t, "RequestAsync", nameof(Granted));
                Patch(harmony, t, "ShouldShowRationale", nameof(NoRationale));
                // EnsureDeclared is skipped, so a permission missing from the app manifest goes
                // unnoticed here. On Android it throws a PermissionException.
                Patch(harmony, t, "EnsureDeclared", nameof(Skip));
            }
            Patch(harmony, typeof(FileBase), "PlatformOpenReadAsync", nameof(OpenRead));
            Patch(harmony, typeof(FileBase), "PlatformGetContentType", nameof(ContentType));
            Patch(harmony, typeof(FileBase), "PlatformInit", nameof(Skip));
            foreach (var name in new[] { "Image", "Png", "Jpeg", "Video", "Pdf" })
                Patch(harmony, typeof(FilePickerFileType), "Platform" + name + "FileType", nameof(AnyFileType));
        }

        private static void Patch(Harmony harmony, Type type, string method, string prefix)
        {
            var target = type.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
            if (target == null || target.IsAbstract) return;
            harmony.Patch(target, prefix: new HarmonyMethod(typeof(Patches).GetMethod(prefix, BindingFlags.NonPublic | BindingFlags.Static)));
        }

        /// <summary>
        /// Every permission checks and requests as Granted with no prompt, whereas on a device
        /// RequestAsync may show a dialog and return Denied.
        /// </summary>
        private static bool Granted(ref Task<PermissionStatus> __result)
        {
            __result = Task.FromResult(PermissionStatus.Granted);
            return false;
        }

        private static bool NoRationale(ref bool __result)
        {
            __result = false;
            return false;
        }

        private static bool Skip() => false;

        // FilePickerFileType.Images, Videos, … have no platform types here: any file may be picked.
        private static bool AnyFileType(ref FilePickerFileType __result)
        {
            // The platform map is empty, so Images, Pdf and the rest restrict nothing, whereas on
            // a device each carries that platform's file types.
            __result = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>());
            return false;
        }

        private static bool OpenRead(FileBase __instance, ref Task<Stream> __result)
        {
            __result = Task.FromResult<Stream>(File.OpenRead(__instance.FullPath));
            return false;
        }

        private static bool ContentType(string extension, ref string __result)
        {
            // The table is short and fixed, and any other extension gives
            // application/octet-stream. Android instead looks the extension up in its full MIME
            // type map.
            __result = (extension ?? "").TrimStart('.').ToLowerInvariant() switch
            {
                "jpg" or "jpeg" => "image/jpeg",
                "png" => "image/png",
                "gif" => "image/gif",
                "pdf" => "application/pdf",
                "mp4" => "video/mp4",
                "txt" => "text/plain",
                "json" => "application/json",
                _ => "application/octet-stream",
            };
            return false;
        }
    }
}

/// <summary>A small key/value store kept as a JSON file in the phone's home (Preferences, SecureStorage).</summary>
internal sealed class KeyValueFile
{
    private readonly string _path;
    private readonly Dictionary<string, string> _values;

    public KeyValueFile(string path)
    {
        _path = path;
        _values = File.Exists(path)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new()
            : new();
    }

    public bool Contains(string key) { lock (_values) return _values.ContainsKey(key); }
    public string Get(string key) { lock (_values) return _values.TryGetValue(key, out var v) ? v : null; }
    public void Set(string key, string value) { lock (_values) { _values[key] = value; Save(); } }
    public bool Remove(string key) { lock (_values) { bool r = _values.Remove(key); Save(); return r; } }
    public void Clear(Func<string, bool> which)
    {
        lock (_values)
        {
            foreach (var k in _values.Keys.Where(which).ToList()) _values.Remove(k);
            Save();
        }
    }
    private void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(_path));
        File.WriteAllText(_path, JsonSerializer.Serialize(_values));
    }
}
