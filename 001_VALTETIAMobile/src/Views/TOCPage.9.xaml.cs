using VALTETIA.Mobile.ViewModels;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views\\TOCPage.xaml")]
    public partial class TOCPage : ContentPage
    {
        /// <summary>
        /// Looks up the key on this page first, so a page entry overrides an application entry with
        /// the same key. Returns null when neither dictionary has it.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (this.Resources != null && this.Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        private object LoadDataTemplate()
        {
            // The factory runs once for each cell it builds, so every cell gets its own views and
            // its own swipe item.
            return new DataTemplate(() =>
            {
                var swipeItem = new SwipeItem
                {
                    Text = ">>>"
                };
                // A missing colour key makes FindStaticResource return null, and casting null to
                // the Color struct throws. A missing Style key only leaves the style unset.
                swipeItem.SetAppThemeColor(SwipeItem.BackgroundColorProperty,
                    (Color)FindStaticResource("SystemGreen"),
                    (Color)FindStaticResource("SystemDark"));

                var accentBar = new BoxView
                {
                    WidthRequest = 3
                };
                Grid.SetColumn(accentBar, 0);
                // The grid has four rows, and this bar covers only rows 0 to 2, beside the lesson,
                // topic and aim.
                Grid.SetRowSpan(accentBar, 3);
                accentBar.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                    (Color)FindStaticResource("SystemGreen"),
                    (Color)FindStaticResource("SystemWhite"));

                // The left padding of 10 keeps the text clear of the 3-unit accent bar in column
                // 0.
                var lessonLabel = new Label
                {
                    Style = (Style)FindStaticResource("LabelSmall"),
                    Padding = new Thickness(10, 0, 0, 0),
                    FontSize = 12,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetRow(lessonLabel, 0);
                Grid.SetColumn(lessonLabel, 1);
                // Bindings are matched to item properties by name at runtime. A misspelt name
                // leaves the label empty and raises no error.
                lessonLabel.SetBinding(Label.TextProperty, "LessonLabel");

                var topicLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Start,
                    Padding = new Thickness(10, 0, 0, 0),
                    Style = (Style)FindStaticResource("LabelSmall"),
                    FontSize = 13,
                    FontAttributes = FontAttributes.Bold
                };
                Grid.SetRow(topicLabel, 1);
                Grid.SetColumn(topicLabel, 1);
                topicLabel.SetBinding(Label.TextProperty, "Topic");

                var aimLabel = new Label
                {
                    Style = (Style)FindStaticResource("LabelSmall"),
                    Padding = new Thickness(10, 0, 0, 0),
                    FontSize = 12,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetRow(aimLabel, 2);
                Grid.SetColumn(aimLabel, 1);
                aimLabel.SetBinding(Label.TextProperty, "LessonAim");

                var dateLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Start,
                    Padding = new Thickness(10, 0, 0, 0),
                    Style = (Style)FindStaticResource("LabelMicro")
                };
                Grid.SetRow(dateLabel, 3);
                Grid.SetColumn(dateLabel, 1);
                // The path must match the item property's exact casing, "lDate".
                dateLabel.SetBinding(Label.TextProperty, "lDate");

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
                    },
                    Children =
                    {
                        accentBar,
                        lessonLabel,
                        topicLabel,
                        aimLabel,
                        dateLabel
                    }
                };
                TouchEffect.SetNativeAnimation(grid, true);
                // Enlarges the pressed card to 110 percent of its size, using the platform's
                // native animation.
                TouchEffect.SetPressedScale(grid, 1.1);

                // No bottom padding, so cards stacked in the list sit close together vertically.
                var frame = new Frame
                {
                    Padding =new Thickness(6, 5, 6, 0),
                    Style = (Style)FindStaticResource("BaseFrame"),
                    BorderColor= Color.Transparent,
                    Content = grid
                };
                // The binding context is the list item, so the card shows only for items whose
                // IsTeacher is true. The SwipeView around it is set visible regardless.
                frame.SetBinding(VisualElement.IsVisibleProperty, "IsTeacher");

                return new ViewCell
                {
                    View = new SwipeView()
                    {
                        IsVisible = true,
                        RightItems = new SwipeItems
                        {
                            swipeItem
                        },
                        Content = new StackLayout
                        {
                            Children =
                            {
                                frame
                            }
                        }
                    }
                };
            });
        }
        public TOCPage()
        {
            InitializeComponent();
        }
    }

}
