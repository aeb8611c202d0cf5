/*
 * Runs a ten-question assessment on a single page, showing one question layout at a time and
 * tracking which one is shown in currentQuestion. That counter decides both which layout the Next
 * button reveals and which answer field a radio selection fills. Questions 9 and 10 take free
 * text: their answers are copied from the editors by the submit handler or filled with fixed
 * sample text by their own buttons. On the tenth Next click, all ten answers go to a new
 * DemoAnswersheet page. The three photo buttons share one loader, which copies the picked image
 * into the app cache and shows it on the button that was tapped.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Maui.Graphics;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using TELRANOR.Core.Helper;

namespace TELRANOR.App.Views.Galravo;

public partial class DemoAssessment : ContentPage
{
	/// <summary>
	/// Starts at 1 and moves from 1 to 10 as Next is clicked.
	/// </summary>
	private int currentQuestion = 1;
	/// <summary>
	/// Path of the most recently loaded photo, shared by all three photo buttons; a cancelled pick
	/// resets it.
	/// </summary>
	private string photoImagePath = "";

	/// <summary>
	/// Radio answers for questions 1 to 8, passed in order to the answersheet; question 3 can also
	/// be set by the upload handler.
	/// </summary>
	private string selectedAnswerQ1 = "";
	private string selectedAnswerQ2 = "";
	private string selectedAnswerQ3 = "";
	private string selectedAnswerQ4 = "";
	private string selectedAnswerQ5 = "";
	private string selectedAnswerQ6 = "";
	private string selectedAnswerQ7 = "";
	private string selectedAnswerQ8 = "";
	/// <summary>
	/// Free-text answers; they stay empty unless the submit handler or a sample-answer button sets
	/// them.
	/// </summary>
	private string descriptiveAnswerQ9 = "";
	private string descriptiveAnswerQ10 = "";

	public DemoAssessment()
	{
		InitializeComponent();
	}
	// Event handler for RadioButton selection
	void OnOptionSelected(object sender, CheckedChangedEventArgs e)
	{
		// Only the checked event is used: a radio group also raises this event for the option
		// being unchecked, which would otherwise overwrite the answer.
		if (e.Value) // If RadioButton is checked
		{
			string selectedOption = (sender as RadioButton).Content.ToString();
			// The answer is filed under the question now shown, so picking an option while on
			// question 4 sets selectedAnswerQ4; a later pick overwrites it.
			if (currentQuestion == 1)
				selectedAnswerQ1 = selectedOption;
			else if (currentQuestion == 2)
				selectedAnswerQ2 = selectedOption;
			else if (currentQuestion == 3)
				selectedAnswerQ3 = selectedOption;
			else if (currentQuestion == 4)
				selectedAnswerQ4 = selectedOption;
			else if (currentQuestion == 5)
				selectedAnswerQ5 = selectedOption;
			else if (currentQuestion == 6)
				selectedAnswerQ6 = selectedOption;
			else if (currentQuestion == 7)
				selectedAnswerQ7 = selectedOption;
			else if (currentQuestion == 8)
				selectedAnswerQ8 = selectedOption;
		}
	}

	/// <summary>
	/// Each click hides the current layout, shows the next one and then increments the counter, so
	/// the counter always matches the visible layout.
	/// </summary>
	async void OnNextClicked(object sender, EventArgs e)
	{
		if (currentQuestion == 1)
		{
			Question1Layout.IsVisible = false;
			Question2Layout.IsVisible = true;
			currentQuestion++;
		}
		else if (currentQuestion == 2)
		{
			Question2Layout.IsVisible = false;
			Question3Layout.IsVisible = true;
			currentQuestion++;
		}
		else if (currentQuestion == 3)
		{
			Question3Layout.IsVisible = false;
			Question4Layout.IsVisible = true;
			currentQuestion++;
		}
		else if (currentQuestion == 4)
		{
			Question4Layout.IsVisible = false;
			Question5Layout.IsVisible = true;
			currentQuestion++;
		}
		else if (currentQuestion == 5)
		{
			Question5Layout.IsVisible = false;
			Question6Layout.IsVisible = true;
			currentQuestion++;
		}
		else if (currentQuestion == 6)
		{
			Question6Layout.IsVisible = false;
			Question7Layout.IsVisible = true;
			currentQuestion++;
		}
		else if (currentQuestion == 7)
		{
			Question7Layout.IsVisible = false;
			Question8Layout.IsVisible = true;
			currentQuestion++;
		}
		else if (currentQuestion == 8)
		{
			Question8Layout.IsVisible = false;
			Question9Layout.IsVisible = true;
			currentQuestion++;
		}
		else if (currentQuestion == 9)
		{
			Question9Layout.IsVisible = false;
			Question10Layout.IsVisible = true;
			// From question 10 on, the next click leaves the page instead of advancing.
			NextButton.Text = "View Answersheet"; // Change button text on last question
			currentQuestion++;
		}
		else if (currentQuestion == 10)
		{
			// Navigate to results page after last question
			await Navigation.PushAsync(new DemoAnswersheet(
				selectedAnswerQ1, selectedAnswerQ2, selectedAnswerQ3, selectedAnswerQ4,
				selectedAnswerQ5, selectedAnswerQ6, selectedAnswerQ7, selectedAnswerQ8,
				descriptiveAnswerQ9, descriptiveAnswerQ10
			));
		}
	}
	/// <summary>
	/// Copies the picked photo into the cache directory and shows that copy on the given button.
	/// </summary>
	async Task LoadPhotoAsync(FileResult? photo, ImageButton imageButton)
	{
		try
		{
			if (photo is null)
			{
				photoImagePath = null;
				return;
			}

			// save the file into local storage 
			var newFile = Path.Combine(FileSystem.CacheDirectory, photo.FileName);

			// File.Create replaces an existing cache file with the same name, so picking a file
			// with the same name again overwrites the earlier copy.
			using (var stream = await photo.OpenReadAsync())
			using (var newStream = File.Create(newFile))
				await stream.CopyToAsync(newStream);

			imageButton.Source = ImageSource.FromFile(newFile);
			photoImagePath = newFile;
		}
		catch (Exception ex)
		{
			// Errors are logged here and not rethrown, so the caller's catch blocks never see copy
			// failures.
			ExceptionLog.SaveErrorLog(ex, App.Member, "EditProfile.LoadPhotoAsync");
		}
	}

	/// <summary>
	/// A denied permission shows an alert, while other errors are only logged.
	/// </summary>
	async void btnImageQ3_Clicked(object sender, EventArgs e)
	{
		try
		{
			// pick the photo
			var photo = await MediaPicker.PickPhotoAsync();

			await LoadPhotoAsync(photo, btnPhotoQ3);
		} 
		catch (FeatureNotSupportedException fnsEx)
		{
			// Feature not supported on the device
			ExceptionLog.SaveErrorLog(fnsEx, App.Member, "EditProfile.btnImage_Clicked");
		}
		catch (PermissionException pEx)
		{
			// Permissions not granted
			await DisplayAlert("No Camera", "Permissions not granted.", "OK");
		}
		catch (Exception ex)
		{
			// Other error has occurred.
			ExceptionLog.SaveErrorLog(ex, App.Member, "EditProfile.btnImage_Clicked");
		}
	}

	/// <summary>
	/// The editors are read only here, so OnNextClicked passes text typed into them only after this
	/// handler has run.
	/// </summary>
	void OnSubmitClicked(object sender, EventArgs e)
	{
		descriptiveAnswerQ9 = DescriptiveEditorQ9.Text;
		descriptiveAnswerQ10 = DescriptiveEditorQ10.Text;
	}

	void OnUploadImageClicked(object sender, EventArgs e)
	{
		// Stores fixed sample text as the question 3 answer and shows it in the editor.
		selectedAnswerQ3 = " It is a chemical reaction acid reacts with a base to produce salt and water\n {Acid + Base +> Salt + Water}";
		DescriptiveEditor.Text = selectedAnswerQ3;
	}
	void Button_Clicked(object sender, EventArgs e)
	{
		// Sets both the field and the editor, so the sample answer reaches the answersheet without
		// a submit.
		descriptiveAnswerQ9 = "Natural indicators are used to find the substance acidic or basic. It change color depending on the substance.";
		DescriptiveEditorQ9.Text = descriptiveAnswerQ9;
	}

	void Button_Clicked_1(object sender, EventArgs e)
	{
		descriptiveAnswerQ10 = "Turmeric change color in base substance that why it is used for natural indicator";
		DescriptiveEditorQ10.Text = descriptiveAnswerQ10;
	}


	/// <summary>
	/// Same pick-and-load flow as for question 3, aimed at the question 9 button.
	/// </summary>
	async void btnPhotoQ9_Clicked(object sender, EventArgs e)
	{
		try
		{
			// pick the photo
			var photo = await MediaPicker.PickPhotoAsync();

			await LoadPhotoAsync(photo, btnPhotoQ9);
		}
		catch (FeatureNotSupportedException fnsEx)
		{
			// Feature not supported on the device
			ExceptionLog.SaveErrorLog(fnsEx, App.Member, "EditProfile.btnImage_Clicked");
		}
		catch (PermissionException pEx)
		{
			// Permissions not granted
			await DisplayAlert("No Camera", "Permissions not granted.", "OK");
		}
		catch (Exception ex)
		{
			// Other error has occurred.
			ExceptionLog.SaveErrorLog(ex, App.Member, "EditProfile.btnImage_Clicked");
		}
	}

	/// <summary>
	/// Same flow, aimed at the question 10 button.
	/// </summary>
	async void btnPhotoQ10_Clicked(object sender, EventArgs e)
	{
		try
		{
			// pick the photo
			var photo = await MediaPicker.PickPhotoAsync();

			await LoadPhotoAsync(photo, btnPhotoQ10);
		}
		catch (FeatureNotSupportedException fnsEx)
		{
			// Feature not supported on the device
			ExceptionLog.SaveErrorLog(fnsEx, App.Member, "EditProfile.btnImage_Clicked");
		}
		catch (PermissionException pEx)
		{
			// Permissions not granted
			await DisplayAlert("No Camera", "Permissions not granted.", "OK");
		}
		catch (Exception ex)
		{
			// Other error has occurred.
			ExceptionLog.SaveErrorLog(ex, App.Member, "EditProfile.btnImage_Clicked");
		}
	}
}
