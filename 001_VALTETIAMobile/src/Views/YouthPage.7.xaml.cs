using VALTETIA.Mobile.ViewModels;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YouthPage : ContentPage
    {
        YouthListViewModel _viewModel;
        public YouthPage()
        {
            InitializeComponent();

            // The same instance is kept in a field so the page can reach the view model without
            // casting BindingContext.
            BindingContext = _viewModel = new YouthListViewModel();
            var toolbarItem = new ToolbarItem
            {
                Text = "+",
                Order = ToolbarItemOrder.Primary,
                Priority = 0
            };
            this.ToolbarItems.Add(toolbarItem);
        }

        /// <summary>
        /// Looks in the page's resources first, then the application's. A key missing from both
        /// makes the indexer throw, and the casts at the call sites throw if the value has another
        /// type.
        /// </summary>
        object GetResource(string key)
        {
            return Resources != null && Resources.TryGetValue(key, out var value)
                ? value
                : Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds one lesson card: a swipe view holding a frame with a three-row grid. All bindings
        /// except the commands resolve against the lesson item.
        /// </summary>
        View CreateLessonItemView()
        {
            var swipeView = new SwipeView { IsVisible = true };

            var studentItem = new SwipeItem();
            // The command binding reaches up to the collection view's BindingContext because the
            // swipe item's own context is the lesson item; the page view model owns the command.
            studentItem.SetBinding(MenuItem.CommandProperty, new Binding("BindingContext.ShowStudentLessonPageCommand", source: TOCCollectionView3));
            // Parameter binds to the lesson item's Id, so each swipe opens that card's lesson.
            studentItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Id"));
            // First colour applies in the light theme, second in the dark theme.
            studentItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty, (Color)GetResource("SystemTeal"), (Color)GetResource("SystemDark"));
            studentItem.Text = "S";

            var teacherItem = new SwipeItem();
            teacherItem.SetBinding(MenuItem.CommandProperty, new Binding("BindingContext.ShowTeacherLessonPageCommand", source: TOCCollectionView3));
            teacherItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Id"));
            teacherItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty, (Color)GetResource("SystemGreen"), (Color)GetResource("SystemDark"));
            teacherItem.Text = "T";

            // Items added later sit further along the swipe row, so student comes before teacher.
            var rightItems = new SwipeItems();
            rightItems.Add(studentItem);
            rightItems.Add(teacherItem);
            swipeView.RightItems = rightItems;

            // Zero bottom padding keeps stacked cards close together.
            var frame = new Frame
            {
                Padding = new Thickness(6, 5, 6, 0),
                Style = (Style)GetResource("BaseFrame"),
                BorderColor = Color.Transparent
            };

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
            // Pressing the card grows it to 110 percent, using the platform's own animation.
            TouchEffect.SetNativeAnimation(grid, true);
            TouchEffect.SetPressedScale(grid, 1.1);

            // Spans all three rows so the coloured bar runs the full card height.
            var bar = new BoxView { WidthRequest = 3 };
            Grid.SetColumn(bar, 0);
            Grid.SetRowSpan(bar, 3);
            bar.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)GetResource("SystemTeal"), (Color)GetResource("SystemWhite"));
            grid.Children.Add(bar);

            var topicLabel = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(10, 0, 0, 0),
                Style = (Style)GetResource("LabelSmall"),
                FontSize = 13,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(topicLabel, 0);
            Grid.SetColumn(topicLabel, 1);
            topicLabel.SetBinding(Label.TextProperty, new Binding("Topic"));
            grid.Children.Add(topicLabel);

            var lessonLabel = new Label
            {
                Style = (Style)GetResource("LabelSmall"),
                Padding = new Thickness(10, 0, 0, 0),
                FontSize = 12,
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
                Padding = new Thickness(10, 0, 0, 0),
                Style = (Style)GetResource("LabelMicro")
            };
            Grid.SetRow(dateLabel, 2);
            Grid.SetColumn(dateLabel, 1);
            // Binds to a property named lDate on the lesson item.
            dateLabel.SetBinding(Label.TextProperty, new Binding("lDate"));
            grid.Children.Add(dateLabel);

            frame.Content = grid;
            swipeView.Content = frame;
            return swipeView;
        }
    }
}
