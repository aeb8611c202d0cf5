/*
 * Shows a tree of content titles in a paged collection view and keeps a row of breadcrumb buttons
 * in slNavigation. OnAppearing clears the breadcrumbs and loads the children of the title passed
 * in through the query. DisplayCategories resets paging, fetches the children and calls
 * DisplayItems to show one page. Selecting a category in the list drills down and adds a
 * breadcrumb button. Selecting anything else loads HTML into the web view. The paging fields are
 * shared by DisplayItems and the back and next handlers, and every DisplayCategories call sets
 * them back to the first page.
 */
using TELRANOR.App.Helper;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;

namespace TELRANOR.App.Views.KnowledgeBank;

[QueryProperty(nameof(title), "title")]
[QueryProperty(nameof(titleId), "titleId")]
public partial class KBCategories : ContentPage
{
   
	/// <summary>
	/// Page size; lists of this many titles or fewer are shown whole, with the paging bar hidden.
	/// </summary>
	int onePageItems = 9;
    /// <summary>
    /// displyItemFrom is the zero-based index of the first shown item; displyItemTo is one past the
    /// last shown item and is also the "to" number in the status label.
    /// </summary>
    int displyItemFrom, displyItemTo;
    bool isContentDisplay;
    /// <summary>
    /// All children of the current title; DisplayItems shows a slice of this list.
    /// </summary>
    List<ContentTitle> lstMainCategory = new List<ContentTitle>();
    ContentDataService contentDataService = new ContentDataService();

    /// <summary>
    /// title and titleId are filled from the navigation query and read in OnAppearing.
    /// </summary>
    public string title { get; set; }
    public long titleId { get; set; }
   

    public KBCategories()
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Clearing first means the button added below is always at index 0, and returning to the
        // page restarts at the query title.
        slNavigation.Children.Clear();
        DisplayCategories(title,titleId,true);
    }

    private void DisplayCategories(string title, long titleId, bool IsAddButton)
    {
        try
        {
            // Any newly loaded list starts on its first page.
            displyItemFrom = 0; 
            displyItemTo = onePageItems;
            // Breadcrumb clicks pass false, since their button already exists.
            if (IsAddButton)
            {
                AddButton(title, titleId);
            }
            slCategories.IsVisible = true;
            gridContent.IsVisible = false;
            Title = title;

            //Retrieve sub categories
            lstMainCategory = contentDataService.GetChildTitles(titleId);

            //Change image location
            foreach (var st in lstMainCategory)
            {
                // An empty image name uses the bundled placeholder; any other name is prefixed
                // with the category image base URI.
                if (st.CoverImage == "")
                    st.CoverImage = "article.svg";
                else
                    st.CoverImage = Setting.categoryImageURI + st.CoverImage;                    
            }

            DisplayItems();

        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "KBCategories.DisplayCategories");
        }
    }

    private void DisplayItems()
    {          
        // With 9 items or fewer the whole list is bound and the paging state is ignored.
        if (lstMainCategory.Count <= onePageItems)
        {
            slPaging.IsVisible = false;
            cvSubCategory.ItemsSource = lstMainCategory;
        }
        else
        {
            slPaging.IsVisible = true;
            int take = onePageItems;

            //Decide back button enable/Disable status
            if (displyItemFrom == 0)
                btnBack.IsEnabled = false;
            else
                btnBack.IsEnabled = true;

            //Decide next button enable/Disable status
            if (displyItemTo >= lstMainCategory.Count)
            {
                btnNext.IsEnabled = false;
                // Clamps the last page: with 20 items and From=18, To=27, take = 20 - (27 - 9) = 2
                // and To becomes 20, so the label reads "From 19 to 20 out of 20".
                take = lstMainCategory.Count - (displyItemTo - take);
                displyItemTo = lstMainCategory.Count;
            }
            else
            {
                btnNext.IsEnabled = true;
            }

            //Update count
            lblPagingStatus.Text = "From " + (displyItemFrom + 1).ToString() + " to " + displyItemTo.ToString() + " out of " + lstMainCategory.Count.ToString();

            //Retrieve items and display
            cvSubCategory.ItemsSource = null;
            // Bounds check so GetRange cannot throw; otherwise the full list is shown.
            if (displyItemFrom >= 0 && displyItemFrom < lstMainCategory.Count
                 && take >= 0 &&  displyItemFrom + take <= lstMainCategory.Count)
            {
                List<ContentTitle> list = lstMainCategory.GetRange(displyItemFrom, take);
                cvSubCategory.ItemsSource = list;
            }
            else
            {
                cvSubCategory.ItemsSource = lstMainCategory;
            }
        }
    }

    private void AddButton(string title, long titleId)
    {
        // The titleId is carried in CommandParameter only so OnButtonClicked can read it back; no
        // Command is attached.
        Button button = new Button
        {
            Text = title,
            CommandParameter = titleId// Pass titleId as a parameter
        };

        // Subscribe to the Clicked event
        button.Clicked += OnButtonClicked;

        slNavigation.Children.Add(button);
    }

    private void OnButtonClicked(object sender, EventArgs e)
    {
        Button clickedButton = (Button)sender;
        object param = clickedButton.CommandParameter;

        // The button's position in the breadcrumb row decides which later buttons are removed.
        int index = slNavigation.Children.IndexOf(clickedButton);

        switch (index)
        {
            // First button: drop every button after it, then reload the root children without
            // adding a button. After removing two of three buttons only one is left, so the second
            // check does not fire.
            case 0:           
                {
                    //User selected first button
                    // Case 1: Remove the last two buttons
                    if (slNavigation.Children.Count == 3)
                    {
                        slNavigation.Children.RemoveAt(2);
                        slNavigation.Children.RemoveAt(1);
                    }

                    // Case 2: Remove second button only
                    if (slNavigation.Children.Count == 2)                    
                        slNavigation.Children.RemoveAt(1);
                    
                    //Loda head menu items
                    DisplayCategories(clickedButton.Text, Convert.ToInt64(param),false);                    
                    break;
                }
            // Second button: drop the third button if there is one, then reload this level.
            case 1:
                {
                    //Button 2 clicked - if last botton opens a content then remove child button                    
                    if(slNavigation.Children.Count == 3)
                    {
                        slNavigation.Children.RemoveAt(2);

                        //Loda Child menu items
                        DisplayCategories(clickedButton.Text, Convert.ToInt64(param),false);                    
                    }
                    else
                    {
                        DisplayCategories(clickedButton.Text, Convert.ToInt64(param),false);
                    }
                   
                    break;
                }
            // Third button: nothing to remove; just reload its children. Buttons at index 3 or
            // later fall to default and do nothing.
            case 2:
                {
                    //User selected second button
                    //Loda Child menu items
                    DisplayCategories(clickedButton.Text, Convert.ToInt64(param),false);
                    break;
                }           
            default:
                // Handle other cases or no case at all
                break;
        }
    }

    async private void cvSubCategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // FirstOrDefault returns null when the selection is cleared, and then nothing is opened.
        ContentTitle ct = e.CurrentSelection.FirstOrDefault() as ContentTitle;
        if (ct == null)
            return;

        // Categories drill down and add a breadcrumb; other titles open their HTML content.
        if(ct.IsCategory)
        {
            isContentDisplay = false;
            DisplayCategories(ct.TitleName, ct.ContentTitleId,true);
        }
        else 
        {
            isContentDisplay = true;

            //Dispaly Title
            Title = ct.TitleName;

            //Diplay web content
            slCategories.IsVisible = false;
            gridContent.IsVisible = true;

            // The URL is the content base URI plus the title id plus ".htm". The grid is already
            // visible while this await is pending.
            string html = await TELRANOR.App.Helper.Utilities.GetHtmlContentAsync(Setting.dnyContentURI + ct.ContentTitleId.ToString() + ".htm");            

            // The fetched fragment is wrapped in a full document whose body scrolls with WebKit
            // touch scrolling.
            html = "<!DOCTYPE html><html><head><style>body {overflow: auto;-webkit-overflow-scrolling: touch;}</style></head><body>" + html + "</body></html>";

            var source = new HtmlWebViewSource
            {
                Html = html
            };

            wvHtmlPage.Source = source;
        }
    }

    void btnBack_Clicked(System.Object sender, System.EventArgs e)
    {
        // Steps back one page. The end moves down to the previous multiple of 9: a clamped To=20
        // has remainder 2 and becomes 18, while From goes from 18 to 9.
        displyItemFrom = displyItemFrom - onePageItems;

        //Adjust next display upto page   
        int remainder = displyItemTo % onePageItems;
        if (remainder == 0)
            displyItemTo = displyItemTo - onePageItems;
        else
            displyItemTo = displyItemTo - remainder;

        DisplayItems();
    }

    void btnNext_Clicked(System.Object sender, System.EventArgs e)
    {
        // Both bounds move forward one page; DisplayItems clamps To if this passes the list's end.
        displyItemFrom = displyItemFrom + onePageItems;
        displyItemTo = displyItemTo + onePageItems;
        DisplayItems();
    }
}
