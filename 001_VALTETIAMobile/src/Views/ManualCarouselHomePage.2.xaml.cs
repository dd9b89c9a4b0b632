using VALTETIA.Mobile.Models;
using VALTETIA.Mobile.ViewModels;
using System;
using Xamarin.CommunityToolkit.Core;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManualCarouselHomePage : ContentPage
    {
        private IndicatorView manualIndicator;
        private CarouselView MainCarouselView;

        public ManualCarouselHomePage()
        {
            InitializeComponent();
        }

        private void MainCarouselView_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            try
            {
                // Keeps the dots in step with the carousel when the item changes through the
                // CurrentItem binding as well as by swiping; any exception is dropped so a failed
                // update never stops paging.
                manualIndicator.Position = (sender as CarouselView).Position;
            }
            catch (Exception ex)
            {
            }
        }

        private static object Resource(string key)
        {
            return Application.Current.Resources[key];
        }

        private static FontImageSource CreateIcon(string glyph, string lightColorKey, string darkColorKey)
        {
            var icon = new FontImageSource
            {
                FontFamily = "FAS",
                Glyph = glyph,
                StyleId = "FontImageSourceStyle"
            };
            // Light and dark colours come from application resources, so each key must exist there
            // for the icon to be coloured.
            icon.SetOnAppTheme(FontImageSource.ColorProperty, Resource(lightColorKey), Resource(darkColorKey));
            return icon;
        }

        /// <summary>
        /// Builds the page in code; the carousel must exist before the empty-view buttons, whose
        /// commands bind through its BindingContext.
        /// </summary>
        private void InitializeComponent()
        {
            Shell.SetNavBarIsVisible(this, false);
            BindingContext = new ManualCarouselHomeViewModel();

            manualIndicator = new IndicatorView
            {
                Padding = new Thickness(0, 10),
                IndicatorColor = Color.LightGray,
                SelectedIndicatorColor = Color.Gray,
                IndicatorSize = 16,
                IndicatorsShape = IndicatorShape.Circle
            };

            var busyButton = new Button
            {
                BackgroundColor = Color.Transparent,
                ImageSource = CreateIcon("\uF021", "SystemGreen", "SystemDark")
            };

            var busyLayout = new StackLayout
            {
                Children = { busyButton }
            };
            busyLayout.SetBinding(VisualElement.IsVisibleProperty, "IsBusyII");

            MainCarouselView = new CarouselView
            {
                Loop = true
            };
            MainCarouselView.SetBinding(ItemsView.ItemsSourceProperty, "Manuals");
            MainCarouselView.IndicatorView = manualIndicator;
            MainCarouselView.CurrentItemChanged += MainCarouselView_CurrentItemChanged;
            MainCarouselView.SetBinding(CarouselView.CurrentItemProperty, "CurrentItem");

            var homeButton = new Button
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            homeButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.ShowHomePageCommand", source: MainCarouselView));
            homeButton.Style = (Style)Resource("stlRoundedBtn");
            homeButton.SetOnAppTheme(VisualElement.BackgroundColorProperty, Resource("SystemPurple"), Resource("SystemWhite"));
            homeButton.ImageSource = CreateIcon("\uF015", "SystemWhite", "SystemDark");

            var signalVideo = new MediaElement
            {
                WidthRequest = 310,
                HeightRequest = 345,
                BackgroundColor = Color.Transparent,
                AutoPlay = true,
                ShowsPlaybackControls = false,
                HorizontalOptions = LayoutOptions.Center,
                IsLooping = true,
                Source = MediaSource.FromUri(new Uri("ms-appx:///wifisignal.mp4"))
            };
            Grid.SetRow(signalVideo, 1);

            var retryButton = new Button
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(retryButton, 2);
            retryButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.GetManualsCarouselsCommand", source: MainCarouselView));
            retryButton.SetOnAppTheme(VisualElement.BackgroundColorProperty, Resource("SystemGreen"), Resource("SystemWhite"));
            retryButton.ImageSource = CreateIcon("\uF021", "SystemWhite", "SystemDark");

            var emptyView = new Grid
            {
                RowSpacing = 10,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children = { homeButton, signalVideo, retryButton }
            };

            MainCarouselView.EmptyView = emptyView;
            MainCarouselView.ItemTemplate = new DataTemplate(CreateManualItemTemplate);

            var refreshView = new RefreshView
            {
                Content = new ScrollView { Content = MainCarouselView }
            };
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.TwoWay));
            refreshView.SetBinding(RefreshView.CommandProperty, "GetManualsCarouselsCommand");
            refreshView.SetOnAppTheme(RefreshView.RefreshColorProperty, Resource("SystemGreen"), Resource("SystemWhite"));
            refreshView.Style = (Style)Resource("BaseRefreshView");

            var mainLayout = new StackLayout
            {
                Style = (Style)Resource("BaseStackLayout"),
                Children = { manualIndicator, busyLayout, refreshView }
            };

            Content = new Grid
            {
                Children = { mainLayout }
            };
        }
    }
}
