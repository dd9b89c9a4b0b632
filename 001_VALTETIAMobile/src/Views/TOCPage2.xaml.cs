using System;
using VALTETIA.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VALTETIA.SharedLibrary.Data;
using VALTETIA.Mobile.Services;
using System.Linq;
using Xamarin.Essentials;
using VALTETIA.Mobile.Models;

namespace VALTETIA.Mobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TOCPage2 : ContentPage
	{
		TOCViewModel vm;
		UserCookie _preferenceService;
		public TOCPage2()
		{
			InitializeComponent();

			_preferenceService = DependencyService.Get<UserCookie>();

			vm = (TOCViewModel)BindingContext;
        }
        
		async void TOCCollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{

			var selectedToc = e.CurrentSelection.FirstOrDefault() as ContentsData;

			if (selectedToc == null)
			{
				return;
			}

			// Navigate to the lesson page
			await Navigation.PushAsync(new LessonPage(selectedToc));

	// Important! Deselect the previously selected item        
		((CollectionView)sender).SelectedItem = null;
	}
        

		/// <summary>
		/// Runs when a teacher picks a manual entry. Requires registration first, then opens the
		/// lesson if paid, otherwise sends the user to sign in or payment.
		/// </summary>
		private async void lvQuaterOne_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// IsBusy guards against a second tap starting another navigation while the first is
			// still awaited.
			if (this.IsBusy == true)
			{
				return;
			}

			try
			{

				if (this.IsBusy == false)
					this.IsBusy = true;

				// Registration is checked before the selection is read, so an unregistered user is
				// redirected even on a null selection.
				if (!_preferenceService.IsRegistered())
				{
                    await Shell.Current.GoToAsync("/registration");
					return;
				}
				var content = e.SelectedItem as ContentsData;
				if (content == null)
				{
					return;
				}
				else
				{
					content.Caller = "t";

					// The second argument true marks the teacher edition, as opposed to the
					// student one.
					if (_preferenceService.IsPaid(content.Languages, true) == true)
					{
						await Navigation.PushAsync(new LessonPage2(content));
						((ListView)sender).SelectedItem = null;
						// Saves the manual for offline use only once; download flags are set only
						// when the save wrote at least one row.
						if(_preferenceService.IsDownloaded(content.Languages, true) == false)
						{
							var contents = vm.ManualContents;
							if (contents != null && await App.Database.Save(contents, content.Languages, content.CYear) > 0)
							{
								_preferenceService.SetDownload(content.Languages, true);
								_preferenceService.SetDownload(content.Languages);
							}
						}
					}
					else
					{

						var toc = _preferenceService.GetEmail();
						if (string.IsNullOrWhiteSpace(toc))
						{
							await Shell.Current.GoToAsync("//LoginPage");
						}
						else
						{
							// Payment is offered only when the manual is marked ready for sale and
							// the device has internet access.
							if (content.TReadyfS)
							{
								if (Connectivity.NetworkAccess == NetworkAccess.Internet)
								{
									PaystackModel pm = new PaystackModel();
									content.Category = "t";
									decimal price = content.PriceTeacher;
									pm.email = toc;
									pm.amount = price;
									await Application.Current.MainPage.Navigation.PushAsync(new PaymentPage(content, pm));
								}
								else
								{
									await Application.Current.MainPage.DisplayAlert("Error!", "No internet connection!, internet required to make purchase!", "OK");
								}
							}
							else
							{
								await Application.Current.MainPage.DisplayAlert("Info!", $"Sorry, {content.LanguageLabel} teacher's manual not ready for sales!", "OK");
							}
						}
						((ListView)sender).SelectedItem = null;
					}
				}
			}
			finally
			{
				// Cleared in finally so an early return or an exception never leaves the page
				// stuck busy.
				this.IsBusy = false;
			}
		}
	}
}
