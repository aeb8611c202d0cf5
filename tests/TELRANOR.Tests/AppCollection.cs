namespace TELRANOR.Tests;

/// <summary>The app keeps static state (App.Member, Setting, Shell.Current): its tests run one at a time.</summary>
[CollectionDefinition("App", DisableParallelization = true)]
public class AppCollection
{
}
