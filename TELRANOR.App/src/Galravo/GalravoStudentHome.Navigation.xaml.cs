/*
 * Handles the student home page's navigation buttons, each pushing a new page instance onto the
 * navigation stack. Practice and achievements queue the push on the main thread without awaiting
 * it, while progress, settings and levels await it and show an alert naming the handler if it
 * throws.
 */
using AndroidX.Lifecycle;
using TELRANOR.App.Model;
using TELRANOR.App.Model.Galravo;
using TELRANOR.App.Services.Galravo;
using TELRANOR.App.ViewModels;
using TELRANOR.App.Views.Galravo.Galravo;
using TELRANOR.Core.Models.Galravo.Foundation;
using TELRANOR.Core.Models.Galravo.Results;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using System.Text.Json;

namespace TELRANOR.App.Views.Galravo;

[XamlCompilation(XamlCompilationOptions.Skip)]
public partial class GalravoStudentHome : ContentPage
{
    /// <summary>
    /// The push is queued on the main thread and its task is not awaited, so the handler returns
    /// before navigation completes.
    /// </summary>
    private void  OnPracticeClicked(object  sender, EventArgs e)
        => Device.BeginInvokeOnMainThread(() => Navigation.PushAsync(new GalravoPracticing()));

    private void  OnAchievementClicked(object  sender  , EventArgs e)
        => Device.BeginInvokeOnMainThread(() => Navigation.PushAsync(new GalravoAchivements()));

    async  void  OnProgressClicked  (object sender, EventArgs e)
    {
        // Awaiting inside the try lets the catch handle a failed push, since an exception leaving
        // an async void handler has no caller to receive it.
        try{     await Navigation.PushAsync(new GalravoProgress()); }
        
          catch (Exception ex)
           {
            await DisplayAlert("Error" ,
                    $"There is an Error on Navigating {nameof(OnProgressClicked)}",
                    "OK");
           }
    }

    private async void OnSettingsClicked  (  object sender, EventArgs e)
    {
        try{ await Navigation.PushAsync(new GalravoStudentSettings()); }
        
          catch(Exception ex)
           {
            await DisplayAlert("Error"          ,$"There is an Error on Navigating {nameof(OnSettingsClicked)}","OK");
            } 
    }

    private  async  void     OnLevelsClicked(object sender, EventArgs e)
    {
        try
        {
            // A new view model is built on each click, so every pushed reading page gets its own
            // instance.
            await Navigation.PushAsync(new GalravoReadingPage(new GalravoReadingSegmentViewModel()));
        }
        catch(Exception ex){
             await DisplayAlert("Error",$"There is an Error on Navigating {nameof(OnLevelsClicked)}","OK");
            }  
        }
}
