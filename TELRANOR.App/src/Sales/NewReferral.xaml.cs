/*
 * Lets the user enter a referral contact's name, description and mobile number, or edit an
 * existing one. The constructor stores an optional contact, OnAppearing copies its values into the
 * fields, and the submit handler checks the input. It then calls Update with the contact's
 * AllocationId when a contact was passed, or Save with the current member's id when none was, and
 * closes the modal page when that succeeds.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using System;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace TELRANOR.App.Views.Sales
{
    public partial class NewReferral : ContentPage
    {
        /// <summary>
        /// Null means a new contact is being created; non-null switches submit to Update.
        /// </summary>
        private CallingContact? selectedContact;

        public NewReferral(CallingContact? contact)
        {
            InitializeComponent();
            selectedContact = contact;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs each time the page appears, so the fields are refilled from the stored contact
            // every time.
            if (selectedContact != null)
            {
                txtName.Text = selectedContact.CustomerName;
                txtDescription.Text = selectedContact.Description;
                txtMobileNo.Text = selectedContact.MobileNo;
            }
        }

        private async void btnSubmit_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(txtName.Text) && !string.IsNullOrWhiteSpace(txtDescription.Text) && !string.IsNullOrWhiteSpace(txtMobileNo.Text))
                {
                    // Exactly ten characters are required, so a 9- or 11-character entry shows the
                    // alert and nothing is sent.
                    if (txtMobileNo.Text.Length != 10)
                    {
                        await this.DisplayAlert(App.AppName, "Mobile number not correct.", "Ok");
                        return;
                    }
                    CallingContact callingContact = new CallingContact();
                    var result = false;

                    if (selectedContact != null)
                    {
                        result = await callingContact.Update(App.Member.SecurityKey, selectedContact.AllocationId, txtName.Text, txtDescription.Text, txtMobileNo.Text);
                    }
                    else
                    {                        
                        result = await callingContact.Save(App.Member.SecurityKey, App.Member.MemberId, txtName.Text, txtDescription.Text, txtMobileNo.Text, 46);
                    }

                    if (result)
                    {
                        await this.DisplayAlert(App.AppName, "Contact saved successfully.", "Ok");
                        // Fields are cleared before the modal page is popped.
                        txtName.Text = "";
                        txtDescription.Text = "";
                        txtMobileNo.Text = "";

                        await Navigation.PopModalAsync();
                    }
                    else
                    {
                        await this.DisplayAlert(App.AppName, "Contact not saved successfully.", "Ok");
                    }
                    
                }
                else
                {
                    await this.DisplayAlert(App.AppName, "Please fill all fields.", "Ok");
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, and the user sees no alert.
                ExceptionLog.SaveErrorLog(ex, App.Member, "NewReferral.btnSubmit_Clicked");
            }
        }
    }
}
