/*
 * Shows the signed-in caller's contacts grouped by status and opens a calling list for the tapped
 * status, or the scheduled-calls page. Each appearance clears the stored calling-list index and
 * reloads the statuses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELRANOR.Core.Model;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Storage;

namespace TELRANOR.App.Views.Sales;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DashboardTeleCaller : ContentPage
{
    private List<Status> lstStatus = new List<Status>();
    private Status status = new Status();

    public DashboardTeleCaller()
    {
        InitializeComponent();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        if (Preferences.ContainsKey("calllingListIndex"))
        {
            Preferences.Remove("calllingListIndex");
        }
        // Runs on every appearance, so the list is replaced with fresh counts after returning from
        // a pushed page.
        lstStatus = await status.GetStatuswiseContactsByCaller(App.Member.SecurityKey);
        cvStatus.ItemsSource = lstStatus;
    }

    private async void cvStatus_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Yields null when the selection is cleared.
        Status selectedStatus = e.CurrentSelection.FirstOrDefault() as Status;
        await Navigation.PushAsync(new CallingList(selectedStatus));
    }

    private async void btnScheduleCall_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new ScheduleCalls());
    }
}
