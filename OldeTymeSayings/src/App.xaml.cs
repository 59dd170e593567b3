/*
 * Keeps app-wide settings in static fields, shows a Splash page at launch and, when the app
 * starts, picks the ad unit ID for the platform it runs on.
 */
using OldeTymeSayings.Models;
using Plugin.MtAdmob.Interface;
using Xamarin.Forms;
using Xamarin.Essentials;
using Plugin.MtAdmob;
using Newtonsoft.Json;
using OldeTymeSayings.Utils;
using System.Net.Http;

namespace OldeTymeSayings
{
    public partial class App : Application
    {
        public static string AdminUserName = "";
        public static string AdminPassword = "";
        public static string WebAPIBaseUrl = "https://sayings-site.example/";
        public static int PostCategoryId = 11;
        public static string CustomPostType = "";
        public static string CustomUserRole = "";
        public static string DefaultPageTitle = "Olde Tyme Sayings";
        public static WPUserModel LoggedInUser = new WPUserModel();
        public static string droidAdID = "ANDROID_AD_UNIT_ID_PLACEHOLDER";
        public static string IosAdID = "IOS_AD_UNIT_ID_PLACEHOLDER";
        /// <summary>
        /// Set in OnStart from one of the two platform IDs above, so code that reads it before
        /// OnStart runs gets the initial value.
        /// </summary>
        public static string AdID = "";

        public App()
        {
            InitializeComponent();

            // The app opens on Splash, assigned after InitializeComponent has loaded the App XAML.
            MainPage = new Splash();
        }

        protected override void OnStart()
        {
            // Any platform other than iOS, not only Android, gets the Android ad ID.
            if (Device.RuntimePlatform == Device.iOS)
            {
                AdID = App.IosAdID;
            }
            else
            {
                AdID = App.droidAdID;
            }
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
