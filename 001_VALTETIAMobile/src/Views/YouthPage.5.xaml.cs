using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YouthPage : ContentPage
    {
        public YouthPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds one lesson card in code: a swipe view whose right items open the student or
        /// teacher lesson, wrapping a frame with a three-row grid of topic, lesson label and date.
        /// </summary>
        private View CreateLessonSwipeView()
        {
            var swipeItems = new SwipeItems();

            var studentItem = new SwipeItem { Text = "S" };
            // The swipe item's own context is the lesson, so the command path is rooted at
            // TOCCollectionView2 to reach the view model holding ShowStudentLessonPageCommand.
            studentItem.SetBinding(MenuItem.CommandProperty,
                new Binding("BindingContext.ShowStudentLessonPageCommand", source: TOCCollectionView2));
            // The parameter binding has no source, so it resolves against the card's own
            // BindingContext (the lesson item), while the command binding above reaches the page's
            // view model through the collection view.
            studentItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Id"));
            studentItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty,
                GetResource<Color>("SystemTeal"), GetResource<Color>("SystemDark"));
            swipeItems.Add(studentItem);

            var teacherItem = new SwipeItem { Text = "T" };
            teacherItem.SetBinding(MenuItem.CommandProperty,
                new Binding("BindingContext.ShowTeacherLessonPageCommand", source: TOCCollectionView2));
            teacherItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Id"));
            teacherItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty,
                GetResource<Color>("SystemGreen"), GetResource<Color>("SystemDark"));
            swipeItems.Add(teacherItem);

            var grid = new Grid
            {
                RowDefinitions =
                {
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
            // Touch feedback scales the pressed card to 110% using the native animation.
            grid.SetValue(TouchEffect.NativeAnimationProperty, true);
            grid.SetValue(TouchEffect.PressedScaleProperty, 1.1);

            var marker = new BoxView { WidthRequest = 3d };
            Grid.SetColumn(marker, 0);
            // The marker spans all three text rows so the coloured bar runs the full height of the
            // card.
            Grid.SetRowSpan(marker, 3);
            marker.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                GetResource<Color>("SystemPink"), GetResource<Color>("SystemWhite"));
            grid.Children.Add(marker);

            var topicLabel = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(10d, 0d, 0d, 0d),
                Style = GetResource<Style>("LabelSmall"),
                FontSize = 13d,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(topicLabel, 0);
            Grid.SetColumn(topicLabel, 1);
            topicLabel.SetBinding(Label.TextProperty, new Binding("Topic"));
            grid.Children.Add(topicLabel);

            var lessonLabel = new Label
            {
                Style = GetResource<Style>("LabelSmall"),
                Padding = new Thickness(10d, 0d, 0d, 0d),
                FontSize = 12d,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(lessonLabel, 1);
            Grid.SetColumn(lessonLabel, 1);
            lessonLabel.SetBinding(Label.TextProperty, new Binding("LessonLabel"));
            grid.Children.Add(lessonLabel);

            var dateLabel = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(10d, 0d, 0d, 0d),
                Style = GetResource<Style>("LabelMicro")
            };
            Grid.SetRow(dateLabel, 2);
            Grid.SetColumn(dateLabel, 1);
            // The path "lDate" must match the item's property name exactly; a mismatch leaves the
            // label empty without an error.
            dateLabel.SetBinding(Label.TextProperty, new Binding("lDate"));
            grid.Children.Add(dateLabel);

            var frame = new Frame
            {
                Padding = new Thickness(6d, 5d, 6d, 0d),
                Style = GetResource<Style>("BaseFrame"),
                BorderColor = Color.Transparent,
                Content = grid
            };

            return new SwipeView
            {
                IsVisible = true,
                RightItems = swipeItems,
                Content = frame
            };
        }

        /// <summary>
        /// Looks in the page's resources first and falls back to the application's; the fallback
        /// indexer throws if the key is absent there, and either path throws on a type mismatch.
        /// </summary>
        private T GetResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }
    }
}
