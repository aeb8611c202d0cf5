using TELRANOR.App.LocalDatabase;
using TELRANOR.App.Views.UserProfile;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using MonkeyCache.FileStore;
using System;
using System.Collections.Generic;

#if ANDROID
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android;
using AndroidX.Work;
using Java.Util.Concurrent;
using Google.Android.Material.BottomNavigation;
#endif
using TELRANOR.Core.Services;
using Microsoft.Maui.ApplicationModel;

namespace TELRANOR.App;

public partial class App : Application
{
    public static string DeepLink { get; set; }
    public static bool IsAnyLogin { get; set; }
    public static string AppName
    {
        get { return "Growing Dots"; }   
    }
    public static Member Member { get; set; }
    public static int ReloadCounter { get; set; }
    public bool IsLogin { get; set; }
    public static List<EduService> ActiveService { get; set; }
    public static IServiceProvider Services { get; private set; }


    public App(IServiceProvider services)
    {
        InitializeComponent();
        IsAnyLogin = false;
        Services = services;

        // Set the application ID for storing local data
        Barrel.ApplicationId = "zenrania.GrowingDots";
        CreateSetting();
        if (IsLogin)
            MainPage = new UserList();
        else
            MainPage = new AppShell();
    }

    private async void CreateSetting()
    {
        try
        {
            LocalDB db = new LocalDatabase.LocalDB();

            List<TELRANOR.Core.Model.LDBSetting> lstSetting = new List<TELRANOR.Core.Model.LDBSetting>();
            lstSetting = db.SelectSetting();


            if (lstSetting == null)
            {
                IsLogin = false;
                return;
            }
            if (lstSetting[0].MemberId > 0)
            {
                if (lstSetting[0].securityKey == "NAV")
                {
                    IsLogin = false;
                }
                else
                {
                    IsLogin = true;
                    await SecureStorage.Default.SetAsync("memberId", lstSetting[0].MemberId.ToString());
                }
            }
            else
            {
                IsLogin = false;
            }
        }
        catch (Exception ex)
        {
            System.Console.WriteLine($"CreateSetting Error: {ex.Message.ToString()}");
        }
    }
  

    protected override async void OnStart()
    {

        // Check and request storage permission
        if (!await CheckAndRequestStoragePermissionAsync())
        {
            // Notify the user if permission is not granted
            await App.Current.MainPage.DisplayAlert("Permission Required", "This app requires storage permissions to function correctly.", "OK");
            return;
        }
    }

    public async Task<bool> CheckAndRequestStoragePermissionAsync()
    {
        var status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();

        if (status != PermissionStatus.Granted)
        {
            status = await Permissions.RequestAsync<Permissions.StorageRead>();
        }

        return status == PermissionStatus.Granted;
    }

    /// <summary>
    /// Shows a message of the app to the member, as an alert on the current page.
    /// </summary>
    public static async Task OpenNotification(TELRANOR.Core.Models.ViewModels.NotificationMessage notificationMessage)
    {
        await Current.MainPage.DisplayAlert(notificationMessage.Title, notificationMessage.Body, "Ok");
    }
}
