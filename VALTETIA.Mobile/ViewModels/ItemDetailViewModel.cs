/*
 * Shows one item's details, picked by the ItemId query parameter that Shell copies in on
 * navigation. Setting ItemId starts a fetch from DataStore, which fills Id, Text and Description.
 */
using System;
using Xamarin.Forms;
using VALTETIA.Mobile.Models;

namespace VALTETIA.Mobile.ViewModels
{
    [QueryProperty(nameof(ItemId), nameof(ItemId))]
    public class ItemDetailViewModel : BaseViewModel
    {
        private string itemId;
        private string text;
        private string description;
        /// <summary>
        /// Plain auto-property, so unlike Text and Description it raises no change notification
        /// when LoadItemId sets it.
        /// </summary>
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

        public string ItemId
        {
            get
            {
                return itemId;
            }
            set
            {
                itemId = value;
                // Runs unawaited from the setter, so every assignment, repeated ones included,
                // starts a new fetch.
                LoadItemId(value);
            }
        }

        public async void LoadItemId(string itemId)
        {
            try
            {
                // Any exception here is swallowed, including a null item failing at item.Id, which
                // leaves the earlier values shown.
                var item = await DataStore.GetItemAsync(itemId);
                Id = item.Id;
                Text = item.Text;
                Description = item.Description;
            }
            catch (Exception)
            {
            }
        }
    }
}
