/*
 * Start page that shows App.DefaultPageTitle centred. Two seconds after it appears, it replaces
 * the application's main page with a navigation page rooted at ItemsPage.
 */
using OldeTymeSayings.Views;
using System;
using Xamarin.Forms;

namespace OldeTymeSayings
{
    /// <summary>
    /// Shows the app's name for about two seconds, then the sayings list.
    /// </summary>
    public class Splash : ContentPage
    {
        public Splash()
        {
            Content = new Label
            {
                Text = App.DefaultPageTitle,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Device.StartTimer(TimeSpan.FromSeconds(2), () =>
            {
                Application.Current.MainPage = new NavigationPage(new ItemsPage());
                // Returning false stops the timer, so the swap happens once.
                return false;
            });
        }
    }
}
