/*
 * Shows schools in a list view, fetched again each time the page appears; selecting one opens its
 * registration page, and search filters by name or town.
 */
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.ScienceExhibition;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using Microsoft.Maui.Controls.Xaml;

namespace TELRANOR.App.Views.ScienceExhibition;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SchoolList : ContentPage
{
    /// <summary>
    /// Unfiltered source list; both search filtering and clearing the search read from it.
    /// </summary>
    List<SchoolReg> lstSchool = new List<SchoolReg>();

    public SchoolList()
	{
		InitializeComponent();
	}

    protected override async void OnAppearing()
    {
        base.OnAppearing();      
        // Runs on every appearance, so returning from another page refetches the schools.
        this.lstSchool = await new SchoolReg().GetAllSchool();
        this.lvSchool.ItemsSource = this.lstSchool;

    }

    private async void lvSchool_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        var data = e.SelectedItem as SchoolReg;
        // Null arrives when the selection is cleared, so there is nothing to open.
        if (data == null)
            return;
        await Navigation.PushAsync(new SchoolRegistration(data.SchoolId, "Dashboard", null));
    }

    /// <summary>
    /// Only restores the full list; typed text filters nothing until search is pressed.
    /// </summary>
    private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (string.IsNullOrWhiteSpace(e.NewTextValue)) //user deletes all of the text
        {
            // clear the search
            this.lvSchool.ItemsSource = this.lstSchool;

        }
    }

    private void sbSearch_SearchButtonPressed(object sender, EventArgs e)
    {
        // The query and each name and town are lowercased, so matching ignores case.
        this.lvSchool.ItemsSource = this.lstSchool.Where(list => list.SchoolName.ToLower().Contains(this.sbSearch.Text.ToLower())|| list.SchoolTown.ToLower().Contains(this.sbSearch.Text.ToLower()));
    }
}
