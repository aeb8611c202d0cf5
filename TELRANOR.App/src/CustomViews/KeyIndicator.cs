namespace TELRANOR.App.Views.CustomViews
{
    /// <summary>
    /// Placed above the task list on TaskPage with only its Padding set; it binds nothing and
    /// nothing in the app tells what it showed, so it is an empty view.
    /// </summary>
    public class KeyIndicator : ContentView
    {
    }
}
