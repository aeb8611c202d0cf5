/*
 * Builds a tabbed page whose tabs, added after InitializeComponent, are the FranchiseFreeMember
 * and FranchisePaidMember pages.
 */
using Microsoft.Maui.Controls.StyleSheets;

namespace TELRANOR.App.Views.Sales;

public partial class FranchiseMemberDetail : TabbedPage
{
	public FranchiseMemberDetail()
	{
		InitializeComponent();

        // Add the tabs
        Children.Add(new FranchiseFreeMember());
        Children.Add(new FranchisePaidMember());
    }
}
