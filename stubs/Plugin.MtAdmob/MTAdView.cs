// Stand-in for the ad plugin: a plain view that holds its settings; no ads are served.
using Xamarin.Forms;

namespace MarcTron.Plugin.Controls
{
    public class MTAdView : View
    {
        public string AdsId { get; set; }
        public bool PersonalizedAds { get; set; }
    }
}

// The app imports these namespaces; each holds one type so that they exist.
namespace MarcTron.Plugin
{
    public static class AdPlugin { }
}

namespace Plugin.MtAdmob
{
    public static class AdSettings { }
}

namespace Plugin.MtAdmob.Interface
{
    public interface IAdPlugin { }
}
