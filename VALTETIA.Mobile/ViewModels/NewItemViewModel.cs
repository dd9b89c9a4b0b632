/*
 * Backs a form that creates an Item from a text and a description. Save is enabled only while both
 * are non-blank; it stores the item with a new GUID through DataStore and goes back one page.
 * Cancel only goes back.
 */
using System;
using System.ComponentModel;
using VALTETIA.Mobile.Models;
using Xamarin.Forms;

namespace VALTETIA.Mobile.ViewModels
{
    public class NewItemViewModel : BaseViewModel
    {
        string text;
        string description;

        public NewItemViewModel()
        {
            SaveCommand = new Command(OnSave, ValidateSave);
            CancelCommand = new Command(OnCancel);
            // Every property change, including Text and Description, re-evaluates whether Save can
            // run, so the button follows the input.
            PropertyChanged +=
                (_, __) => SaveCommand.ChangeCanExecute();
        }

        private bool ValidateSave()
        {
            return !String.IsNullOrWhiteSpace(text)
                && !String.IsNullOrWhiteSpace(description);
        }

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

        public Command SaveCommand { get; }
        public Command CancelCommand { get; }

        async void OnCancel()
        {
            // This will pop the current page off the navigation stack
            await Shell.Current.GoToAsync("..");
        }

        async void OnSave()
        {
            // A fresh GUID string as Id gives each saved item its own key.
            Item newItem = new Item()
            {
                Id = Guid.NewGuid().ToString(),
                Text = Text,
                Description = Description
            };

            await DataStore.AddItemAsync(newItem);

            // This will pop the current page off the navigation stack
            await Shell.Current.GoToAsync("..");
        }
    }
}
