/*
 * Drives a list screen of posts. The constructor immediately runs LoadItemsCommand, which fetches
 * posts for App.PostCategoryId, sorts them by title, upper-cases each title and fills Posts.
 * Selecting a post, whether through SelectedItem or ItemTapped, shows its title and content in an
 * alert that offers sharing through the platform share sheet. DeleteJobsiteCommand stores the post
 * in deleteItem and calls DeletePost, which deletes it through the model and, on success, removes
 * it and reloads the list.
 */
using OldeTymeSayings.Models;
using OldeTymeSayings.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Collections.ObjectModel;

namespace OldeTymeSayings.ViewModels
{
    public class ItemsViewModel : BaseViewModel
    {
        private WPPostModel _selectedItem;


        public ObservableCollection<Item> Items { get; }
        public ObservableCollection<WPPostModel> Posts { get; }
        public Command LoadItemsCommand { get; }
        public Command AddItemCommand { get; }
        public Command<WPPostModel> ItemTapped { get; }
        public Command DeleteJobsiteCommand { get; set; }

        /// <summary>
        /// Carries the post from DeleteJobsiteCommand into DeletePost, which takes no argument. It
        /// is cleared only after a successful delete.
        /// </summary>
        WPPostModel deleteItem { get; set; }

        public ItemsViewModel()
        {
            Title = "Olde Tyme Sayings";
            Items = new ObservableCollection<Item>();
            Posts = new ObservableCollection<WPPostModel>();
            IsBusy = true;
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());

            // Loading starts before the page appears. IsBusy was raised just before this call and
            // is lowered in ExecuteLoadItemsCommand's finally block.
            LoadItemsCommand.Execute(null);
            ItemTapped = new Command<WPPostModel>(OnItemSelected);
            DeleteJobsiteCommand = new Command<WPPostModel>(async item =>
            {
                deleteItem = item;
                await DeletePost();
            });
        }

        /// <summary>
        /// A null or empty response from the model means success. On success the post is removed
        /// from Posts and then the whole list is fetched again. On failure the post stays in
        /// deleteItem and the error text is shown.
        /// </summary>
        public async Task DeletePost()
        {
            IsBusy = true;
            WPPostModel model = deleteItem;
            string response = await model.DeletePost(model,App.CustomPostType);
            IsBusy = false;
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                if (!string.IsNullOrEmpty(response))
                {
                    await Application.Current.MainPage.DisplayAlert("Delete Error", response, "Ok");
                }
                else
                {
                    deleteItem = null;
                    Posts.Remove(model);
                    await Application.Current.MainPage.DisplayAlert("Jobsite Deleted", "Your Jobsite has been Deleted", "Ok");
                    await ExecuteLoadItemsCommand();
                }

            });
            IsBusy = false;
        }
        

        /// <summary>
        /// Both collections are cleared first, so an empty or failed fetch leaves the list empty.
        /// Sorting happens before upper-casing: titles "cat" and "Apple" sort as "Apple", "cat" and
        /// are shown as "APPLE", "CAT".
        /// </summary>
        async Task ExecuteLoadItemsCommand()
        {
            try
            {
                Items.Clear();
                Posts.Clear();
                List<WPPostModel> posts = await new WPPostModel().GetPostsEnum("",App.PostCategoryId);
                if(posts.Count == 0)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "No items available.", "Close");
                    return;
                }
                    
                List<WPPostModel> sorted = posts.OrderBy(x => x.title).ToList();
                foreach (var e in sorted)
                {
                    e.title = e.title.ToUpper();
                    Posts.Add(e);
                }
            }
            catch (Exception ex)
            {
                // Any exception shows the same message as an empty result, and the finally block
                // still lowers IsBusy.
                await Application.Current.MainPage.DisplayAlert("Error", "No items available.", "Close");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Resetting SelectedItem to null lets the same post count as a new selection later. The
        /// null passes through OnItemSelected, which returns early.
        /// </summary>
        public void OnAppearing()
        {
            IsBusy = true;
            SelectedItem = null;
        }

        /// <summary>
        /// The setter calls OnItemSelected on every assignment, null included.
        /// </summary>
        public WPPostModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                SetProperty(ref _selectedItem, value);
                OnItemSelected(value);
            }
        }

        async void OnItemSelected(WPPostModel item)
        {
            if (item == null)
                return;

            // With two buttons, DisplayAlert returns true only for the first one, "Share". The
            // shared text is the upper-cased title, a newline and the content, and the title also
            // heads the share sheet.
            if(await Application.Current.MainPage.DisplayAlert(item.title, item.content, "Share", "Close"))
            {
                string shareMessage = item.title.ToUpper() + System.Environment.NewLine + item.content;
                await ShareText(shareMessage,item.title);
            }
        }

        public async Task ShareText(string text,string title)
        {
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = text,
                Title = title
            });
        }

        /// <summary>
        /// Opens PostDetails modally with the tapped post, then clears the ListView selection so
        /// the same row can be tapped again.
        /// </summary>
        public async void list_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var post = e.Item as WPPostModel;
            await Application.Current.MainPage.Navigation.PushModalAsync(new PostDetails(post));
            ((ListView)sender).SelectedItem = null;
        }
    }
}
