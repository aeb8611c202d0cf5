using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using System.Collections.Generic;

namespace TELRANOR.App.Views.UserProfile;

public partial class GDCoinStatement : ContentPage
{
    public GDCoinStatement()
    {
        InitializeComponent();
    }

    /// <summary>
    /// async void is the only form an override of OnAppearing allows; an exception thrown after an
    /// await here is not caught by any caller, so it is caught and logged here.
    /// </summary>
    protected async override void OnAppearing()
    {
        base.OnAppearing();

        List<GDCoin> lstGDCoin = new List<GDCoin>();
        GDCoin gdCoin = new GDCoin();

        // The balance is fetched before the transaction list, so the label text is set before the
        // list is requested.
        try
        {
            gdCoin = await gdCoin.GetGDCoinBalance(App.Member.SecurityKey);
            lblGDCoin.Text = "GD Coins Balance: " + gdCoin.GDCoinQty.ToString();

            lstGDCoin = await gdCoin.GetGDCoinTranByMemberId(App.Member.SecurityKey);
            cvGDCoinStatement.ItemsSource = lstGDCoin;
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "GDCoinStatement.OnAppearing");
        }
    }
}
