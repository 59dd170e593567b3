/*
 * Detail page for one post. After loading its XAML, it binds to a new ItemDetailViewModel that
 * holds the given post as JobsitePost.
 */
using OldeTymeSayings.Models;
using OldeTymeSayings.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OldeTymeSayings.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemDetailPage : ContentPage
    {
        public ItemDetailPage(WPPostModel post)
        {
            InitializeComponent();
            BindingContext = new ItemDetailViewModel { JobsitePost = post };
        }
    }
}
