/*
 * Tabbed page holding ProjectListing, then SchoolProjectListing, in that order.
 */
namespace TELRANOR.App.Views.ScienceExhibition;

public partial class ExhibitionDetail : TabbedPage
{
    public ExhibitionDetail()
	{
		InitializeComponent();
        Children.Add(new ProjectListing());
        Children.Add(new SchoolProjectListing());
    }

}
