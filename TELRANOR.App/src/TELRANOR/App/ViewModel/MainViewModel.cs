/*
 * View model for a menu list whose command navigates according to the selected SchoolMenu. The
 * command wraps SelectGalravoMenu in an AsyncRelayCommand, and the menu collection starts empty.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using TELRANOR.Core.Model;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace TELRANOR.App.ViewModel
{
    class MainViewModel : ObservableObject
    {
        /// <summary>
        /// The getter only has no setter, so items must be added to this same instance, which bound
        /// views keep observing.
        /// </summary>
        public ObservableCollection<SchoolMenu> GalravoMenus { get; }

        public ICommand SelectGalravoMenuCommand { get; }


        public MainViewModel()
        {
            GalravoMenus = new ObservableCollection<SchoolMenu>();
            SelectGalravoMenuCommand = new AsyncRelayCommand<SchoolMenu>(SelectGalravoMenu);
        }

        /// <summary>
        /// Does nothing unless App.Member.MemberId is positive and a menu was passed, and a MenuId
        /// that matches no case is ignored. The other cases navigate by Shell route name, which has
        /// to be a route Shell knows for GoToAsync to resolve it.
        /// </summary>
        private async Task SelectGalravoMenu(SchoolMenu menu)
        {
            if (App.Member.MemberId > 0 && menu != null)
            {
                switch (menu.MenuId)
                {
                    case "SchoolRank":
                        await Shell.Current.GoToAsync("SchoolRank");
                        break;
                    case "Report":
                       await Shell.Current.GoToAsync("ReportCard");
                       break;
                    case "Assessment":
                         await Shell.Current.GoToAsync("AssessmentHome");
                         break;
                    case "Revision":
                        await Shell.Current.GoToAsync("RevisionTestReportPage");
                        break;
                    case "AboutGalravo":
                         // AboutGalravo opens an external page in the system-preferred browser
                         // instead of navigating within the app.
                         await Browser.OpenAsync("https://ralnebex.com/galravo/info.htm", BrowserLaunchMode.SystemPreferred);
                         break;
                    case "Doubt":
                          await Shell.Current.GoToAsync("DoubtListPage");
                          break;
                }
            }
        }
    }
}
