// Stand-in for the phone: the console program. `dotnet run --project stubs/PhoneHost -- --data DIR
// [--home DIR]` starts TELRANOR.App on the phone stand-in over the reply files in DIR and reads
// commands from standard input, one a line (see Phone.cs).
using PhoneHost;

#if WITH_APP
return Phone.RunConsole(args, TELRANOR.App.MauiProgram.CreateMauiApp, Console.In, Console.Out);
#else
Console.Error.WriteLine("PhoneHost was built without the app: build with -p:WithApp=true (see PhoneHost.csproj).");
return 2;
#endif
