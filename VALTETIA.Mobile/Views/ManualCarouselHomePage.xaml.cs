/*
 * Builds the manual carousel home screen in code and moves the carousel forward on a timer.
 * InitializeComponent sets a new view model as binding context and lays out an indicator, a busy
 * marker and a pull-to-refresh carousel with an empty view. It also registers the carousel under a
 * name. The constructor then reads the view model back and starts a five-second timer that
 * advances the carousel only while the page is shown. Each carousel card comes from
 * ManualItemTemplate, which binds item fields to images and a label and wires its buttons, through
 * the named carousel, to commands on the page's view model.
 */
using System;
using System.Collections.Generic;
using VALTETIA.Mobile.Services;
using VALTETIA.Mobile.ViewModels;
using Xamarin.CommunityToolkit.Core;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManualCarouselHomePage : ContentPage
    {
        /// <summary>
        /// View model read back from BindingContext after InitializeComponent sets it; the first
        /// timer reads its CarouselCount on every tick.
        /// </summary>
        ManualCarouselHomeViewModel vm;
        /// <summary>
        /// Supplies the saved carousel count used when the view model has no items at construction.
        /// </summary>
        UserCookie _cookies;
        public ManualCarouselHomePage() {
            InitializeComponent ();

            _cookies = DependencyService.Get<UserCookie>();
             // The cast relies on InitializeComponent having just set BindingContext to a new
             // ManualCarouselHomeViewModel, so these two calls must stay in this order.
             vm = (ManualCarouselHomeViewModel)BindingContext;
            // CarouselCount is checked once here, and that choice decides which of the two timers
            // runs for the page's lifetime.
            if (vm.CarouselCount > 0)
            {
                Device.StartTimer(TimeSpan.FromSeconds(5), () =>
                {
                    // Wraps past the last item back to the first: with a count of 10, position 9
                    // becomes 0.
                    // A refresh that found nothing leaves a count of zero: the carousel then stays,
                    // as it does while the page is not shown.
                    if (shown && vm.CarouselCount > 0)
                        MainCarouselView.Position = (MainCarouselView.Position + 1) % vm.CarouselCount;
                    // Returning true keeps the timer repeating; nothing stops it, so it keeps
                    // ticking while the page is hidden and only the shown check holds the carousel
                    // still.
                    return true;
                });
            } else
            {
                // The fallback count is 10 unless the saved count is positive. With a saved count
                // of 4 the position runs 0, 1, 2, 3, 0. This count stays fixed even if the view
                // model later loads a different number of items.
                int defaultCarouselCount = 10;
                int carouselCount = _cookies.GetCarouselCount();
                if (carouselCount > 0)
                {defaultCarouselCount = carouselCount;}
                
                Device.StartTimer(TimeSpan.FromSeconds(5), () =>
                {
                    if (shown)
                        MainCarouselView.Position = (MainCarouselView.Position + 1) % defaultCarouselCount;
                    return true;
                });
            }
        }

        /// <summary>
        /// True while the page is shown; the timers page the carousel only then.
        /// </summary>
        bool shown;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            shown = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            shown = false;
        }

        /// <summary>
        /// Both are created in InitializeComponent, which runs before the constructor's timers or
        /// the item-changed handler can use them.
        /// </summary>
        private IndicatorView manualIndicator;
        private CarouselView MainCarouselView;

        /// <summary>
        /// Copies the carousel's position to the indicator whenever the current item changes; any
        /// exception thrown while doing so, including when the sender is not a CarouselView, is
        /// caught and ignored.
        /// </summary>
        private void MainCarouselView_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            try
            {
                manualIndicator.Position = (sender as CarouselView).Position;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Reads from application resources only, not the page's; the ResourceDictionary indexer
        /// throws if the key is absent.
        /// </summary>
        private static object Resource(string key)
        {
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds a glyph icon in the FAS font whose color follows the app theme, taking the light
        /// and dark colors from the two resource keys.
        /// </summary>
        private static FontImageSource CreateIcon(string glyph, string lightColorKey, string darkColorKey)
        {
            var icon = new FontImageSource
            {
                FontFamily = "FAS",
                Glyph = glyph,
                StyleId = "FontImageSourceStyle"
            };
            icon.SetOnAppTheme(FontImageSource.ColorProperty, Resource(lightColorKey), Resource(darkColorKey));
            return icon;
        }

        /// <summary>
        /// Builds the page in code. The view model is set first because the constructor casts it
        /// and every binding below resolves against it. A refresh view wraps a scroll view wrapping
        /// the carousel; IsRefreshing follows IsBusy one way, and pulling runs
        /// GetManualsCarouselsCommand. The busy icon shows while IsBusyII is true. When Manuals is
        /// empty, the carousel shows a grid with a home button, a looping video and a reload
        /// button. Those buttons use the carousel as binding source with a BindingContext path, so
        /// they reach the page's view model.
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
            // The card template finds the carousel by name, as a XAML page would register it.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("MainCarouselView", MainCarouselView);

            var refreshView = new RefreshView
            {
                Content = new ScrollView { Content = MainCarouselView }
            };
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));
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

        /// <summary>
        /// Called by the DataTemplate for each card; each call makes a fresh builder whose only
        /// parent is this page, so card resources and the carousel name are looked up on the page.
        /// </summary>
        private object CreateManualItemTemplate() => new ManualItemTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate();

        private sealed partial class ManualItemTemplate {
            /// <summary>
            /// Searched in order by FindResource and FindReference; the first match wins.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Inside LoadDataTemplate a local named root hides this field, so the method fills the
            /// card layout, not the page.
            /// </summary>
            internal ManualCarouselHomePage root;

            /// <summary>
            /// Builds one card: a two-row grid with a header (flag and description) above a cover
            /// image, followed by a button bar. Its bindings resolve against the card's binding
            /// context, the carousel item, reading Flag, Descrip and ManualUrl.
            /// </summary>
            internal object LoadDataTemplate() {
                var root = new StackLayout();
                // Each card gets its own name scope, so no names are shared between cards.
                NameScope.SetNameScope(root, new NameScope());
                root.Style = (Xamarin.Forms.Style)FindResource("BaseStackLayout");

                var manualGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
                manualGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                manualGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var headerFrame = new Frame {
                    CornerRadius = 10f,
                    Margin = new Thickness(20, 0, 20, 0),
                    Padding = new Thickness(18),
                    HeightRequest = 60,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    BorderColor = Color.Transparent,
                };
                Grid.SetRow(headerFrame, 0);
                headerFrame.Style = (Xamarin.Forms.Style)FindResource("BaseFrame");

                var headerGrid = new Grid {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var flagLayout = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                };
                var flagImage = new Image {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 32,
                    WidthRequest = 32,
                    VerticalOptions = LayoutOptions.Center,
                };
                // TimeSpan(15, 0, 0, 0) is 15 days; a downloaded flag is reused from the cache
                // within that time.
                var flagSource = new UriImageSource {
                    CacheValidity = new TimeSpan(15, 0, 0, 0),
                    CachingEnabled = true,
                };
                flagSource.SetBinding(UriImageSource.UriProperty, new Binding("Flag"));
                flagImage.Source = flagSource;
                flagLayout.Children.Add(flagImage);
                // flagLayout has no row set, so it sits in row 0, above the description placed in
                // row 1.
                headerGrid.Children.Add(flagLayout);

                var descriptionLayout = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                };
                Grid.SetRow(descriptionLayout, 1);
                var descriptionLabel = new Label {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 18,
                    FontAttributes = FontAttributes.Bold,
                };
                descriptionLabel.SetBinding(Label.TextProperty, new Binding("Descrip"));
                descriptionLabel.SetOnAppTheme<object>(Label.TextColorProperty, FindResource("TextForLight"), FindResource("TextForDark"));
                descriptionLayout.Children.Add(descriptionLabel);
                headerGrid.Children.Add(descriptionLayout);

                headerFrame.Content = headerGrid;
                manualGrid.Children.Add(headerFrame);

                var coverFrame = new Frame {
                    CornerRadius = 15f,
                    Margin = new Thickness(20, 0, 20, 0),
                    Padding = new Thickness(0),
                    BorderColor = Color.Transparent,
                };
                Grid.SetRow(coverFrame, 1);
                var coverLayout = new StackLayout();
                var coverImage = new Image { Aspect = Aspect.AspectFit };
                var coverSource = new UriImageSource {
                    CacheValidity = new TimeSpan(15, 0, 0, 0),
                    CachingEnabled = true,
                };
                coverSource.SetBinding(UriImageSource.UriProperty, new Binding("ManualUrl"));
                coverImage.Source = coverSource;
                coverLayout.Children.Add(coverImage);
                coverFrame.Content = coverLayout;
                manualGrid.Children.Add(coverFrame);

                root.Children.Add(manualGrid);

                var buttonBarLayout = new StackLayout();
                var buttonBarFrame = new Frame();
                buttonBarFrame.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, FindResource("SystemTransparent"), FindResource("SystemDark"));

                var buttonGrid = new Grid();
                // Columns 0 to 2 hold the payment, contents and manual buttons; column 3 stays
                // empty; the star column 4 takes the remaining width and holds the home button at
                // its end.
                buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                buttonGrid.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, FindResource("SystemTransparent"), FindResource("SystemDark"));

                var paymentButton = CreateNavigationButton(LayoutOptions.Start, "SystemOrange", "BindingContext.ShowPaymentPageCommand", "\uF153");
                buttonGrid.Children.Add(paymentButton);

                var tocButton = CreateNavigationButton(LayoutOptions.Center, "SystemPink", "BindingContext.ShowTOCPageCommand", "\uF518");
                Grid.SetColumn(tocButton, 1);
                buttonGrid.Children.Add(tocButton);

                var manualButton = CreateNavigationButton(LayoutOptions.End, "SystemTeal", "BindingContext.ShowManualPageCommand", "\uF07A");
                Grid.SetColumn(manualButton, 2);
                buttonGrid.Children.Add(manualButton);

                var homeButton = CreateNavigationButton(LayoutOptions.End, "SystemPurple", "BindingContext.ShowHomePageCommand", "\uF015");
                Grid.SetColumn(homeButton, 4);
                buttonGrid.Children.Add(homeButton);

                buttonBarFrame.Content = buttonGrid;
                buttonBarLayout.Children.Add(buttonBarFrame);
                root.Children.Add(buttonBarLayout);

                return root;
            }

            /// <summary>
            /// The command binds to the carousel found by name, not to the card, because the card's
            /// binding context is the item; the BindingContext path then reaches the view model's
            /// command. In dark theme every such button gets the SystemWhite background.
            /// </summary>
            private Button CreateNavigationButton(LayoutOptions horizontalOptions, string lightBackgroundKey, string commandPath, string glyph) {
                var button = new Button { HorizontalOptions = horizontalOptions };
                button.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, FindResource(lightBackgroundKey), FindResource("SystemWhite"));
                button.Style = (Xamarin.Forms.Style)FindResource("stlRoundedBtn");
                button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: FindReference("MainCarouselView")));

                var icon = new FontImageSource {
                    FontFamily = "FAS",
                    Glyph = glyph,
                };
                icon.SetOnAppTheme<object>(FontImageSource.ColorProperty, FindResource("SystemWhite"), FindResource("SystemDark"));
                icon.StyleId = "FontImageSourceStyle";
                button.ImageSource = icon;
                return button;
            }

            /// <summary>
            /// Checks each parent's own resources, or the parent itself if it is a dictionary, then
            /// the application resources, and throws KeyNotFoundException if none holds the key.
            /// With the page as the only parent, a key defined on both the page and the application
            /// resolves to the page's value.
            /// </summary>
            private object FindResource(string key) {
                if (parentValues != null) {
                    foreach (var parent in parentValues) {
                        object value;
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out value))
                            return value;
                        if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out value))
                            return value;
                    }
                }
                object applicationValue;
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out applicationValue))
                    return applicationValue;
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }

            /// <summary>
            /// Finds a named element through each bindable parent's name scope; with the page as
            /// parent this returns the carousel registered in InitializeComponent, and it throws if
            /// that name was never registered.
            /// </summary>
            private object FindReference(string name) {
                if (parentValues != null) {
                    foreach (var parent in parentValues) {
                        if (parent is BindableObject bindable) {
                            var found = NameScope.GetNameScope(bindable)?.FindByName(name);
                            if (found != null)
                                return found;
                        }
                    }
                }
                throw new KeyNotFoundException("Can not find the object referenced by " + name);
            }
        }
    }
}
