using Xamarin.Essentials;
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

        private sealed partial class LessonCellTemplate
        {
            /// <summary>
            /// Builds a fresh cell on every call, so cells never share views.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();

                var frame = new Frame();
                // The bottom padding is 0, so consecutive cells sit with only 5 units of top
                // padding between them.
                frame.Padding = new Thickness(6, 5, 6, 0);
                // A null from FindResource leaves Style null, so the label and frame styles
                // quietly fall back to defaults when a key is missing.
                frame.Style = (Style)FindResource("BaseFrame");
                frame.BorderColor = Color.Transparent;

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

                var marker = new BoxView();
                Grid.SetColumn(marker, 0);
                // Spans only the first three rows, so the date row has no bar beside it.
                Grid.SetRowSpan(marker, 3);
                marker.WidthRequest = 3;
                // The bar uses Primary in the light theme and SystemWhite in the dark theme; if a
                // key resolves to null, that theme gets a null value.
                marker.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, FindResource("Primary"), FindResource("SystemWhite"));
                grid.Children.Add(marker);

                var lessonLabel = new Label();
                Grid.SetRow(lessonLabel, 0);
                Grid.SetColumn(lessonLabel, 1);
                lessonLabel.SetBinding(Label.TextProperty, "LessonLabel");
                lessonLabel.Style = (Style)FindResource("LabelSmall");
                lessonLabel.Padding = new Thickness(10, 0, 0, 0);
                // Set after Style, so this size replaces any FontSize from LabelSmall; the topic
                // uses 13 to stand out from the 12 of the label and aim.
                lessonLabel.FontSize = 12;
                lessonLabel.FontAttributes = FontAttributes.Bold;
                lessonLabel.HorizontalOptions = LayoutOptions.Start;
                lessonLabel.VerticalOptions = LayoutOptions.Start;
                grid.Children.Add(lessonLabel);

                var topicLabel = new Label();
                Grid.SetRow(topicLabel, 1);
                Grid.SetColumn(topicLabel, 1);
                topicLabel.SetBinding(Label.TextProperty, "Topic");
                topicLabel.VerticalOptions = LayoutOptions.Start;
                topicLabel.Padding = new Thickness(10, 0, 0, 0);
                topicLabel.Style = (Style)FindResource("LabelSmall");
                topicLabel.FontSize = 13;
                topicLabel.FontAttributes = FontAttributes.Bold;
                grid.Children.Add(topicLabel);

                var aimLabel = new Label();
                Grid.SetRow(aimLabel, 2);
                Grid.SetColumn(aimLabel, 1);
                aimLabel.SetBinding(Label.TextProperty, "LessonAim");
                aimLabel.Style = (Style)FindResource("LabelSmall");
                aimLabel.Padding = new Thickness(10, 0, 0, 0);
                aimLabel.FontSize = 12;
                aimLabel.HorizontalOptions = LayoutOptions.Start;
                aimLabel.VerticalOptions = LayoutOptions.Start;
                grid.Children.Add(aimLabel);

                var dateLabel = new Label();
                Grid.SetRow(dateLabel, 3);
                Grid.SetColumn(dateLabel, 1);
                // The binding path is case-sensitive and must match the item property lDate
                // exactly, or the date stays blank without an error.
                dateLabel.SetBinding(Label.TextProperty, "lDate");
                dateLabel.VerticalOptions = LayoutOptions.Start;
                dateLabel.Padding = new Thickness(10, 0, 0, 0);
                dateLabel.Style = (Style)FindResource("LabelMicro");
                grid.Children.Add(dateLabel);

                frame.Content = grid;
                cell.View = frame;
                return cell;
            }

            /// <summary>
            /// Checks each parentValues element that is a VisualElement, in order, then the
            /// application resources; the first match wins, so a nearer resource hides an app-wide
            /// one with the same key. Returns null when no source has the key.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (object parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                            return value;
                    }
                }

                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                    return appValue;

                return null;
            }
        }
    }
}
