/*
 * Four integer properties, one per page name, with no logic.
 */
namespace TELRANOR.Core.Model
{
    public class OnAppearEventChecking
    {
        public int SplashScreenPage { get; set; }
        public int RegistrationPage { get; set; }
        public int UserListPage { get; set; }
        public int HomePage { get; set; }
    }
}
