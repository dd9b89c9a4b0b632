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

        private object GetResource(string key)
        {
            // Page resources win over application resources. A key found in neither makes the
            // indexer throw, and the casts below throw if the value has another type.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds the row template for TOCCollectionView4 in code. Each row is a SwipeView wrapping
        /// a Frame around a 2-column, 3-row Grid.
        /// </summary>
        private DataTemplate CreateLessonItemTemplate()
        {
            // The factory runs once per created row, so every row gets its own swipe items, labels
            // and bindings.
            return new DataTemplate(() =>
            {
                var studentItem = new SwipeItem { Text = "S" };
                // The row's BindingContext is the lesson item, so the command is taken from the
                // collection view's BindingContext. Binding to the item would find no such
                // command.
                studentItem.SetBinding(MenuItem.CommandProperty,
                    new Binding("BindingContext.ShowStudentLessonPageCommand", source: TOCCollectionView4));
                // The command receives the item's Id, not the item itself, so both actions expect
                // an Id.
                studentItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Id"));
                // The first colour applies to the light theme and the second to the dark theme.
                // Both swipe actions share the same dark colour.
                studentItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty,
                    (Color)GetResource("SystemTeal"), (Color)GetResource("SystemDark"));

                var teacherItem = new SwipeItem { Text = "T" };
                teacherItem.SetBinding(MenuItem.CommandProperty,
                    new Binding("BindingContext.ShowTeacherLessonPageCommand", source: TOCCollectionView4));
                teacherItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Id"));
                teacherItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty,
                    (Color)GetResource("SystemGreen"), (Color)GetResource("SystemDark"));

                var swipeItems = new SwipeItems();
                // Items are added in this order, so the student action comes before the teacher
                // action in the right-hand swipe menu.
                swipeItems.Add(studentItem);
                swipeItems.Add(teacherItem);

                var accent = new BoxView { WidthRequest = 3d };
                Grid.SetColumn(accent, 0);
                // The 3-wide accent bar spans all three text rows in column 0, so the bar is as
                // tall as the whole entry.
                Grid.SetRowSpan(accent, 3);
                accent.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                    (Color)GetResource("SystemPurple"), (Color)GetResource("SystemWhite"));

                var topicLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Start,
                    Padding = new Thickness(10d, 0d, 0d, 0d),
                    Style = (Style)GetResource("LabelSmall"),
                    FontSize = 13d,
                    FontAttributes = FontAttributes.Bold
                };
                Grid.SetRow(topicLabel, 0);
                Grid.SetColumn(topicLabel, 1);
                topicLabel.SetBinding(Label.TextProperty, new Binding("Topic"));

                var lessonLabel = new Label
                {
                    Style = (Style)GetResource("LabelSmall"),
                    Padding = new Thickness(10d, 0d, 0d, 0d),
                    FontSize = 12d,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetRow(lessonLabel, 1);
                Grid.SetColumn(lessonLabel, 1);
                lessonLabel.SetBinding(Label.TextProperty, new Binding("LessonLabel"));

                var dateLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Start,
                    Padding = new Thickness(10d, 0d, 0d, 0d),
                    Style = (Style)GetResource("LabelMicro")
                };
                Grid.SetRow(dateLabel, 2);
                Grid.SetColumn(dateLabel, 1);
                // The path must match the item's property name exactly, including case, or the
                // label stays empty.
                dateLabel.SetBinding(Label.TextProperty, new Binding("lDate"));

                var grid = new Grid
                {
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };
                grid.SetValue(TouchEffect.NativeAnimationProperty, true);
                // The row grows to 1.1 times its size while pressed.
                grid.SetValue(TouchEffect.PressedScaleProperty, 1.1);
                grid.Children.Add(accent);
                grid.Children.Add(topicLabel);
                grid.Children.Add(lessonLabel);
                grid.Children.Add(dateLabel);

                var frame = new Frame
                {
                    Padding = new Thickness(6d, 5d, 6d, 0d),
                    Style = (Style)GetResource("BaseFrame"),
                    BorderColor = Color.Transparent,
                    Content = grid
                };

                return new SwipeView
                {
                    IsVisible = true,
                    RightItems = swipeItems,
                    Content = frame
                };
            });
        }
    }
}
