using System;
using VALTETIA.Mobile.Services;
using VALTETIA.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManualCarouselHomePage : ContentPage
    {
        ManualCarouselHomeViewModel vm;
        UserCookie _cookies;
        public ManualCarouselHomePage() {
            InitializeComponent ();

            _cookies = DependencyService.Get<UserCookie>();
             vm = (ManualCarouselHomeViewModel)BindingContext;
            // The branch is chosen once, when the page is built.
            if (vm.CarouselCount > 0)
            {
                Device.StartTimer(TimeSpan.FromSeconds(5), () =>
                {
                    // Wraps past the last item back to the first: with a count of 10, position 9
                    // becomes 0.
                    MainCarouselView.Position = (MainCarouselView.Position + 1) % vm.CarouselCount;
                    // Returning true keeps the timer repeating every five seconds.
                    return true;
                });
            } else
            {
                int defaultCarouselCount = 10;
                int carouselCount = _cookies.GetCarouselCount();
                // A stored count of zero or less keeps the default of ten.
                if (carouselCount > 0)
                {defaultCarouselCount = carouselCount;}
                
                Device.StartTimer(TimeSpan.FromSeconds(5), () =>
                {
                    MainCarouselView.Position = (MainCarouselView.Position + 1) % defaultCarouselCount;
                    return true;
                });
            }
        }

        void MainCarouselView_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            var previousItem = e.PreviousItem;
            var currentItem = e.CurrentItem;
        }
    }
}
