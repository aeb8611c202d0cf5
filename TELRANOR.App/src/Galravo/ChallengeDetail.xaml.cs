/*
 * Tabbed page holding three tabs in order: solved challenges, challenge list, ranking.
 */
namespace TELRANOR.App.Views.Galravo;

public partial class ChallengeDetail : TabbedPage
{
    public ChallengeDetail()
	{
        InitializeComponent();
        Children.Add(new SolvedChallanges());
        Children.Add(new ChallangesList());
        Children.Add(new ChallangeRanking());
    }
}
