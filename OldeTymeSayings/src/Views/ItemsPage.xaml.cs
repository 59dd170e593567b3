/*
 * Lists posts through one ItemsViewModel. It routes list taps and each appearing to that model,
 * and opens an ItemDetailPage from a row's Edit menu item.
 */
using OldeTymeSayings.Models;
using OldeTymeSayings.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OldeTymeSayings.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemsPage : ContentPage
    {
        ItemsViewModel _viewModel;

        public ItemsPage()
        {
            InitializeComponent();
            BindingContext = _viewModel = new ItemsViewModel();
            list.ItemTapped += _viewModel.list_ItemTapped;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }

        async void Edit_Clicked(object sender, EventArgs e)
        {
            // The cast expects the menu item's binding context to be its row's post.
            await Navigation.PushAsync(new ItemDetailPage((WPPostModel)((MenuItem)sender).BindingContext));
        }
    }
}
