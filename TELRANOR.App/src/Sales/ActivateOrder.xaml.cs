/*
 * Lets the user attach a receipt photo and/or typed payment details to the order given at
 * construction, then submit it for activation. Tapping the image picks a photo, copies it into the
 * cache directory and shows it, keeping its path in a field that submit later reads back as bytes.
 * Submit needs at least one input and closes the modal page on success.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using Font = Microsoft.Maui.Font;
using Rect = Microsoft.Maui.Graphics.Rect;
using Size = Microsoft.Maui.Graphics.Size;

namespace TELRANOR.App.Views.Sales;

public partial class ActivateOrder
{
    private Order selectedOrder = new Order();

    private School school = new School();

    /// <summary>
    /// Null or empty means no photo is attached, and submit checks this before reading any file.
    /// </summary>
    private string photoImagePath = "";

    public ActivateOrder(Order order)
	{
		InitializeComponent();
        selectedOrder = order;
    }

    private async Task LoadPhotoAsync(FileResult photo)
    {
        // canceled
        if (photo == null)
        {
            // A cancelled pick also drops any earlier photo, so submit will no longer send it.
            photoImagePath = null;
            return;
        }

        // save the file into local storage
        var newFile = Path.Combine(FileSystem.CacheDirectory, photo.FileName);
        using (var stream = await photo.OpenReadAsync())
        using (var newStream = File.OpenWrite(newFile))
            await stream.CopyToAsync(newStream);

        imgReceipt.Source = ImageSource.FromFile(newFile);
        photoImagePath = newFile;

    }

    private async void imgReceipt_Clicked(object sender, EventArgs e)
    {
        try
        {
            var photo = await MediaPicker.PickPhotoAsync();
            await LoadPhotoAsync(photo);
        }
        catch (FeatureNotSupportedException fnsEx)
        {
            // Feature is not supported on the device
        }
        catch (PermissionException pEx)
        {
            // Permissions not granted
            await DisplayAlert("No Camera", $"Permissions not granted.", "OK");
        }
        catch (Exception ex)
        {
            // Other error has occurred.
        }
    }

    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {

            // Either input is enough on its own: a photo with blank text passes, and so does text
            // with no photo.
            if(!string.IsNullOrEmpty(photoImagePath) || !string.IsNullOrWhiteSpace(txtPaymentDetails.Text))
            {
                selectedOrder.SecurityKey = App.Member.SecurityKey;
                
                if(!string.IsNullOrEmpty(photoImagePath))
                {
                    // The stored name comes from the current millisecond Unix time, e.g. 1234
                    // gives receipt_1234.jpg, whatever the picked file was called.
                    selectedOrder.PaymentImage = $"receipt_{DateTimeOffset.Now.ToUnixTimeMilliseconds()}.jpg";

                    selectedOrder.PaymentImageData = System.IO.File.ReadAllBytes(photoImagePath);
                }


                // The text is sent as it is, even blank, when only a photo was given.
                selectedOrder.PaymentDetails = txtPaymentDetails.Text;
                selectedOrder.SecurityKey = App.Member.SecurityKey;

                if (await selectedOrder.ActicateOrder(selectedOrder))
                {
                    await DisplayAlert(App.AppName, "Order activated successfully.", "Ok");
                    // The page closes only on a true result; on false the user stays on it to try
                    // again.
                    await Navigation.PopModalAsync();
                }
                else
                {
                    await DisplayAlert(App.AppName, "Order not activated successfully.", "Ok");
                }
            }
            else
            {
                await DisplayAlert(App.AppName, "Please select image or enter payment details", "Ok");
            }
            
            

        }
        catch (Exception ex)
        {
            // Errors are only logged here, and the user sees no alert.
            ExceptionLog.SaveErrorLog(ex, App.Member, "ActivateOrder.btnSubmit_Clicked");
        }
    }

}
