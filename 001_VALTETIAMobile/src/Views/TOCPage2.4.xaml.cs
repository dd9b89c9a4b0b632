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
        /// Page resources take precedence; when the key is absent here, the application dictionary
        /// is used, and its indexer throws if the key is missing there too.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private ViewCell CreateLessonCell()
        {
            var swipeItem = new SwipeItem { Text = ">>>" };
            // The first value applies under the light theme and the second under dark, and both
            // follow theme changes while the cell is alive.
            swipeItem.SetOnAppTheme(SwipeItem.BackgroundColorProperty, GetResource("SystemPink"), GetResource("SystemDark"));

            var swipeItems = new SwipeItems();
            swipeItems.Add(swipeItem);

            var grid = new Grid
            {
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto,Auto,Auto"),
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto")
            };
            TouchEffect.SetNativeAnimation(grid, true);
            // The grid scales to 1.1 while pressed, so the frame's padding gives the enlarged card
            // room before it reaches the cell edge.
            TouchEffect.SetPressedScale(grid, 1.1);

            var sideBar = new BoxView { WidthRequest = 3d };
            Grid.SetColumn(sideBar, 0);
            // Span of 3 leaves the date row (row 3) without the bar, so the bar stops beside the
            // aim line and the date sits below its end.
            Grid.SetRowSpan(sideBar, 3);
            sideBar.SetOnAppTheme(VisualElement.BackgroundColorProperty, GetResource("SystemPink"), GetResource("SystemWhite"));
            grid.Children.Add(sideBar);

            var lessonLabel = new Label
            {
                Style = (Style)GetResource("LabelSmall"),
                Padding = new Thickness(10d, 0d, 0d, 0d),
                FontSize = 12d,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(lessonLabel, 0);
            Grid.SetColumn(lessonLabel, 1);
            lessonLabel.SetBinding(Label.TextProperty, "LessonLabel");
            grid.Children.Add(lessonLabel);

            var topicLabel = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(10d, 0d, 0d, 0d),
                Style = (Style)GetResource("LabelSmall"),
                FontSize = 13d,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(topicLabel, 1);
            Grid.SetColumn(topicLabel, 1);
            topicLabel.SetBinding(Label.TextProperty, "Topic");
            grid.Children.Add(topicLabel);

            var aimLabel = new Label
            {
                Style = (Style)GetResource("LabelSmall"),
                Padding = new Thickness(10d, 0d, 0d, 0d),
                FontSize = 12d,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(aimLabel, 2);
            Grid.SetColumn(aimLabel, 1);
            aimLabel.SetBinding(Label.TextProperty, "LessonAim");
            grid.Children.Add(aimLabel);

            var dateLabel = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(10d, 0d, 0d, 0d),
                Style = (Style)GetResource("LabelMicro")
            };
            Grid.SetRow(dateLabel, 3);
            Grid.SetColumn(dateLabel, 1);
            // The binding paths must match the item's property names exactly, case included; a
            // wrong name gives an empty label, not an error.
            dateLabel.SetBinding(Label.TextProperty, "lDate");
            grid.Children.Add(dateLabel);

            var frame = new Frame
            {
                Padding = new Thickness(6d, 5d, 6d, 0d),
                Style = (Style)GetResource("BaseFrame"),
                BorderColor = Color.Transparent,
                Content = grid
            };

            // Putting the item in RightItems means it is revealed by swiping from right to left.
            var swipeView = new SwipeView
            {
                RightItems = swipeItems,
                Content = frame
            };

            return new ViewCell { View = swipeView };
        }
    }
}
