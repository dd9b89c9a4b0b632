/*
 * Exposes a bindable list of items that it reloads from DataStore, and uses Shell routes to open a
 * new-item page or a detail page for an item. Loading raises IsBusy around the fetch. Setting
 * SelectedItem and running ItemTapped both end in OnItemSelected, which builds the detail route
 * from the item's Id.
 */
using VALTETIA.Mobile.Models;
using VALTETIA.Mobile.Views;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace VALTETIA.Mobile.ViewModels
{
    public class ItemsViewModel : BaseViewModel
    {
        private Item _selectedItem;

        public System.Collections.ObjectModel.ObservableCollection<Item> Items { get; }
        public Command LoadItemsCommand { get; }
        public Command AddItemCommand { get; }
        public Command<Item> ItemTapped { get; }

        public ItemsViewModel()
        {
            Title = "Browse";
            Items = new System.Collections.ObjectModel.ObservableCollection<Item>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());

            ItemTapped = new Command<Item>(OnItemSelected);

            AddItemCommand = new Command(OnAddItem);
        }
        async Task ExecuteLoadItemsCommand()
        {
            IsBusy = true;
            try
            {
                // The list is cleared before the await, so it stays empty while the fetch runs;
                // each later Add raises its own collection change.
                Items.Clear();
                var items = await DataStore.GetItemsAsync(true);
                foreach (var item in items)
                {
                    Items.Add(item);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Because this runs in finally, IsBusy drops back to false even if the fetch
                // throws.
                IsBusy = false;
            }
        }
        public void OnAppearing()
        {
            IsBusy = true;
            // Clearing the selection goes through OnItemSelected, which returns early on null, so
            // nothing navigates and the same item can be picked again.
            SelectedItem = null;
        }
        public Item SelectedItem
        {
            get => _selectedItem;
            set
            {
                SetProperty(ref _selectedItem, value);
                // This runs on every set, so assigning the same item again still triggers
                // navigation.
                OnItemSelected(value);
            }
        }
        async void OnAddItem(object obj)
        {
            await Shell.Current.GoToAsync("NewItemPage");
        }
        async void OnItemSelected(Item item)
        {
            // A null item, as sent when the selection is cleared, must not build a route.
            if (item == null)
                return;

            // This will push the ItemDetailPage onto the navigation stack
            await Shell.Current.GoToAsync($"ItemDetailPage?{nameof(ItemDetailViewModel.ItemId)}={item.Id}");
        }
    }
}
