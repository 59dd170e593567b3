// Stands in for Android launching the app: points it at the site named by WP_URL, WP_USER and
// WP_APP_PASSWORD, starts MainActivity, then hands the console to the phone stand-in until input ends.
using System;
using Xamarin.Forms.Platform.Android;

namespace OldeTymeSayings.Droid
{
    public static class Program
    {
        public static void Main()
        {
            UseSettings();
            new MainActivity().Launch();
            string line;
            while ((line = Console.ReadLine()) != null)
                Screen.Type(line);
        }

        /// <summary>Takes WP_URL, WP_USER and WP_APP_PASSWORD from the environment where they are set.</summary>
        public static void UseSettings()
        {
            App.WebAPIBaseUrl = Environment.GetEnvironmentVariable("WP_URL") ?? App.WebAPIBaseUrl;
            App.AdminUserName = Environment.GetEnvironmentVariable("WP_USER") ?? App.AdminUserName;
            App.AdminPassword = Environment.GetEnvironmentVariable("WP_APP_PASSWORD") ?? App.AdminPassword;
        }
    }
}
