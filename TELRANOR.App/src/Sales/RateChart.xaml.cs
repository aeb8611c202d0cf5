/*
 * Compiled XAML page whose next-button handler pushes a PurchaseOrder page onto the navigation
 * stack.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace TELRANOR.App.Views.Sales;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class RateChart : ContentPage {
    public RateChart() {
        InitializeComponent();
    }
    private async void btnNext_Clicked(object sender, EventArgs e) {
        // Pushing keeps this page beneath the new one, so back navigation returns here.
        await Navigation.PushAsync(new PurchaseOrder(null, null));
    }
}
