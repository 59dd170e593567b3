/*
 * Shows one post on its own page. The constructor stores the post, and each time the page appears
 * it sets the bar colors, fills the title and body labels with the body's HTML formatting removed,
 * and sets the ad id. Sharing reads those labels back, and an SMS helper reports failures in
 * alerts.
 */
using MarcTron.Plugin;
using OldeTymeSayings.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OldeTymeSayings.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PostDetails : ContentPage
    {
        WPPostModel Item { get; set; }
        public PostDetails(WPPostModel item)
        {
            InitializeComponent();
            // Item is whatever the caller passed, including null; OnAppearing reads Item.title and
            // Item.content without a check.
            Item = item;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The cast yields null when the main page is not a NavigationPage; the empty catch
            // then swallows the exception so the labels below are still filled.
            try
            {
                NavigationPage navigationPage = Application.Current.MainPage as NavigationPage;
                navigationPage.BarBackgroundColor = Color.Black;
                navigationPage.BarTextColor = Color.White;
            }
            catch (Exception)
            {
            }
            var helper = new Helper();
            txtTitle.Text = Item.title;
            txtDetails.Text = helper.RemoveHtmlFormatting(Item.content);
            Title = Item.title;
            myAds.AdsId = App.AdID;
        }

        private void myAds_AdsLoaded(object sender, EventArgs e)
        {
            // The ad view is shown only once an ad has loaded.
            myAds.IsVisible = true;
        }

        public async void btnShare_Clicked(object sender, EventArgs e)
        {
            // Reads the labels filled in OnAppearing, so the shared text is the cleaned body
            // rather than the raw HTML.
            string shareMessage = txtTitle.Text.ToUpper() + Environment.NewLine
                + txtDetails.Text;
            await ShareText(shareMessage, txtTitle.Text);
        }

        public async Task ShareText(string text, string title)
        {
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = text,
                Title = title
            });
        }

        public async Task SendSms(string messageText, string recipient)
        {
            try
            {
                // The message is composed for the single recipient, wrapped in a one-element
                // array.
                await Sms.ComposeAsync(new SmsMessage(messageText, new[] { recipient }));
            }
            catch (FeatureNotSupportedException)
            {
                // Sms is not supported on this device.
                await DisplayAlert("Not Supported", "Sorry, your device does not support Texting.", "Ok");
            }
            catch (Exception ex)
            {
                // Other error has occurred.
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        private void btnTest_Clicked(object sender, EventArgs e)
        {
        }
    }
}
