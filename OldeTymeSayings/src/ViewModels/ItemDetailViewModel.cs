/*
 * Backs a detail screen for one post and a small contact form. Assigning JobsitePost copies the
 * post's id, title and content into Id, Text, Description and Title. EditItemCommand then writes
 * Text and Description back into that post, sends it through the model's UpdatePost on a
 * background task, and reports the result on the main thread. The contact fields name, email and
 * phone are shown or hidden through ShowAddNewForm and ShowDetails. SelectContact opens the form,
 * AddContact validates it and returns to the details, and CancelAddNewCommand clears and hides it.
 * ShareCommand opens a text message built from Title and Description.
 */
using OldeTymeSayings.Models;
using OldeTymeSayings.Views;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace OldeTymeSayings.ViewModels
{
    /// <summary>
    /// Xamarin.Forms navigation sets ItemId from the query parameter of the same name; the setter
    /// only stores the value.
    /// </summary>
    [QueryProperty(nameof(ItemId), nameof(ItemId))]
    public class ItemDetailViewModel : BaseViewModel
    {
        private string itemId;
        private string text;
        private string description;
        private bool showaddnewform;
        private bool showdetails;
        private string _name;
        public string name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        private string _email;
        public string email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        private string _phone;
        public string phone
        {
            get => _phone;
            set => SetProperty(ref _phone, value);
        }
        public string Id { get; set; }

        public string Text
        {
            get => text;
            set => SetProperty(ref text, value);
        }

        public string Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }

        public bool ShowDetails
        {
            get => showdetails;
            set => SetProperty(ref showdetails, value);
        }

        public bool ShowAddNewForm
        {
            get => showaddnewform;
            set => SetProperty(ref showaddnewform, value);
        }

        public Command EditItemCommand { get; }
        public Command CancelAddNewCommand { get; set; }

        public Command ShareCommand { get; set; }

        public string ItemId
        {
            get
            {
                return itemId;
            }
            set
            {
                itemId = value;
            }
        }
        private WPPostModel _WPPostModel;
        /// <summary>
        /// Assigning a post immediately copies its fields through LoadJobsitePostId. A null post
        /// throws inside that method's try and is caught, so the earlier values stay in place.
        /// </summary>
        public WPPostModel JobsitePost
        {
            get => _WPPostModel;
            set
            {
                _WPPostModel = value;
                LoadJobsitePostId(value);
            }
        }

        public Command AddNewContactCommand { get; set; }

        public Command PickContactCommand { get; set; }
        public Command DeleteContactCommand { get; set; }

        public ItemDetailViewModel()
        {
            ShowDetails = true;
            PickContactCommand = new Command(SelectContact);
            ShareCommand = new Command(SendSMS);
            // Task.Run moves UpdatePost off the UI thread, which is why UpdatePost posts its alert
            // back through MainThread. The CanExecute delegate returns true, so the command never
            // disables itself.
            EditItemCommand = new Command(async () => await Task.Run(async () => await UpdatePost()),() => true);
            AddNewContactCommand = new Command(AddContact);
            // The fields are cleared before the form is hidden, so a later "Add New" opens an
            // empty form.
            CancelAddNewCommand = new Command(()=> {
                ClearAddNewMemberForm();
                ShowAddNewForm = false;
            },() => true);
        }
        /// <summary>
        /// Builds the upper-cased Title, a newline, then Description. For example, "Early bird" and
        /// "gets the worm" give "EARLY BIRD" over "gets the worm". Sms.ComposeAsync opens the
        /// messaging app with that text for the user to send.
        /// </summary>
        async void SendSMS(object obj)
        {

            string smsMessage = Title.ToUpper() + System.Environment.NewLine + Description;
            try
            {

                string phoneNumber = "";
                await Sms.ComposeAsync(new SmsMessage(smsMessage, new[] { phoneNumber }));
            }
            catch (FeatureNotSupportedException fbsEx)
            {
                // Devices without SMS support make ComposeAsync throw
                // FeatureNotSupportedException. Any other exception reaches the next handler,
                // which shows its message.
                await Application.Current.MainPage.DisplayAlert("Not Supported", "Sorry, your device does not support Texting.", "Ok");
            }
            catch (Exception ex)
            {

                // Other error has occurred.
                await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        async void AddContact()
        {
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(email) || string.IsNullOrEmpty(phone) )
            {
                await Application.Current.MainPage.DisplayAlert("Error", "All fields are required.", "Ok");
                return;
            }

            if(!email.Contains("@") || !email.Contains("."))
            {
                await Application.Current.MainPage.DisplayAlert("Error", "A valid Email is required.", "Ok");
                return;
            }

            ShowAddNewForm = false;
            ShowDetails = true;
        }
        /// <summary>
        /// The action sheet returns the text of the tapped button. "From Contacts" fills the form
        /// from a device contact, "Add New" opens the form with whatever the fields already hold,
        /// and "Cancel" leaves the view unchanged.
        /// </summary>
        async void SelectContact(object obj)
        {
            var answer = await Application.Current.MainPage.DisplayActionSheet("Add Team Member", "Cancel", null, "From Contacts", "Add New");
            if (answer.Equals("From Contacts"))
            {
                try
                {
                    var contact = await Contacts.PickContactAsync();

                    // A null contact means nothing was picked, so the form stays hidden.
                    if (contact == null)
                        return;

                    var phones = contact.Phones;
                    var emails = contact.Emails;

                    // Only the first email and first phone are taken. A contact with none keeps
                    // the previous email or phone value, because those fields are assigned only
                    // when the list is non-empty.
                    this.name = contact.DisplayName;
                    if (emails.Count > 0)
                        this.email = emails[0].EmailAddress;
                    if (phones.Count > 0)
                        this.phone = phones[0].PhoneNumber;

                    ShowAddNewForm = true;
                }
                catch (Exception ex)
                {
                    // Pick contact failed
                    await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "Ok");
                }
            }else if(answer.Equals("Add New"))
            {
                ShowAddNewForm = true;
            }
        }

        /// <summary>
        /// Needs JobsitePost to be set first. A null or empty response means success, and any other
        /// string is shown as the error. IsBusy drops before the alert, and the alert runs on the
        /// main thread because the command calls this method from a worker thread.
        /// </summary>
        public async Task UpdatePost()
        {
            IsBusy = true;
            JobsitePost.title = Text;
            JobsitePost.content = Description;
            string response = await JobsitePost.UpdatePost(JobsitePost, App.CustomPostType);
            IsBusy = false;
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                if(!string.IsNullOrEmpty(response))
                {
                    await Application.Current.MainPage.DisplayAlert("Update Error", response, "Ok"); 
                }
                else
                    await Application.Current.MainPage.DisplayAlert("Jobsite Updated", "Your Jobsite has been updated", "Ok");
            });
        }
        /// <summary>
        /// Title also receives the post title, so the page heading and the SMS text built in
        /// SendSMS use it.
        /// </summary>
        public async void LoadJobsitePostId(WPPostModel item)
        {
            IsBusy = true;

            try
            {
                Id = item.id.ToString();
                Text = item.title;
                Description = item.content;
                Title = item.title;
            }
            catch(Exception ex)
            {

            }

            IsBusy = false;
        }

        public async void LoadItemId(string itemId)
        {
        }

        /// <summary>
        /// The cleared fields would fail AddContact's check until they are filled again.
        /// </summary>
        void ClearAddNewMemberForm()
        {
            name = string.Empty;
            email = string.Empty;
            phone = string.Empty;

        }
    }
}
