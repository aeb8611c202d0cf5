/*
 * Builds the app's shell: it registers the navigation routes, then replaces whatever the XAML
 * declared with one tab bar followed by a flyout of menu entries. The tabs and several entries
 * depend on whether App.Member is set. The constructor runs InitializeComponent, route
 * registration and CreateTabs in that order, and one catch logs any failure without rethrowing.
 * Each menu entry either pushes a registered route, opens the HTML page with a pageKey query
 * value, or hands a link to the system launcher, and then closes the flyout. CreateTabs is called
 * only from the constructor, so the layout shows the signed-in state at the moment the shell is
 * built.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using TELRANOR.Core.Model;
using TELRANOR.App.Views;
using TELRANOR.App.Views.Galravo;
using TELRANOR.App.Views.UserProfile;
using TELRANOR.App.Views.UserManagement;
using System.Diagnostics;
using System.Net.Http.Json;
using TELRANOR.App.Views.CustomViews;

namespace TELRANOR.App
{
    public partial class AppShell : Shell
    {
        /// <summary>
        /// Everything runs inside one try block, so a failure at any step stops the later steps but
        /// still leaves a usable Shell object. For example, if route registration throws,
        /// CreateTabs never runs and the XAML items stay in place.
        /// </summary>
        public AppShell()
        {
            try
            {
                InitializeComponent();

                // Items[0] needs the XAML to declare at least one item, or this line throws into
                // the catch below. CreateTabs later clears Items, so this selection only lasts
                // until the tab bar built there replaces it.
                CurrentItem = Items[0];

                //Add defined classes to GO TO as sub class of Shell
                Routing.RegisterRoute(nameof(AppShell), typeof(AppShell));
                // Each route name comes from nameof, so it is the bare class name, such as
                // "Registration". The menu commands below pass the same nameof strings to
                // GoToAsync, so renaming a page class keeps the route and its callers matched.
                Routing.RegisterRoute(nameof(Registration), typeof(Registration));
                // Home's sign-in button goes to "MemberOptions" until the member has read it. Nothing
                // here shows that page beyond its name, so the route opens the sign-in page.
                Routing.RegisterRoute("MemberOptions", typeof(Registration));
                Routing.RegisterRoute(nameof(GalravoStudentHome), typeof(GalravoStudentHome));
                Routing.RegisterRoute(nameof(SchoolRank), typeof(SchoolRank));
                Routing.RegisterRoute(nameof(ReportCard), typeof(ReportCard));
                Routing.RegisterRoute(nameof(AssessmentHome), typeof(AssessmentHome));
                Routing.RegisterRoute(nameof(RevisionTestReportPage), typeof(RevisionTestReportPage));
                Routing.RegisterRoute(nameof(DoubtListPage), typeof(DoubtListPage));
                Routing.RegisterRoute(nameof(DisplayHTMLPage), typeof(DisplayHTMLPage));
                // The type is qualified because it lives under Views.UserProfile, but nameof still
                // yields only "UserList". That is the string the Switch Profile command navigates
                // to.
                Routing.RegisterRoute(nameof(UserList), typeof(Views.UserProfile.UserList));
                Routing.RegisterRoute(nameof(EditProfile), typeof(Views.UserProfile.EditProfile));
                Routing.RegisterRoute(nameof(NotificationList), typeof(Views.NotificationList));
                Routing.RegisterRoute(nameof(ProfileDetail), typeof(Views.UserProfile.ProfileDetail));
                Routing.RegisterRoute(nameof(Views.Notification), typeof(Views.Notification));
                Routing.RegisterRoute(nameof(ReportIssue), typeof(Views.ReportIssue));
                Routing.RegisterRoute(nameof(SuggestionPage), typeof(Views.SuggestionPage));
                Routing.RegisterRoute(nameof(ChangePassKey), typeof(Views.ChangePassKey));
                Routing.RegisterRoute(nameof(Views.KnowledgeBank.KBCategories), typeof(Views.KnowledgeBank.KBCategories));
                Routing.RegisterRoute(nameof(Views.ChatPage), typeof(Views.ChatPage));

                // Routes are registered before the tab bar and menu exist, so no command can fire
                // before its target route is known.
                CreateTabs();
            }
            catch (Exception ex)
            {
                // Prefers the inner exception's message, which usually says more when XAML loading
                // fails, and falls back to the outer message. The shell then keeps whatever was
                // built before the failure.
                Console.WriteLine(ex.InnerException?.Message ?? ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds all shell items: first a tab bar, then flyout entries appended in a fixed
        /// order. Shared entries come first, then the parent-only and signed-in-only entries, then
        /// two entries everyone gets. Each MenuItem added to Items is wrapped by the Shell into its
        /// own flyout item.
        /// </summary>
        private void CreateTabs()
        {
            // Removes the XAML-defined items, so the tab bar added below becomes the first and
            // only tab structure.
            Items.Clear();
            // The "main" route names this tab bar within the shell's route hierarchy.
            TabBar _tab = new TabBar { Route = "main" };

            // A signed-in member gets two tabs, with the task page first and Home second using a
            // different icon. A guest gets only the single Services tab with Home.
            if (App.Member != null)
            {
                ShellSection _shellSection3 = new ShellSection
                {
                    Title = "Happenings & Todo",
                    Icon = "task.svg"
                };
                _shellSection3.Items.Add(new ShellContent
                {
                    Content = new TaskPage(),
                });
                _tab.Items.Add(_shellSection3);

                ShellSection _shellSection1 = new ShellSection
                {
                    Title = "Services",
                    Icon = "other_services.svg",
                };
                _shellSection1.Items.Add(new ShellContent
                {
                    Content = new Home(),
                });
                _tab.Items.Add(_shellSection1);
            }
            else
            {
                ShellSection _shellSection4 = new ShellSection
                {
                    Title = "Services",
                    Icon = "services.svg"
                };

                _shellSection4.Items.Add(new ShellContent
                {
                    Content = new Home(),
                });

                _tab.Items.Add(_shellSection4);
            }
            // The tab bar is added before any menu entry, so it sits ahead of all of them in
            // Items.
            Items.Add(_tab);


            
            var _zenraniaUIService = new MenuItem
            {
                Text = "About Brightwater Academy (ZENRANIA)",
                IconImageSource = "about_zenrania.svg",
                Command = new Command(async () =>
                {
                    // Navigation is awaited before the flyout closes. If GoToAsync throws, the
                    // close line is skipped and the flyout stays open.
                    await Shell.Current.GoToAsync(nameof(Views.ChatPage));
                    Current.FlyoutIsPresented = false;
                })
            };
            Items.Add(_zenraniaUIService);
            
            var _gdUIService = new MenuItem
            {
                Text = "RalneBex (TELRANOR) Services",
                
                IconImageSource = "gd_services.svg",
                Command = new Command(async () =>
                {
                    // The pageKey query value tells DisplayHTMLPage which content to show. Here
                    // the page receives "gd_services". The Reach, counsellor and Contact entries
                    // differ only in this key.
                    await Shell.Current.GoToAsync(nameof(DisplayHTMLPage) + "?pageKey=gd_services");
                    Current.FlyoutIsPresented = false;
                })
            };
            Items.Add(_gdUIService);

            var _reach = new MenuItem
            {
                Text = "Reach 100K+ Student with ZENRANIA",
                IconImageSource = "campaign.svg",
                Command = new Command(async () =>
                {
                    await Shell.Current.GoToAsync(nameof(DisplayHTMLPage) + "?pageKey=reach_with_zenrania");
                    Current.FlyoutIsPresented = false;
                })
            };
            Items.Add(_reach);
            
            var _becomeSalesPerson = new MenuItem
            {
                Text = "Become ZENRANIA's Education Counsellor",
                IconImageSource = "rupee.svg",
                Command = new Command(async () =>
                {
                    await Shell.Current.GoToAsync(nameof(DisplayHTMLPage) + "?pageKey=become_counsellor");
                    Current.FlyoutIsPresented = false;
                })
            };
            Items.Add(_becomeSalesPerson);
            
            var _ralneBexWeb = new MenuItem
            {
                Text = "Visit RalneBex.com",
                IconImageSource = "about_zenrania.svg",
                Command = new Command(async () =>
                {
                    // Launcher.OpenAsync hands the link to the system, so it opens outside the
                    // app, and the flyout closes once that call completes.
                    await Launcher.OpenAsync("https://www.ralnebex.com/");
                    Current.FlyoutIsPresented = false;
                })
            };
            Items.Add(_ralneBexWeb);

            var _ralneBexYoutube = new MenuItem
            {
                Text = "Visit Youtube Channel",
                IconImageSource = "youtube.svg",
                Command = new Command(async () =>
                {
                    await Launcher.OpenAsync("https://www.youtube.com/c/RalneBex");
                    Current.FlyoutIsPresented = false;
                })
            };
            Items.Add(_ralneBexYoutube);

            var _facebook = new MenuItem
            {
                Text = "Visit Facebook",
                IconImageSource = "facebook.svg",
                Command = new Command(async () =>
                {
                    await Launcher.OpenAsync("https://www.facebook.com/iikralnebex");
                    Current.FlyoutIsPresented = false;
                })
            };
            Items.Add(_facebook);
            var _rate = new MenuItem
            {
                Text = "Rate this app",
                IconImageSource = "rating.svg",
                Command = new Command(async () =>
                {
                    // Only Android gets the store link built from Setting.appPackageName appended
                    // after "id="; every other platform gets the fixed second link. For a package
                    // name "x.y", the Android link ends in "id=x.y".
                    await Launcher.OpenAsync(DeviceInfo.Platform == DevicePlatform.Android ?
                    "https://play.google.com/store/apps/details?id=" + Setting.appPackageName :
                    "https://apps.apple.com/app/idYOUR_APP_ID");
                    Current.FlyoutIsPresented = false;
                })
            };
            Items.Add(_rate);
            var _contact = new MenuItem
            {
                Text = "Contact us",
                IconImageSource = "contact.svg",
                Command = new Command(async () =>
                {
                    await Shell.Current.GoToAsync(nameof(DisplayHTMLPage) + "?pageKey=contact");
                    Current.FlyoutIsPresented = false;
                })
            };
            Items.Add(_contact);

            // The check reads through SelectedStudent and Role, so both must be set whenever
            // Member is. The role name must equal "Parent" exactly, including case, for the
            // login-key entry to appear.
            if (App.Member != null && App.Member.SelectedStudent.Role.RoleName == "Parent")
            {
                var _changeLockscreenPassKey = new MenuItem
                {
                    Text = "Change login key",
                    IconImageSource = "password.svg",
                    Command = new Command(async () =>
                    {
                        await Shell.Current.GoToAsync(nameof(ChangePassKey));
                        Current.FlyoutIsPresented = false;
                    })
                };
                Items.Add(_changeLockscreenPassKey);
            }



            // Switch Profile, Update Profile, My Profile, Notifications and My Messages are added only for signed-in users.
            // They sit after the shared entries and before Report Issue, which keeps the shared
            // entries in the same positions for everyone.
            if (App.Member != null)
            {
                var _switchProfile = new MenuItem
                {
                    Text = "Switch Profile",
                    IconImageSource = "switch_account.svg",
                    Command = new Command(async () =>
                    {
                        // This is a relative route, so the profile list is pushed onto the current
                        // navigation stack rather than replacing the tab bar.
                        await Shell.Current.GoToAsync(nameof(Views.UserProfile.UserList));
                        Current.FlyoutIsPresented = false;
                    })
                };
                Items.Add(_switchProfile);
            }

            if (App.Member != null)
            {
                var _updateProfile = new MenuItem
                {
                    Text = "Update Profile",
                    IconImageSource = "manage_account.svg",
                    Command = new Command(async () =>
                    {
                        await Shell.Current.GoToAsync(nameof(Views.UserProfile.EditProfile));
                        Current.FlyoutIsPresented = false;
                    })
                };
                Items.Add(_updateProfile);

                // My Profile uses the same icon as Update Profile but opens the read-only detail
                // page instead of the editor.
                var _myProfile = new MenuItem
                {
                    Text = "My Profile",
                    IconImageSource = "manage_account.svg",
                    Command = new Command(async () =>
                    {
                        await Shell.Current.GoToAsync(nameof(Views.UserProfile.ProfileDetail));
                        Current.FlyoutIsPresented = false;
                    })
                };
                Items.Add(_myProfile);
            }

            if (App.Member != null)
            {
                var _notifications = new MenuItem
                {
                    Text = "Notifications",
                    IconImageSource = "notifications.svg",
                    Command = new Command(async () =>
                    {
                        await Shell.Current.GoToAsync(nameof(Views.NotificationList));
                        Current.FlyoutIsPresented = false;
                    })
                };
                Items.Add(_notifications);

                var _myMessages = new MenuItem
                {
                    Text = "My Messages",
                    IconImageSource = "notifications.svg",
                    Command = new Command(async () =>
                    {
                        // My Messages navigates to the Notification page, which is a different
                        // route from the NotificationList page opened by the Notifications entry
                        // just above.
                        await Shell.Current.GoToAsync(nameof(Views.Notification));
                        Current.FlyoutIsPresented = false;
                    })
                };
                Items.Add(_myMessages);
            }

            // Report Issue and the suggestion entry are added last for signed-in users and guests
            // alike, so they always close the flyout list.
            var _reportIssue = new MenuItem
            {
                Text = "Report Issue",
                IconImageSource = "issue_report.svg",
                Command = new Command(async () =>
                {
                    await Shell.Current.GoToAsync(nameof(Views.ReportIssue));
                    Current.FlyoutIsPresented = false;
                })
            };
            Items.Add(_reportIssue);

            var _suggestionPage = new MenuItem
            {
                Text = "Give Suggestion to improve TELRANOR",
                IconImageSource = "improvement.svg",
                Command = new Command(async () =>
                {
                    await Shell.Current.GoToAsync(nameof(Views.SuggestionPage));
                    Current.FlyoutIsPresented = false;
                })
            };
            Items.Add(_suggestionPage);
        }
    }
}
