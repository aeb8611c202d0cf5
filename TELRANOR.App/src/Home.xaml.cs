using TELRANOR.BizLogics.BLogic;
using TELRANOR.Core.Models.DataModels;
using TELRANOR.Core.Models.ViewModels;
using Plugin.MauiMTAdmob;
using System.Text.Json;
#if WINDOWS
using Windows.UI.Popups;
#elif ANDROID
using System;
using Android.Content.PM;
using Android.Widget;
#endif

namespace TELRANOR.App.Views;

public partial class Home : ContentPage
{
    public Home()
    {
        InitializeComponent();
        this.BackgroundColor = Colors.White;
        SetupPage();

        if (Tool.IsDataCollector())
        {
            savealldata();
        }
        else
        {
            slTelecallerMenu.IsVisible = cvTelecallerMenu.ItemsSource != null;
            GetAppMenu();
#if INDIA && ANDROID
            installguestapps();
#endif
        }
    }
    private async Task sendlocalnotification(string notification_body, string notification_title)
    {
        try
        {
            NotificationMessage notificationMessage = new()
            {
                Body = notification_body,
                NotificationOnID = DateTime.Now.Second + DateTime.Now.Minute,
                Title = notification_title,
                TilteColor = "black"
            };

            await App.OpenNotification(notificationMessage);
        }
        catch (Exception ex)
        {
            await Tool.ExceptionHandler(ex, "Home.xaml").ConfigureAwait(false);
        }
    }
    private async void savealldata()
    {
        try
        {
            string js = await ApiServices.GetData("Admin/GetAllDistricts");
            District_List districts = JsonSerializer.Deserialize<District_List>(js);
            _ = await geodbhelper.SQLITE_BLSTATE.SaveDistrictAsync(districts.DistrictList);

        }
        catch (Exception ex)
        {
            await Tool.ExceptionHandler(ex, "Admin/GetDistrictData");
        }
        try
        {
            string js = await ApiServices.GetDataFromCreator("Admin/Alldata?PageCount=1", false);
            AdminAllData adminAllData = JsonSerializer.Deserialize<AdminAllData>(js);
            await geodbhelper.SQLITE_BLSTATE.SaveAdminDataAsync(adminAllData);
            Preferences.Set("AdminDataSaveSuccess", true);

        }
        catch (Exception ex)
        {
            Preferences.Set("AdminDataSaveSuccess", false);
            await Tool.ExceptionHandler(ex, "Home.xaml.cs").ConfigureAwait(false);
        }
    }
    private async void UpdateAppStat()
    {
        try
        {
            string js = await ApiServices.GetDataFromCreator("Admin/Alldata?PageCount=1", false);
            AdminAllData adminAllData = JsonSerializer.Deserialize<AdminAllData>(js);
            await geodbhelper.SQLITE_BLSTATE.SaveAdminDataAsync(adminAllData);
            Preferences.Set("AdminDataSaveSuccess", true);

        }
        catch (Exception ex)
        {
            Preferences.Set("AdminDataSaveSuccess", false);
            await Tool.ExceptionHandler(ex, "Home.xaml.cs").ConfigureAwait(false);
        }
    }


    private async void GetAppMenu(int refid = 0)
    {
        if (Tool.DataBase.InternetConnectionStatus() != NetworkAccess.Internet)
            return;
        try
        {
            slSchoolMenu.IsVisible = false;
            string js;
            MemberAppVersion _version = null;
            if (Preferences.ContainsKey("Memberversion") && Tool.GetMemberRoleId() != 0 && Tool.GetMemberID() == 0)
            {
                string ver = Preferences.Get("Memberversion", "empty");
                if (ver != "empty")
                {
                    _version = JsonSerializer.Deserialize<MemberAppVersion>(ver);

                }
                else
                {
                    js = await ApiServices.GetDataFromCreator($"Admin/ApkVersion?UserRoleId=" + Tool.GetMemberRoleId() + "&loginUserId=" + Tool.GetMemberID() + "&deviceVersionCode=" + Tool.GetVersionCode());
                    _version = JsonSerializer.Deserialize<MemberAppVersion>(js);
                }
            }
            else
            {
                js = await ApiServices.GetDataFromCreator($"Admin/ApkVersion?UserRoleId=" + Tool.GetMemberRoleId() + "&loginUserId=" + Tool.GetMemberID() + "&deviceVersionCode=" + Tool.GetVersionCode());
                _version = JsonSerializer.Deserialize<MemberAppVersion>(js);
            }
            if (_version == null)
                return;
            if (string.IsNullOrEmpty(_version.AppVersionURL) || _version.AppVersionURL == "null")
            {
                slSchoolMenu.IsVisible = false;
                ReferralLinks.Clear();
                return;
            }
            cvSchoolMenu.ItemsSource = await Tool.DeserializeStringToClass<List<ApplicationSchoolMenu>>(_version.AppVersionURL);
            slLearnAcademics.IsVisible = _version.ReferralLinkList.FirstOrDefault(x => x.reference_category_id == 37 || x.reference_category_id == 41 || x.reference_category_id == 42 || x.reference_category_id == 43 || x.reference_category_id == 44 || x.reference_category_id == 45) != null;
            slSchoolMenu.IsVisible = _version.AppVersionURL.Length > 2;
            ReferralLinks.Clear();
            ReferralLinks = _version.ReferralLinkList;
            string appVersionURLInfo = _version.AppVersionURLInfo;
            string appVersionURLInstall = _version.AppVersionURLInstall;

            Preferences.Set("AppVersionURLInfo", appVersionURLInfo);
            Preferences.Set("AppVersionURLInstall", appVersionURLInstall);

            FirebaseEvents firebaseEvents = new()
            {
                AppVersionURLInfo = appVersionURLInfo,
                AppVersionURLInstall = appVersionURLInstall,
                VersionCode = _version.RowVersionCode,
                VersionURL = _version.RowVersionURL,
                UpdateAlertDaysCount = _version.UpdateAlertDaysCount,
                InActiveDays = _version.InActiveDays,
                MarketURL = _version.MarketURL
            };

            firebaseEvents.LTT(true);
        }
        catch (Exception ex)
        {
            await Tool.ExceptionHandler(ex, "Home.xaml.cs").ConfigureAwait(false);
        }
    }
    List<ApplicationSchoolMenu> ReferralLinks = new();
    private void btnRegistration_Clicked(object sender, EventArgs e)
    {
        if (!Preferences.Get("haveread", false))
        {
            Shell.Current.GoToAsync("MemberOptions", true);
        }
        else
        {
            _ = Shell.Current.Navigation.PushAsync(new UserManagement.Registration());
        }
    }

    private async void cvSchoolMenu_ApplicationMenuSelected(object sender, SelectionChangedEventArgs e)
    {
        try
        {
            if (sender == null)
                return;

            ApplicationSchoolMenu schoolMenu = e.CurrentSelection.FirstOrDefault() as ApplicationSchoolMenu;
            if (schoolMenu == null)
                return;
            ((CollectionView)sender).SelectedItem = null;
            switch (schoolMenu.NAVIGATION_PAGE_CATEGORY_ID)
            {
                case NavigationPageCategory.GMRT_REGISTRATION_INDIVIDUAL:
                    await Shell.Current.Navigation.PushAsync(new GMRTIndividualRegistration(schoolMenu.APP_DISPLAY_CATEGORY));
                    break;
                case NavigationPageCategory.GMRT_REGISTRATION_INSTITUTE:
                    await Shell.Current.Navigation.PushAsync(new ScienceExhibition.SchoolRegistration(0, "", null));
                    break;
#if INDIA
                case NavigationPageCategory.TELECALLERS:
                    await Shell.Current.Navigation.PushAsync(new TelecallersRegistration(schoolMenu.APP_DISPLAY_CATEGORY));
                    break;
#endif
                case NavigationPageCategory.NAVIGATE_TO_WEBSITE:
                    {
                        await Shell.Current.Navigation.PushAsync(new WebDisplay(schoolMenu.URL, schoolMenu.NAME));
                        return;
                    }

                case NavigationPageCategory.BLIND_STUDENT:
                case NavigationPageCategory.DEAF_STUDENT:
                case NavigationPageCategory.PRESCHOOL:
                    if (schoolMenu.URL == "LP")
                        await Shell.Current.Navigation.PushAsync(new WebDisplay("LeadPolicy", schoolMenu.NAME));
#if INDIA
                    else
                        await Shell.Current.Navigation.PushAsync(new SchoolStudentRegistration(schoolMenu.APP_DISPLAY_CATEGORY));
#endif

                    break;
#if INDIA
                case NavigationPageCategory.MEMBER_SERVICES:
                    switch (schoolMenu.ONLY_WEB_REGISTER_WITH_ROLE_ID_CSV)
                    {
                        case MemberServices.DISABLED_MEMBER:
                            {
                                await Shell.Current.Navigation.PushAsync(new DonationDetail(2, schoolMenu.APP_DISPLAY_CATEGORY));
                                return;
                            }
                        case MemberServices.DONATION_SERVICE_TAKER:
                            {
                                await Shell.Current.Navigation.PushAsync(new DonationDetail(3, schoolMenu.APP_DISPLAY_CATEGORY));
                                return;
                            }
                        case MemberServices.EVENT_SERVICE_TAKER:
                            await Shell.Current.Navigation.PushAsync(new DonationDetail(4, schoolMenu.APP_DISPLAY_CATEGORY));
                            break;
                        case MemberServices.NEXT_PATH_SERVICE_TAKER:
                            await Shell.Current.Navigation.PushAsync(new DonationDetail(5, schoolMenu.APP_DISPLAY_CATEGORY));
                            break;
                        case MemberServices.ACCESSIBLE_INDIA_MICON_SERVICE_TAKER:
                        case MemberServices.ACCESSIBLE_INDIA_MICON_SERVICE_PROVIDER:
                            await Shell.Current.Navigation.PushAsync(new DonationDetail(6, schoolMenu.APP_DISPLAY_CATEGORY));
                            break;
                        default:
                            return;
                    }
                    break;
#endif
                default:
                    break;
            }
        }
        catch (Exception ex)
        {
            _ = await Tool.ExceptionHandler(ex, "TELRANOR.App/Views");
        }
    }
    private async void cvTelecallerMenu_ApplicationMenuSelected(object sender, SelectionChangedEventArgs e)
    {
#if INDIA
        if (Tool.CheckAdVisibility() && Tool.can_show_ad())
        {
            if (Preferences.Get("AdLoadedInSession", false))
            {
                await Task.Run(async () =>
                {
                    if (CrossMauiMTAdmobAdTimer.MTAdmob.IsInterstitialLoaded())
                    {
                        CrossMauiMTAdmobAdTimer.MTAdmob.ShowInterstitial();
                    }
                    else
                    {
                        string js = await ApiServices.GetDataFromCreator($"Lead/leadinfo?userId=0&leadId=0&filterBy=MEDAD");
                        _ = JsonSerializer.Deserialize<AdSessionDetails>(js);
                        CrossMauiMTAdmobAdTimer.MTAdmob.LoadInterstitial();
                    }
                });
            }
        }
#endif
        try
        {
            if (sender == null)
                return;

            ApplicationSchoolMenu schoolMenu = e.CurrentSelection.FirstOrDefault() as ApplicationSchoolMenu;
            if (schoolMenu == null)
                return;
            ((CollectionView)sender).SelectedItem = null;
            switch (schoolMenu.NAVIGATION_PAGE_CATEGORY_ID)
            {
                case NavigationPageCategory.GMRT_REGISTRATION_INDIVIDUAL:
                    await Shell.Current.Navigation.PushAsync(new GMRTIndividualRegistration(schoolMenu.APP_DISPLAY_CATEGORY));
                    break;
                case NavigationPageCategory.GMRT_REGISTRATION_INSTITUTE:
                    await Shell.Current.Navigation.PushAsync(new ScienceExhibition.SchoolRegistration(0, "", null));
                    break;
#if INDIA
                case NavigationPageCategory.TELECALLERS:
                    await Shell.Current.Navigation.PushAsync(new TelecallersRegistration(schoolMenu.APP_DISPLAY_CATEGORY));
                    break;
#endif
                case NavigationPageCategory.NAVIGATE_TO_WEBSITE:
                    {
                        await Shell.Current.Navigation.PushAsync(new WebDisplay(schoolMenu.URL, schoolMenu.NAME));
                        return;
                    }
                case NavigationPageCategory.BLIND_STUDENT:
                case NavigationPageCategory.DEAF_STUDENT:
                case NavigationPageCategory.PRESCHOOL:
                    if (schoolMenu.URL == "LP")
                        await Shell.Current.Navigation.PushAsync(new WebDisplay("LeadPolicy", schoolMenu.NAME));
#if INDIA
                    else
                        await Shell.Current.Navigation.PushAsync(new SchoolStudentRegistration(schoolMenu.APP_DISPLAY_CATEGORY));
#endif

                    break;
#if INDIA
                case NavigationPageCategory.MEMBER_SERVICES:
                    switch (schoolMenu.ONLY_WEB_REGISTER_WITH_ROLE_ID_CSV)
                    {
                        case MemberServices.DISABLED_MEMBER:
                            {
                                await Shell.Current.Navigation.PushAsync(new DonationDetail(2, schoolMenu.APP_DISPLAY_CATEGORY));
                                return;
                            }
                        case MemberServices.DONATION_SERVICE_TAKER:
                            {
                                await Shell.Current.Navigation.PushAsync(new DonationDetail(3, schoolMenu.APP_DISPLAY_CATEGORY));
                                return;
                            }
                        case MemberServices.EVENT_SERVICE_TAKER:
                            await Shell.Current.Navigation.PushAsync(new DonationDetail(4, schoolMenu.APP_DISPLAY_CATEGORY));
                            break;
                        case MemberServices.NEXT_PATH_SERVICE_TAKER:
                            await Shell.Current.Navigation.PushAsync(new DonationDetail(5, schoolMenu.APP_DISPLAY_CATEGORY));
                            break;
                        case MemberServices.ACCESSIBLE_INDIA_MICON_SERVICE_TAKER:
                        case MemberServices.ACCESSIBLE_INDIA_MICON_SERVICE_PROVIDER:
                            await Shell.Current.Navigation.PushAsync(new DonationDetail(6, schoolMenu.APP_DISPLAY_CATEGORY));
                            break;
                        default:
                            return;
                    }
                    break;
#endif
                default:
                    break;
            }
        }
        catch (Exception ex)
        {
            _ = await Tool.ExceptionHandler(ex, "TELRANOR.App/Views");
        }
    }

    private async void cvGalravoMenu_ApplicationMenuSelected(object sender, SelectionChangedEventArgs e)
    {
        try
        {
            if (sender == null)
                return;

            ApplicationSchoolMenu schoolMenu = e.CurrentSelection.FirstOrDefault() as ApplicationSchoolMenu;
            if (schoolMenu == null)
                return;
            ((CollectionView)sender).SelectedItem = null;
            switch (schoolMenu.NAVIGATION_PAGE_CATEGORY_ID)
            {
                default:
                    await Shell.Current.Navigation.PushAsync(new WebDisplay(schoolMenu.URL, schoolMenu.NAME));
                    break;
            }
        }
        catch (Exception ex)
        {
            _ = await Tool.ExceptionHandler(ex, "TELRANOR.App/Views");
        }
    }

    private async void cvGMRT_ApplicationMenuSelected(object sender, SelectionChangedEventArgs e)
    {
        try
        {
            if (sender == null)
                return;

            ApplicationSchoolMenu schoolMenu = e.CurrentSelection.FirstOrDefault() as ApplicationSchoolMenu;
            if (schoolMenu == null)
                return;
            ((CollectionView)sender).SelectedItem = null;
            switch (schoolMenu.NAVIGATION_PAGE_CATEGORY_ID)
            {
                case NavigationPageCategory.GMRT_REGISTRATION_INDIVIDUAL:
                    switch (schoolMenu.APP_DISPLAY_CATEGORY)
                    {
                        case GMRT_REGISTRATION_TYPE.BLIND_SINGLE_HADED_PARAAMARSH:
                        case GMRT_REGISTRATION_TYPE.DEAF_SINGEL_HANDS_ANARPAN:
                            await Shell.Current.Navigation.PushAsync(new GMRTIndividualRegistration(schoolMenu.APP_DISPLAY_CATEGORY));
                            break;
                        default:
                            await Shell.Current.Navigation.PushAsync(new GMRTIndividualRegistration(schoolMenu.APP_DISPLAY_CATEGORY));
                            break;
                    }
                    break;
                case NavigationPageCategory.GMRT_REGISTRATION_INSTITUTE:
                    await Shell.Current.Navigation.PushAsync(new ScienceExhibition.SchoolRegistration(0, "", null));
                    break;
#if INDIA
                case NavigationPageCategory.BLIND_STUDENT:
                case NavigationPageCategory.DEAF_STUDENT:
                case NavigationPageCategory.PRESCHOOL:
                    await Shell.Current.Navigation.PushAsync(new SchoolStudentRegistration(schoolMenu.APP_DISPLAY_CATEGORY));
                    break;
#endif
                case NavigationPageCategory.WEB_INSTALL:
                    {
                        await Launcher.OpenAsync(schoolMenu.URL);
                        return;
                    }
#if INDIA
                case NavigationPageCategory.TELECALLERS:
                case NavigationPageCategory.MEMBER_SERVICES:
                    {
                        switch (schoolMenu.ONLY_WEB_REGISTER_WITH_ROLE_ID_CSV)
                        {
                            case MemberServices.DISABLED_MEMBER:
                                {
                                    await Shell.Current.Navigation.PushAsync(new DonationDetail(2, schoolMenu.APP_DISPLAY_CATEGORY));
                                    return;
                                }
                            case MemberServices.DONATION_SERVICE_TAKER:
                                {
                                    await Shell.Current.Navigation.PushAsync(new DonationDetail(3, schoolMenu.APP_DISPLAY_CATEGORY));
                                    return;
                                }
                            case MemberServices.EVENT_SERVICE_TAKER:
                                await Shell.Current.Navigation.PushAsync(new DonationDetail(4, schoolMenu.APP_DISPLAY_CATEGORY));
                                break;
                            case MemberServices.NEXT_PATH_SERVICE_TAKER:
                                await Shell.Current.Navigation.PushAsync(new DonationDetail(5, schoolMenu.APP_DISPLAY_CATEGORY));
                                break;
                            case MemberServices.ACCESSIBLE_INDIA_MICON_SERVICE_TAKER:
                            case MemberServices.ACCESSIBLE_INDIA_MICON_SERVICE_PROVIDER:
                                await Shell.Current.Navigation.PushAsync(new DonationDetail(6, schoolMenu.APP_DISPLAY_CATEGORY));
                                break;
                            default:
                                return;
                        }
                    }
                    break;
#endif
                default:
                    break;
            }
        }
        catch (Exception ex)
        {
            _ = await Tool.ExceptionHandler(ex, "TELRANOR.App/Views").ConfigureAwait(false);
        }
    }

    private async void CvKB_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
#if INDIA
        if (Tool.CheckAdVisibility() && Tool.can_show_ad())
        {
            if (Preferences.Get("AdLoadedInSession", false))
            {
                await Task.Run(async () =>
                {
                    if (CrossMauiMTAdmobAdTimer.MTAdmob.IsInterstitialLoaded())
                    {
                        CrossMauiMTAdmobAdTimer.MTAdmob.ShowInterstitial();
                    }
                    else
                    {
                        string js = await ApiServices.GetDataFromCreator($"Lead/leadinfo?userId=0&leadId=0&filterBy=MEDAD");
                        _ = JsonSerializer.Deserialize<AdSessionDetails>(js);
                        CrossMauiMTAdmobAdTimer.MTAdmob.LoadInterstitial();
                    }
                });
            }
        }
#endif

        if (sender == null)
            return;

        // Core's SchoolMenu tiles (SetupPage) go to Home.Menus' OpenMenuPage.
        if (e.CurrentSelection.FirstOrDefault() is SchoolMenu menu) { ((CollectionView)sender).SelectedItem = null; await OpenMenuPage(menu); return; }
        if (!(e.CurrentSelection.FirstOrDefault() is ApplicationSchoolMenu schoolMenu))
            return;
        ((CollectionView)sender).SelectedItem = null;
        switch (schoolMenu.NAVIGATION_PAGE_CATEGORY_ID)
        {
            case NavigationPageCategory.WEB_INSTALL:
                {
                    try
                    {
                        await Launcher.OpenAsync(schoolMenu.URL);
                        return;
                    }
                    catch (Exception ex)
                    {
                        _ = await Tool.ExceptionHandler(ex, "TELRANOR.App/Views").ConfigureAwait(false);
                    }
                    break;
                }
            default:
                break;
        }
    }

    private async void cvVidnyanganga_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
#if INDIA
        if (Tool.CheckAdVisibility() && Tool.can_show_ad())
        {
            if (Preferences.Get("AdLoadedInSession", false))
            {
                await Task.Run(async () =>
                {
                    if (CrossMauiMTAdmobAdTimer.MTAdmob.IsInterstitialLoaded())
                    {
                        CrossMauiMTAdmobAdTimer.MTAdmob.ShowInterstitial();
                    }
                    else
                    {
                        string js = await ApiServices.GetDataFromCreator($"Lead/leadinfo?userId=0&leadId=0&filterBy=MEDAD");
                        _ = JsonSerializer.Deserialize<AdSessionDetails>(js);
                        CrossMauiMTAdmobAdTimer.MTAdmob.LoadInterstitial();
                    }
                });
            }
        }
#endif

        if (sender == null)
            return;
        try
        {
            // Core's SchoolMenu tiles (SetupPage) go to Home.Menus' OpenMenuPage.
            if (e.CurrentSelection.FirstOrDefault() is SchoolMenu menu) { ((CollectionView)sender).SelectedItem = null; await OpenMenuPage(menu); return; }
            if (e.CurrentSelection.FirstOrDefault() is not ApplicationSchoolMenu schoolMenu)
                return;
            ((CollectionView)sender).SelectedItem = null;
            switch (schoolMenu.NAVIGATION_PAGE_CATEGORY_ID)
            {
                case NavigationPageCategory.WEB_INSTALL:
                    {
                        await Launcher.OpenAsync(schoolMenu.URL);
                        return;
                    }
                default:
                    {
                        _ = await Tool.ExceptionHandler(new Exception(), "TELRANOR.App/Views");
                        throw new Exception();
                    }
            }
        }
        catch (Exception ex)
        {
            _ = await Tool.ExceptionHandler(ex, "TELRANOR.App/Views/Home.xaml.cs");
        }
    }

    private async void cvTws_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
#if INDIA
        if (Tool.CheckAdVisibility() && Tool.can_show_ad())
        {
            if (Preferences.Get("AdLoadedInSession", false))
            {
                await Task.Run(async () =>
                {
                    if (CrossMauiMTAdmobAdTimer.MTAdmob.IsInterstitialLoaded())
                    {
                        CrossMauiMTAdmobAdTimer.MTAdmob.ShowInterstitial();
                    }
                    else
                    {
                        string js = await ApiServices.GetDataFromCreator($"Lead/leadinfo?userId=0&leadId=0&filterBy=MEDAD");
                        _ = JsonSerializer.Deserialize<AdSessionDetails>(js);
                        CrossMauiMTAdmobAdTimer.MTAdmob.LoadInterstitial();
                    }
                });
            }
        }
#endif
        if (sender == null)
            return;
        try
        {
            // Core's SchoolMenu tiles (SetupPage) go to Home.Menus' OpenMenuPage.
            if (e.CurrentSelection.FirstOrDefault() is SchoolMenu menu) { ((CollectionView)sender).SelectedItem = null; await OpenMenuPage(menu); return; }
            if (e.CurrentSelection.FirstOrDefault() is not ApplicationSchoolMenu schoolMenu)
                return;
            ((CollectionView)sender).SelectedItem = null;
            switch (schoolMenu.NAVIGATION_PAGE_CATEGORY_ID)
            {
                case NavigationPageCategory.WEB_INSTALL:
                    {
                        await Launcher.OpenAsync(schoolMenu.URL);
                        return;
                    }
                default:
                    {
                        _ = await Tool.ExceptionHandler(new Exception(), "TELRANOR.App/Views");
                        throw new Exception();
                    }
            }
        }
        catch (Exception ex)
        {
            _ = await Tool.ExceptionHandler(ex, "TELRANOR.App/Views/Home.xaml.cs");
        }
    }

    private async void cvLearnAcademics_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
#if INDIA
        if (Tool.CheckAdVisibility() && Tool.can_show_ad())
        {
            if (Preferences.Get("AdLoadedInSession", false))
            {
              await Task.Run(async () =>
                {
                    if (CrossMauiMTAdmobAdTimer.MTAdmob.IsInterstitialLoaded())
                    {
                        CrossMauiMTAdmobAdTimer.MTAdmob.ShowInterstitial();
                    }
                    else
                    {
                        string js = await ApiServices.GetDataFromCreator($"Lead/leadinfo?userId=0&leadId=0&filterBy=MEDAD");
                        _ = JsonSerializer.Deserialize<AdSessionDetails>(js);
                        CrossMauiMTAdmobAdTimer.MTAdmob.LoadInterstitial();
                    }
                });
            }
        }
#endif
        if (sender == null)
            return;
        try
        {
            // Core's SchoolMenu tiles (SetupPage) go to Home.Menus' OpenMenuPage.
            if (e.CurrentSelection.FirstOrDefault() is SchoolMenu menu) { ((CollectionView)sender).SelectedItem = null; await OpenMenuPage(menu); return; }
            if (e.CurrentSelection.FirstOrDefault() is not ApplicationSchoolMenu schoolMenu)
                return;
            ((CollectionView)sender).SelectedItem = null;
            switch (schoolMenu.NAVIGATION_PAGE_CATEGORY_ID)
            {
                case NavigationPageCategory.WEB_INSTALL:
                    {
                        await Launcher.OpenAsync(schoolMenu.URL);
                        return;
                    }
                default:
                    {
                        _ = await Tool.ExceptionHandler(new Exception(), "TELRANOR.App/Views");
                        throw new Exception();
                    }
            }
        }
        catch (Exception ex)
        {
            _ = await Tool.ExceptionHandler(ex, "TELRANOR.App/Views/Home.xaml.cs");
        }
    }
#if INDIA && ANDROID
    private async void installguestapps()
    {
        try
        {
            LocalApp.LocalDBService lstate = new();
            List<MemberApp> apps = await lstate.GetPriorityListAsync();
            if (apps == null)
                return;

            PackageManager pm = MauiApplication.Context.PackageManager;

            foreach (MemberApp app in apps)
            {
                try
                {
                    pm.GetPackageInfo(app.PackageName, 0);
                }
                catch (PackageManager.NameNotFoundException)
                {
                    StartBackgroundJob("Codes.FORINSTALL_APPS_PLUGIN");
                    return;
                }
            }

        }
        catch (Exception ex)
        {
            await Tool.ExceptionHandler(ex, "Home.xaml.cs");
        }
    }
#endif
    private void StartBackgroundJob(string PassingData)
    {
        try
        {
#if ANDROID
            AndroidX.Work.Data passingData = new AndroidX.Work.Data.Builder().PutString("content", PassingData).Build();
            AndroidX.Work.Constraints constraints = new AndroidX.Work.Constraints.Builder().SetRequiredNetworkType(AndroidX.Work.NetworkType.Connected).Build();

            AndroidX.Work.OneTimeWorkRequest workRequest = new AndroidX.Work.OneTimeWorkRequest.Builder(Java.Lang.Class.FromType(typeof(syncdata_manager)))
                    .SetInputData(passingData)
                    .AddTag("profileandrefresync")
                    .SetConstraints(constraints)
                    .Build();
            AndroidX.Work.WorkManager.Instance.Enqueue(workRequest);
#endif
        }
        catch (Exception ex)
        {
            _ = Tool.ExceptionHandler(ex, "Home.xaml.cs").ConfigureAwait(true);
        }
    }

    private async void cvGalravo_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
#if INDIA
        if (Tool.CheckAdVisibility() && Tool.can_show_ad())
        {
            if (Preferences.Get("AdLoadedInSession", false))
            {
             
               await Task.Run(async () =>
                {
                    if (CrossMauiMTAdmobAdTimer.MTAdmob.IsInterstitialLoaded())
                    {
                        CrossMauiMTAdmobAdTimer.MTAdmob.ShowInterstitial();
                    }
                    else
                    {
                        string js = await ApiServices.GetDataFromCreator($"Lead/leadinfo?userId=0&leadId=0&filterBy=MEDAD");
                        _ = JsonSerializer.Deserialize<AdSessionDetails>(js);
                        CrossMauiMTAdmobAdTimer.MTAdmob.LoadInterstitial();
                    }
                });
            }
        }
#endif

        if (sender == null)
            return;

        if (e.CurrentSelection.FirstOrDefault() is not ApplicationSchoolMenu schoolMenu)
            return;

        ((CollectionView)sender).SelectedItem = null;
        switch (schoolMenu.NAVIGATION_PAGE_CATEGORY_ID)
        {
            default:
                {
                    await Shell.Current.Navigation.PushAsync(new WebDisplay(schoolMenu.URL, schoolMenu.NAME));
                    break;
                }
        }
    }

    private async void CvKb_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (sender == null)
            return;

        if (e.CurrentSelection.FirstOrDefault() is not ApplicationSchoolMenu schoolMenu)
            return;

        ((CollectionView)sender).SelectedItem = null;
        switch (schoolMenu.NAVIGATION_PAGE_CATEGORY_ID)
        {
            default:
                {
                    await Shell.Current.Navigation.PushAsync(new WebDisplay(schoolMenu.URL, schoolMenu.NAME));
                    break;
                }
        }
    }
}

public partial class Home
{
    private Button btnRegistration;
    private StackLayout slSchoolMenu;
    private CollectionView cvSchoolMenu;
    private StackLayout slTelecallerMenu;
    private CollectionView cvTelecallerMenu;
    private StackLayout slGalravo;
    private CollectionView cvGalravoMenu;
    private CollectionView cvEduServices;
    private StackLayout slGMRT;
    private CollectionView cvGMRT;
    private CollectionView cvKB;
    private StackLayout slVidnyanganga;
    private CollectionView cvVidnyanganga;
    private CollectionView cvTws;
    private StackLayout slLearnAcademics;
    private CollectionView cvLearnAcademics;

    private void InitializeComponent()
    {
        Color frameBorderColor = Color.FromArgb("#2EE5FF");
        Color headingColor = Color.FromArgb("#034F80");

        Frame CreateMenuFrame(double padding, View content) => new Frame
        {
            CornerRadius = 10,
            BackgroundColor = Colors.AliceBlue,
            Padding = new Thickness(padding),
            BorderColor = frameBorderColor,
            Margin = new Thickness(0, 0, 0, 7),
            Content = content
        };

        Label CreateHeading(string text) => new Label
        {
            Text = text,
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.CenterAndExpand,
            TextColor = headingColor
        };

        CollectionView CreateMenuList(ItemsLayoutOrientation orientation, int span, Func<object> loadTemplate, EventHandler<SelectionChangedEventArgs> selectionChanged)
        {
            CollectionView menuList = new()
            {
                SelectionMode = SelectionMode.Single,
                EmptyView = "No items to display",
                ItemsLayout = new GridItemsLayout(orientation)
                {
                    Span = span,
                    HorizontalItemSpacing = 5,
                    VerticalItemSpacing = 5
                },
                ItemTemplate = new DataTemplate(loadTemplate)
            };
            menuList.SelectionChanged += selectionChanged;
            return menuList;
        }

        Title = "Educational Services";
        BackgroundColor = Colors.White;

        btnRegistration = new Button
        {
            Text = "Login OR Register",
            CornerRadius = 20,
            BorderWidth = 1,
            BorderColor = Colors.Black,
            Margin = new Thickness(10)
        };
        btnRegistration.Clicked += btnRegistration_Clicked;

        cvSchoolMenu = CreateMenuList(ItemsLayoutOrientation.Vertical, 4, CreateSchoolMenuItem, cvSchoolMenu_SelectionChanged);
        StackLayout schoolMenuContent = new() { HeightRequest = 220 };
        if (Application.Current.Resources.TryGetValue("SelectableItemStyle", out object selectableItemStyle))
            schoolMenuContent.Style = selectableItemStyle as Style;
        schoolMenuContent.Children.Add(CreateHeading("School Admin Panel"));
        schoolMenuContent.Children.Add(cvSchoolMenu);
        slSchoolMenu = new StackLayout
        {
            IsVisible = false,
            Children = { CreateMenuFrame(10, schoolMenuContent) }
        };

        cvTelecallerMenu = CreateMenuList(ItemsLayoutOrientation.Horizontal, 1, CreateTelecallerMenuItem, cvTelecallerMenu_SelectionChanged);
        slTelecallerMenu = new StackLayout
        {
            IsVisible = false,
            Children =
            {
                CreateMenuFrame(5, new StackLayout
                {
                    HeightRequest = 105,
                    Children = { CreateHeading("Tele Sales Menu"), cvTelecallerMenu }
                })
            }
        };

        cvGalravoMenu = CreateMenuList(ItemsLayoutOrientation.Vertical, 4, CreateGalravoMenuItem, cvGalravoMenu_SelectionChanged);
        slGalravo = new StackLayout { HeightRequest = 90, Children = { cvGalravoMenu } };
        Frame galravoFrame = CreateMenuFrame(10, new StackLayout
        {
            Children = { CreateHeading("परख (Galravo)"), slGalravo }
        });

        // Core's GetEduServices menu (its ids: DBT, AAQ, GKTest, Video), switched on in Home.Menus.
        cvEduServices = CreateMenuList(ItemsLayoutOrientation.Horizontal, 1, CreateMenuTile, cvEduServices_SelectionChanged);
        Frame eduServicesFrame = CreateMenuFrame(10, new StackLayout { HeightRequest = 105, Children = { CreateHeading("Edu Services"), cvEduServices } });

        cvGMRT = CreateMenuList(ItemsLayoutOrientation.Horizontal, 1, CreateGMRTMenuItem, cvGMRT_SelectionChanged);
        slGMRT = new StackLayout
        {
            HeightRequest = 90,
            Children = { CreateHeading("GMRT Virtual Science Exhibition 2025"), cvGMRT }
        };
        Frame gmrtFrame = CreateMenuFrame(10, slGMRT);

        cvKB = CreateMenuList(ItemsLayoutOrientation.Vertical, 3, CreateKBMenuItem, CvKB_SelectionChanged);
        Frame kbFrame = CreateMenuFrame(10, new StackLayout
        {
            Children =
            {
                CreateHeading("ज्ञानगंगा विश्वकोश"),
                new StackLayout { HeightRequest = 160, Children = { cvKB } }
            }
        });

        cvVidnyanganga = CreateMenuList(ItemsLayoutOrientation.Vertical, 3, CreateVidnyangangaMenuItem, cvVidnyanganga_SelectionChanged);
        slVidnyanganga = new StackLayout
        {
            HeightRequest = 210,
            Children = { CreateHeading("Vidnyan Ganga - विज्ञान गंगा"), cvVidnyanganga }
        };
        Frame vidnyangangaFrame = CreateMenuFrame(10, slVidnyanganga);

        cvTws = CreateMenuList(ItemsLayoutOrientation.Horizontal, 1, CreateTwsMenuItem, cvTws_SelectionChanged);
        Frame twsFrame = CreateMenuFrame(10, new StackLayout
        {
            Children =
            {
                CreateHeading("Talk with Scientist"),
                new StackLayout { HeightRequest = 80, Children = { cvTws } }
            }
        });

        cvLearnAcademics = CreateMenuList(ItemsLayoutOrientation.Horizontal, 1, CreateLearnAcademicsMenuItem, cvLearnAcademics_SelectionChanged);
        slLearnAcademics = new StackLayout { HeightRequest = 80, Children = { cvLearnAcademics } };
        Frame learnAcademicsFrame = CreateMenuFrame(10, new StackLayout
        {
            Children = { CreateHeading("Other Academic Resources"), slLearnAcademics }
        });

        StackLayout menuSections = new()
        {
            Children =
            {
                slSchoolMenu,
                slTelecallerMenu,
                galravoFrame,
                eduServicesFrame,
                gmrtFrame,
                kbFrame,
                new AdViews.AdViewControl { HeightRequest = 50 },
                vidnyangangaFrame,
                twsFrame,
                new AdViews.AdViewControl { HeightRequest = 50 },
                learnAcademicsFrame
            }
        };

        Content = new ScrollView
        {
            Content = new StackLayout
            {
                Padding = new Thickness(10),
                Children =
                {
                    btnRegistration,
                    new AdViews.AdViewControl { HeightRequest = 50 },
                    menuSections
                }
            }
        };
    }

    // Every menu list shows the same tile: the item's image over its name. Core's SchoolMenu items
    // give MenuImage and MenuName; the server's ApplicationSchoolMenu items give NAME.
    private static object CreateMenuTile()
    {
        Image image = new() { HeightRequest = 50, WidthRequest = 50 };
        image.SetBinding(Image.SourceProperty, nameof(SchoolMenu.MenuImage));
        Label name = new() { HorizontalTextAlignment = TextAlignment.Center, TextColor = Colors.Black, FontSize = 12 };
        name.SetBinding(Label.TextProperty, nameof(SchoolMenu.MenuName));
        Label serverName = new() { HorizontalTextAlignment = TextAlignment.Center, TextColor = Colors.Black, FontSize = 12 };
        serverName.SetBinding(Label.TextProperty, nameof(ApplicationSchoolMenu.NAME));
        return new StackLayout { Padding = new Thickness(5), Children = { image, name, serverName } };
    }

    private object CreateSchoolMenuItem() => CreateMenuTile();
    private object CreateTelecallerMenuItem() => CreateMenuTile();
    private object CreateGalravoMenuItem() => CreateMenuTile();
    private object CreateGMRTMenuItem() => CreateMenuTile();
    private object CreateKBMenuItem() => CreateMenuTile();
    private object CreateVidnyangangaMenuItem() => CreateMenuTile();
    private object CreateTwsMenuItem() => CreateMenuTile();
    private object CreateLearnAcademicsMenuItem() => CreateMenuTile();
}
