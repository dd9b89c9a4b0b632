using VALTETIA.Mobile.ViewModels;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TOCPage2 : ContentPage
    {
        public TOCPage2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Looks in the page's own resources first, then falls back to the application's. The
        /// fallback indexer throws if the key exists in neither, so every key used below must be
        /// defined in one of the two.
        /// </summary>
        private object Resource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds one card per call, so each row gets its own controls. Reusing one instance across
        /// cells would attach the same view to several parents.
        /// </summary>
        private ViewCell CreateLessonCell()
        {
            var swipeItem = new SwipeItem
            {
                Text = ">>>"
            };
            // The first colour is used in the light theme and the second in the dark theme, and
            // they switch when the theme changes at runtime.
            swipeItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty,
                (Color)Resource("SystemGreen"),
                (Color)Resource("SystemDark"));

            var swipeItems = new SwipeItems();
            swipeItems.Add(swipeItem);

            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            // The press feedback sits on the grid, not the frame, so the scale of 1.1 enlarges the
            // card's content inside its frame.
            TouchEffect.SetNativeAnimation(grid, true);
            TouchEffect.SetPressedScale(grid, 1.1);

            var sideBar = new BoxView
            {
                WidthRequest = 3
            };
            sideBar.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                (Color)Resource("SystemGreen"),
                (Color)Resource("SystemWhite"));
            Grid.SetColumn(sideBar, 0);
            // The bar spans rows 0 to 2 only, so it stops beside the aim label and leaves the date
            // row without a bar.
            Grid.SetRowSpan(sideBar, 3);
            grid.Children.Add(sideBar);

            var lessonLabel = new Label
            {
                Style = (Style)Resource("LabelSmall"),
                Padding = new Thickness(10, 0, 0, 0),
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            lessonLabel.SetBinding(Label.TextProperty, "LessonLabel");
            Grid.SetRow(lessonLabel, 0);
            Grid.SetColumn(lessonLabel, 1);
            grid.Children.Add(lessonLabel);

            var topicLabel = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(10, 0, 0, 0),
                Style = (Style)Resource("LabelSmall"),
                FontSize = 13,
                FontAttributes = FontAttributes.Bold
            };
            topicLabel.SetBinding(Label.TextProperty, "Topic");
            Grid.SetRow(topicLabel, 1);
            Grid.SetColumn(topicLabel, 1);
            grid.Children.Add(topicLabel);

            var aimLabel = new Label
            {
                Style = (Style)Resource("LabelSmall"),
                Padding = new Thickness(10, 0, 0, 0),
                FontSize = 12,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            aimLabel.SetBinding(Label.TextProperty, "LessonAim");
            Grid.SetRow(aimLabel, 2);
            Grid.SetColumn(aimLabel, 1);
            grid.Children.Add(aimLabel);

            var dateLabel = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(10, 0, 0, 0),
                Style = (Style)Resource("LabelMicro")
            };
            // The binding path is case-sensitive and must match the property name on the bound
            // item exactly. A mismatch leaves the label empty and raises no error.
            dateLabel.SetBinding(Label.TextProperty, "lDate");
            Grid.SetRow(dateLabel, 3);
            Grid.SetColumn(dateLabel, 1);
            grid.Children.Add(dateLabel);

            var frame = new Frame
            {
                Padding = new Thickness(6, 5, 6, 0),
                Style = (Style)Resource("BaseFrame"),
                BorderColor = Color.Transparent,
                Content = grid
            };

            // RightItems are revealed by swiping from right to left.
            var swipeView = new SwipeView
            {
                IsVisible = true,
                RightItems = swipeItems,
                Content = frame
            };

            // The cell relies on the list's item source for its binding context, and all four
            // labels bind against that item.
            return new ViewCell
            {
                View = swipeView
            };
        }
    }
}
