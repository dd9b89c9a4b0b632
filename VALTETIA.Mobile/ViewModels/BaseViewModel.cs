using CommunityToolkit.Mvvm.ComponentModel;
using VALTETIA.Mobile.Models;
using VALTETIA.Mobile.Services;
using Xamarin.Forms;

namespace VALTETIA.Mobile.ViewModels
{
    /// <summary>
    /// The base of every view model: change notification, the busy flag and the title.
    /// </summary>
    public class BaseViewModel : ObservableObject
    {
        public IDataStore<Item> DataStore => DependencyService.Get<IDataStore<Item>>();

        bool isBusy;
        public bool IsBusy
        {
            get => isBusy;
            set => SetProperty(ref isBusy, value);
        }

        string title = string.Empty;
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }
    }
}
