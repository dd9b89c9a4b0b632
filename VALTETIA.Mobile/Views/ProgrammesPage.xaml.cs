/*
 * Builds the programmes screen entirely in code. It shows a themed header with back, info and
 * refresh buttons and a bound title, a busy spinner, and a pull-to-refresh list of programme
 * cards. InitializeComponent sets a new ProgrammesPageViewModel as BindingContext, then binds
 * Title, IsBusy, ProgrammeList and ShowProgramesCommand to it. The refresh button, the pull
 * gesture and the empty-state reload button all run that one command; the first two pass "1" as
 * the parameter. Each list item is built by CreateProgrammeItem. GetColor throws on a missing key,
 * while ResourceColor falls back instead.
 */
using System;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PancakeView = Xamarin.Forms.PancakeView.PancakeView;
using ProgrammesPageViewModel = VALTETIA.Mobile.ViewModels.ProgrammesPageViewModel;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProgrammesPage : ContentPage
    {
        /// <summary>
        /// Held in a field so the empty-state reload button can bind through its BindingContext,
        /// since the empty view does not inherit the page's view model directly.
        /// </summary>
        private CollectionView MainCarouselView;

        public ProgrammesPage()
        {
            InitializeComponent();
            // The page background is SystemPink in both themes, and this cast throws if the key is
            // missing or is not a Color.
            BackgroundColor = (Color)Application.Current.Resources["SystemPink"];
        }
        /// <summary>
        /// Attached to the header's back button in InitializeComponent.
        /// </summary>
        async void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            // ".." pops one level of the Shell navigation stack.
            await Shell.Current.GoToAsync("..");
        }

        /// <summary>
        /// Unlike ResourceColor, the indexer throws for a missing key and the cast throws for a
        /// non-Color value, so every key passed here must be defined.
        /// </summary>
        private static Color GetColor(string key)
        {
            return (Color)Application.Current.Resources[key];
        }

        /// <summary>
        /// All header and empty-state button icons come from here. Only the glyph differs between
        /// them, and callers set the colour afterwards.
        /// </summary>
        private static FontImageSource CreateGlyph(string glyph)
        {
            var source = new FontImageSource
            {
                FontFamily = "FAS",
                Glyph = glyph
            };
            // StyleId only tags the source and does not apply a Style.
            source.StyleId = "FontImageSourceStyle";
            return source;
        }

        /// <summary>
        /// The root grid has an auto header row 0 and a star list row 1. The busy indicator is
        /// given no row, so it sits in row 0 over the header, and it shows only while IsBusy is
        /// true.
        /// </summary>
        private void InitializeComponent()
        {
            this.SetAppThemeColor(Shell.BackgroundColorProperty, GetColor("SystemPink"), GetColor("SystemDark"));
            Shell.SetNavBarIsVisible(this, false);
            BindingContext = new ProgrammesPageViewModel();

            var rootGrid = new Grid();
            rootGrid.SetAppThemeColor(VisualElement.BackgroundColorProperty, GetColor("bgWhite"), GetColor("SystemDark"));
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Header
            var headerGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            headerGrid.SetAppThemeColor(VisualElement.BackgroundColorProperty, GetColor("SystemPink"), GetColor("SystemDark"));
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var backButton = new Button
            {
                Margin = new Thickness(0, 15, 15, 0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(backButton, 0);
            Grid.SetRow(backButton, 0);
            backButton.Clicked += Button_Clicked;
            backButton.SetAppThemeColor(VisualElement.BackgroundColorProperty, GetColor("SystemPink"), GetColor("SystemDark"));
            var backIcon = CreateGlyph("\uF060");
            backIcon.SetAppThemeColor(FontImageSource.ColorProperty, GetColor("SystemWhite"), GetColor("SystemWhite"));
            backButton.ImageSource = backIcon;
            headerGrid.Children.Add(backButton);

            var infoButton = new Button
            {
                Margin = new Thickness(0, 0, 25, 0),
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(infoButton, 1);
            Grid.SetRow(infoButton, 0);
            infoButton.SetAppThemeColor(VisualElement.BackgroundColorProperty, GetColor("SystemPink"), GetColor("SystemDark"));
            infoButton.SetValue(TouchEffect.NativeAnimationProperty, true);
            infoButton.SetValue(TouchEffect.PressedScaleProperty, 1.1);
            infoButton.SetValue(TouchEffect.PressedRotationProperty, -25d);
            infoButton.SetValue(TouchEffect.AnimationDurationProperty, 500);
            infoButton.SetValue(TouchEffect.PulseCountProperty, -1);
            var infoIcon = CreateGlyph("\uF05A");
            infoIcon.Color = Color.White;
            infoButton.ImageSource = infoIcon;
            headerGrid.Children.Add(infoButton);

            var refreshButton = new Button
            {
                Margin = new Thickness(0, 0, 25, 0),
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End,
                CommandParameter = "1"
            };
            Grid.SetColumn(refreshButton, 1);
            Grid.SetRow(refreshButton, 1);
            refreshButton.SetAppThemeColor(VisualElement.BackgroundColorProperty, GetColor("SystemPink"), GetColor("SystemDark"));
            refreshButton.SetBinding(Button.CommandProperty, "ShowProgramesCommand");
            refreshButton.SetValue(TouchEffect.NativeAnimationProperty, true);
            refreshButton.SetValue(TouchEffect.PressedScaleProperty, 1.1);
            refreshButton.SetValue(TouchEffect.PressedRotationProperty, -360d);
            refreshButton.SetValue(TouchEffect.AnimationDurationProperty, 5000);
            refreshButton.SetValue(TouchEffect.PulseCountProperty, -1);
            var refreshIcon = CreateGlyph("\uF2F1");
            refreshIcon.Color = Color.White;
            refreshButton.ImageSource = refreshIcon;
            headerGrid.Children.Add(refreshButton);

            var titleLabel = new Label
            {
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 35,
                Margin = new Thickness(25, 15, 0, 0)
            };
            titleLabel.SetBinding(Label.TextProperty, "Title");
            Grid.SetRow(titleLabel, 1);
            Grid.SetColumnSpan(titleLabel, 2);
            headerGrid.Children.Add(titleLabel);

            var header = new PancakeView
            {
                CornerRadius = new CornerRadius(0, 0, 0, 50),
                HeightRequest = 150,
                Content = headerGrid
            };
            Grid.SetRow(header, 0);
            rootGrid.Children.Add(header);

            // Busy indicator
            var busyIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                Color = Color.White,
                VerticalOptions = LayoutOptions.Center
            };
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            busyIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            rootGrid.Children.Add(busyIndicator);

            // Programme list
            var scrollView = new ScrollView { Margin = new Thickness(15) };
            Grid.SetRow(scrollView, 1);

            var refreshView = new RefreshView { CommandParameter = "1" };
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsBusy", BindingMode.OneWay);
            refreshView.SetBinding(RefreshView.CommandProperty, "ShowProgramesCommand");
            refreshView.Style = (Style)Application.Current.Resources["BaseRefreshView"];
            refreshView.SetAppThemeColor(RefreshView.RefreshColorProperty, GetColor("SystemPink"), GetColor("SystemWhite"));

            MainCarouselView = new CollectionView
            {
                VerticalOptions = LayoutOptions.Start,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never
            };
            MainCarouselView.SetBinding(ItemsView.ItemsSourceProperty, "ProgrammeList");

            var emptyGrid = new Grid
            {
                Padding = new Thickness(90),
                RowSpacing = 200
            };

            var reloadButton = new Button
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(reloadButton, 1);
            reloadButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.ShowProgramesCommand", source: MainCarouselView));
            reloadButton.SetAppThemeColor(VisualElement.BackgroundColorProperty, GetColor("SystemPink"), GetColor("SystemWhite"));
            var reloadIcon = CreateGlyph("\uF019");
            reloadIcon.SetAppThemeColor(FontImageSource.ColorProperty, GetColor("SystemWhite"), GetColor("SystemDark"));
            reloadButton.ImageSource = reloadIcon;
            emptyGrid.Children.Add(reloadButton);

            var emptyImage = new Image
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 60,
                WidthRequest = 55,
                Aspect = Aspect.AspectFit
            };
            var emptyIcon = new FontImageSource { FontFamily = "FAS" };
            emptyIcon.SetAppThemeColor(FontImageSource.ColorProperty, GetColor("SystemPink"), GetColor("SystemGray"));
            emptyIcon.Glyph = "\uF05A";
            emptyImage.Source = emptyIcon;
            emptyGrid.Children.Add(emptyImage);

            var emptyLayout = new StackLayout();
            emptyLayout.Children.Add(emptyGrid);
            MainCarouselView.EmptyView = emptyLayout;

            MainCarouselView.ItemTemplate = new DataTemplate(CreateProgrammeItem);

            refreshView.Content = MainCarouselView;
            scrollView.Content = refreshView;
            rootGrid.Children.Add(scrollView);

            Content = rootGrid;
        }

        /// <summary>
        /// The getter returns a new DataTemplate on every read; each item it creates builds its own
        /// element tree, so views are never shared between cards.
        /// </summary>
        private static DataTemplate ProgrammeItemTemplate => new DataTemplate(CreateProgrammeItem);

        /// <summary>
        /// Builds one card: a three-column grid with the icon on the left, the details label
        /// filling the middle star column and the info marker on the right, all in a single
        /// auto-height row.
        /// </summary>
        private static object CreateProgrammeItem()
        {
            var programmeIcon = new Image
            {
                HeightRequest = 60,
                WidthRequest = 55,
                Aspect = Aspect.AspectFit
            };
            var programmeIconSource = new FontImageSource
            {
                FontFamily = "FAS",
                Glyph = "\uF05A"
            };
            // The first colour applies in the light theme and the second in the dark theme; the
            // same order holds for every SetAppThemeColor call below.
            programmeIconSource.SetAppThemeColor(FontImageSource.ColorProperty, ResourceColor("SystemPink"), ResourceColor("SystemWhite"));
            programmeIcon.Source = programmeIconSource;

            // Rounds the icon at radius 12 and leaves 10 units between it and the details column.
            var iconFrame = new PancakeView
            {
                CornerRadius = new CornerRadius(12),
                Margin = new Thickness(0, 0, 10, 0),
                Content = programmeIcon
            };
            Grid.SetColumn(iconFrame, 0);
            Grid.SetRow(iconFrame, 0);

            var descriptionSpan = new Span
            {
                FontSize = 15,
                FontAttributes = FontAttributes.Bold
            };
            // Binds to "Descrip" on the item's binding context, so the path has to match the
            // property name exactly.
            descriptionSpan.SetBinding(Span.TextProperty, "Descrip");
            descriptionSpan.SetAppThemeColor(Span.TextColorProperty, ResourceColor("SystemDark"), ResourceColor("SystemWhite"));

            // The schedule line shows WhenDetail in dark or grey depending on the theme.
            var whenSpan = new Span();
            whenSpan.SetBinding(Span.TextProperty, "WhenDetail");
            whenSpan.SetAppThemeColor(Span.TextColorProperty, ResourceColor("SystemDark"), ResourceColor("SystemGray"));

            // This span uses a fixed grey in both themes.
            var whereSpan = new Span
            {
                TextColor = Color.FromRgb(153, 150, 150)
            };
            whereSpan.SetBinding(Span.TextProperty, "WhereDetail");

            var details = new FormattedString();
            details.Spans.Add(descriptionSpan);
            // The newline spans put description, schedule and venue on separate lines inside one
            // label.
            details.Spans.Add(new Span { Text = "\n" });
            details.Spans.Add(whenSpan);
            details.Spans.Add(new Span { Text = "\n" });
            details.Spans.Add(whereSpan);

            // The label's size of 15 covers the spans that set no size of their own.
            var detailsLabel = new Label
            {
                FontSize = 15,
                VerticalOptions = LayoutOptions.Center,
                FormattedText = details
            };
            Grid.SetRow(detailsLabel, 0);
            Grid.SetColumn(detailsLabel, 1);

            var infoIcon = new Image
            {
                HeightRequest = 15
            };
            var infoIconSource = new FontImageSource
            {
                FontFamily = "FAS",
                Glyph = "\uF129"
            };
            infoIconSource.SetAppThemeColor(FontImageSource.ColorProperty, ResourceColor("SystemPink"), ResourceColor("SystemGray"));
            infoIcon.Source = infoIconSource;
            Grid.SetRow(infoIcon, 0);
            Grid.SetColumn(infoIcon, 2);

            var grid = new Grid
            {
                RowSpacing = 0
            };
            // Only the middle star column stretches, so long details use the remaining width while
            // the icon and the info marker keep their natural widths.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.Children.Add(iconFrame);
            grid.Children.Add(detailsLabel);
            grid.Children.Add(infoIcon);

            // With no shadow and no margin, cards are separated only by their rounded corners and
            // the theme background set below.
            var card = new Frame
            {
                HasShadow = false,
                CornerRadius = 20,
                Margin = new Thickness(0),
                Content = grid
            };
            // Native press animation enlarges the card to 110 percent while it is pressed.
            TouchEffect.SetNativeAnimation(card, true);
            TouchEffect.SetPressedScale(card, 1.1);
            TouchEffect.SetAnimationDuration(card, 500);
            // A pulse count of -1 keeps the pulse repeating for as long as the card stays pressed,
            // each cycle lasting the 500 ms set above.
            TouchEffect.SetPulseCount(card, -1);
            card.SetAppThemeColor(VisualElement.BackgroundColorProperty, ResourceColor("SystemWhite"), ResourceColor("SystemDark"));

            // The card is wrapped in a StackLayout and the wrapper is what the template returns.
            var container = new StackLayout();
            container.Children.Add(card);
            return container;
        }

        /// <summary>
        /// Looks up a colour in the application resources and falls back to Color.Default when
        /// there is no current application, the key is missing or the value is not a Color, so a
        /// missing key never throws.
        /// </summary>
        private static Color ResourceColor(string key)
        {
            // Application.Current is checked first, so the resources are never read when no
            // application exists.
            if (Application.Current != null
                && Application.Current.Resources.TryGetValue(key, out var value)
                && value is Color color)
            {
                return color;
            }

            // Color.Default leaves the themed property at the platform's default colour instead of
            // failing.
            return Color.Default;
        }
    }
}
