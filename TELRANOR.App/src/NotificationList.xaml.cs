/*
 * Asynchronously loads notifications for the member's selected student each time the page appears
 * and binds them to cvNotice.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using System;
using Microsoft.Maui.Controls;

namespace TELRANOR.App.Views;

public partial class NotificationList : ContentPage
{
	public NotificationList()
	{
		InitializeComponent();
	}
    protected async override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            NotificationMsg notificationMsg = new NotificationMsg();
            var notificationList = await notificationMsg.GetNotificationByStudentId(App.Member.SecurityKey, App.Member.SelectedStudent.StudentId);
            cvNotice.ItemsSource = notificationList;
        }
        catch (Exception ex)
        {
            // Because OnAppearing is async void, no caller can observe failures, so they are
            // logged here instead.
            ex.SaveErrorLog(App.Member, "NotificationList.OnAppearing");
        }
    }
}
