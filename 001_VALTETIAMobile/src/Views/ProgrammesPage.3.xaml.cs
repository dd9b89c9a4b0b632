using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProgrammesPage : ContentPage
    {
        public ProgrammesPage()
        {
            InitializeComponent();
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
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.Children.Add(iconFrame);
            grid.Children.Add(detailsLabel);
            grid.Children.Add(infoIcon);

            var card = new Frame
            {
                HasShadow = false,
                CornerRadius = 20,
                Margin = new Thickness(0),
                Content = grid
            };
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
            if (Application.Current != null
                && Application.Current.Resources.TryGetValue(key, out var value)
                && value is Color color)
            {
                return color;
            }

            return Color.Default;
        }
    }
}
