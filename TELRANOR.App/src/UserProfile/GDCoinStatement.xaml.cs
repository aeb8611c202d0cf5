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

        List<GDCoin> LGdCoin = new List<GDCoin>();
        GDCoin GdCoin = new GDCoin();

        // The balance is fetched before the transaction list, so the label text is set before the
        // list is requested.
        try
        {
            GdCoin = await GdCoin.GetGDCoinBalance(App.Member.SecurityKey);
            lblGDCoin.Text = "GD Coins Balance: " + GdCoin.GDCoinQty.ToString();

            LGdCoin = await GdCoin.GetGDCoinTranByMemberId(App.Member.SecurityKey);
            cvGDCoinStatement.ItemsSource = LGdCoin;
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "GDCoinStatement.OnAppearing");
        }
    }
}
