namespace VALTETIA.Mobile.Views;

using VALTETIA.Mobile.BusinessUtilities.BusinessProcessors;
using VALTETIA.Mobile.Messages;
using VALTETIA.Mobile.ViewModels;
using VALTETIA.Mobile.Models;
using VALTETIA.SharedLibrary;
using VALTETIA.SharedLibrary.Helpers;
using Microsoft.AppCenter.Crashes;
using Refit;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TOCPage3 : ContentPage
{
	public TOCPage3()
	{
		InitializeComponent();
		BindingContext = new ProposalTOCViewModel();
	}
	/// <summary>
	/// Chatter runs on every appearance, including returns from other pages, and only when the
	/// binding context is a ChatterViewModel; otherwise the cast yields null and nothing runs.
	/// </summary>
	protected override void OnAppearing()
	{
		base.OnAppearing();
		(BindingContext as ChatterViewModel)?.Chatter();
	}
}
