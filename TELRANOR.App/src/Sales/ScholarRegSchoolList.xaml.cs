namespace TELRANOR.App.Views.Sales;

using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.App.Views.SchoolViews;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ScholarRegSchoolList : ContentPage
{
	List<School> lstSchool = new List<School>();
	School school = new School();
	string loginType = "";
	int loadVersion = 0;
	public ScholarRegSchoolList(string loginType)
	{
		InitializeComponent();
		this.loginType = loginType;
	}

    protected async override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // OnAppearing runs every time the page is shown again, so the items are cleared first
            // to avoid listing each school type twice.
            pickSchoolType.Items.Clear();
            pickSchoolType.Items.Add("Galravo School");
            pickSchoolType.Items.Add("Scholar School");
            // Setting the index raises SelectedIndexChanged, which starts loading the type 5 list.
            // A sales executive's list loaded below supersedes that load, even if it finishes later.
            pickSchoolType.SelectedIndex = 0;
            if(loginType == "SalesExecutive")
            {
                ++loadVersion;
                lstSchool = await school.GetSchoolBySalesExecutive(App.Member.SecurityKey);
            }
            cvSchoolList.ItemsSource = lstSchool;
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "ScholarRegSchoolList.OnAppearing");
        }
    }

    private async void cvSchoolList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var item = e.CurrentSelection.FirstOrDefault() as School;
        await Navigation.PushAsync(new SchoolMaster(item));
    }

    private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Clearing the search shows the full list again.
        if (string.IsNullOrWhiteSpace(e.NewTextValue))
        {
            cvSchoolList.ItemsSource = lstSchool;
        }
    }

    private void sbSearch_SearchButtonPressed(object sender, EventArgs e)
    {
        cvSchoolList.ItemsSource = lstSchool.Where((School list) =>
        {
            // The typed text is lowercased, so only the lowered school name matches regardless
            // of case. The other fields are compared as stored.
            return list.SchoolName.ToLower().Contains(sbSearch.Text.ToLower()) || list.Address1.ToString().Contains(sbSearch.Text) || list.ReferralCode.ToString().Contains(sbSearch.Text) || list.ContactNo.ToString().Contains(sbSearch.Text);
        });
    }

    private async void pickSchoolType_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (pickSchoolType.SelectedIndex != -1)
        {
            // Index 0, "Galravo School", loads type 5 and index 1, "Scholar School", loads type 4.
            // Keep this mapping in step with the items added in OnAppearing.
            int version = ++loadVersion;
            List<School> result;
            if (pickSchoolType.SelectedIndex == 0)
            {
                result = await school.GetScholarSchool(App.Member.SecurityKey, 5);
            }
            else
            {
                result = await school.GetScholarSchool(App.Member.SecurityKey, 4);
            }
            if (version != loadVersion)
                return;
            lstSchool = result;
            cvSchoolList.ItemsSource = null;
            cvSchoolList.ItemsSource = lstSchool;
        }
    }
}
