/*
 * Handles a tap in the menu list by reading the tapped SchoolMenu's id and pushing the matching
 * school page, each built with the school of the member's currently selected student.
 */
using TELRANOR.Core.Model;
using System.Net.Mail;
using System.Net.NetworkInformation;

namespace TELRANOR.App.Views.Galravo;

public partial class GalravoTeacherHome : ContentPage
{
    private async void NavigateToPageOnTap(object sender, SelectionChangedEventArgs e)
    {
        // An empty selection or an item that is not a SchoolMenu gives a null id.
        var menuId = (e.CurrentSelection.FirstOrDefault() as SchoolMenu)?.MenuId;
        School school = App.Member.SelectedStudent.School;
        // A null id or any id outside these five cases matches nothing, so no page is pushed.
        switch(menuId)
        {
            case "ClassMaster":
                await Navigation.PushAsync(new SchoolViews.ClassesMaster(school));
                break;
            case "StaffMaster":
                await Navigation.PushAsync(new SchoolViews.StaffMaster(school));
                break;
            case "SchoolInfo":
                await Navigation.PushAsync(new SchoolViews.SchoolInfo(school));
                break;
            case "ClassesAllList":
                await Navigation.PushAsync(new SchoolViews.ClassesAllList(school));
                break;
            case "Dashboard":
                await Navigation.PushAsync(new SchoolViews.Dashboard(school));
                break;

        }
    }
}
