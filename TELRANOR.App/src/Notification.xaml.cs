/*
 * Fetches the current member's notifications each time the page appears and shows them in the
 * cvNotification list.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Services;
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace TELRANOR.App.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class Notification : ContentPage
{
	public Notification()
	{
		InitializeComponent();
	}
	protected override void OnAppearing()
	{
		base.OnAppearing();
		try
		{
			var notifications = new NotificationService().GetMemberNotification(App.Member.SecurityKey);
            cvNotification.ItemsSource = notifications;
		}
		catch (Exception ex)
		{
			// Failures are logged with this page's method name, and the list keeps whatever it
			// showed before.
			ex.SaveErrorLog(App.Member, "Notification.OnAppearing");
		}
	}
}
