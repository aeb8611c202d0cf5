/*
 * A page with three buttons: one opens a video search in the browser, one reads a fixed passage on
 * natural indicators aloud, and one stops that speech. The speak and stop handlers share one
 * cancellation source field, which each speak click replaces and the stop click cancels.
 */
using System;
using System.Threading;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Media;
using Microsoft.Maui.ApplicationModel;

namespace TELRANOR.App.Views.Galravo
{
    public partial class DemoContentActivity : ContentPage
    {
        /// <summary>
        /// Holds the source for the newest speech, or null once it ends; only the speak handler
        /// sets or clears it.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource;

        public DemoContentActivity()
        {
            InitializeComponent();
        }

        private async void OnWatchVideoButtonClicked(object sender, EventArgs e)
        {
            await Launcher.OpenAsync("https://www.youtube.com/results?search_query=ncert+class+10th+chemistry+chapter+acid+base+and+salt");
        }

        private async void OnTextToSpeechButtonClicked(object sender, EventArgs e)
        {
            string textToRead = @"Natural indicators are substances that help identify whether a solution is acidic, basic, or neutral by changing color. 1. Litmus
Source: Extracted from lichens.
Color Changes:
Acidic solution: Turns red.
Basic solution: Turns blue.
Additional Information: Available in solution form or as red and blue litmus paper.
2. Turmeric
Color Changes:
Basic solution: Turns red.
Acidic or neutral solution: Remains yellow.
Usage: Used in household stain testing (e.g., turmeric stain turning red with soap).
3. China Rose (Gudhal)
Color Changes:
Acidic solution: Turns dark pink (magenta).
Basic solution: Turns green.
Preparation: Prepared by soaking petals in warm water to extract the indicator. these indicators allows safe testing of substances without tasting or  touching potentially harmful materials";

            _cancellationTokenSource?.Dispose();
            var cancellationTokenSource = new CancellationTokenSource();
            // From here Stop reaches only this new source, not one from an earlier click.
            _cancellationTokenSource = cancellationTokenSource;

            try
            {
                // Cancelling the token makes SpeakAsync throw OperationCanceledException, which
                // the catch below turns into an alert.
                await TextToSpeech.SpeakAsync(textToRead, cancelToken: cancellationTokenSource.Token);
            }
            catch (OperationCanceledException)
            {
                await DisplayAlert("Stopped", "Speech operation was stopped.", "OK");
            }
            finally
            {
                cancellationTokenSource.Dispose();
                // Clears the field only if no later click replaced it, so an older speech ending
                // never drops the source Stop needs.
                if (_cancellationTokenSource == cancellationTokenSource)
                    _cancellationTokenSource = null;
            }
        }
        /// <summary>
        /// When no speech is running the field is null, so the click does nothing.
        /// </summary>
        private void OnStopButtonClicked(object sender, EventArgs e)
        {
            // Cancel the operation
            _cancellationTokenSource?.Cancel();
        }
    }
}
