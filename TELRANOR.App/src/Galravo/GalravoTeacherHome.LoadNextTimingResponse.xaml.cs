/*
 * Declares a private sealed nested class inside GalravoTeacherHome, with an empty constructor.
 */
namespace TELRANOR.App.Views.Galravo;

public partial class GalravoTeacherHome : ContentPage
{
    private sealed partial class LoadNextTimingResponse
    {
        /// <summary>
        /// Takes no arguments and sets no state.
        /// </summary>
        public LoadNextTimingResponse()
        {
        }
    }
}
