namespace VALTETIA.Mobile.Views
{
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class YouthPage : global::Xamarin.Forms.ContentPage
    {
    }
}
