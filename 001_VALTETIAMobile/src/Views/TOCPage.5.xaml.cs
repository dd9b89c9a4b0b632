using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TOCPage : ContentPage
    {
        private object CreateTopicCell()
        {
            var frame = new Frame
            {
                Padding = new Thickness(6, 5, 6, 0),
                Style = (Style)FindResource("BaseFrame"),
                BorderColor = Color.Transparent
            };

            var stack = new StackLayout();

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
            // Non-student rows hide the whole grid, leaving only the empty frame in the cell.
            grid.SetBinding(VisualElement.IsVisibleProperty, "IsStudent");

            var image = new Image { HorizontalOptions = LayoutOptions.End };
            Grid.SetColumn(image, 0);
            // The icon spans all three rows so it stays beside the topic, lesson and date lines.
            Grid.SetRowSpan(image, 3);

            var icon = new FontImageSource { FontFamily = "FAS" };
            // The light theme uses SystemTeal and the dark theme uses SystemWhite. Both keys must
            // resolve to Color values or the cast throws.
            icon.SetAppThemeColor(FontImageSource.ColorProperty,
                (Color)FindResource("SystemTeal"),
                (Color)FindResource("SystemWhite"));
            icon.Glyph = "\uf007";
            image.Source = icon;
            grid.Children.Add(image);

            var topicLabel = new Label();
            Grid.SetRow(topicLabel, 0);
            Grid.SetColumn(topicLabel, 1);
            topicLabel.SetBinding(Label.TextProperty, "Topic");
            topicLabel.VerticalOptions = LayoutOptions.Start;
            topicLabel.Padding = new Thickness(10, 0, 0, 0);
            topicLabel.Style = (Style)FindResource("LabelSmall");
            // This explicit size takes precedence over any font size in the LabelSmall style.
            topicLabel.FontSize = 13;
            topicLabel.FontAttributes = FontAttributes.Bold;
            grid.Children.Add(topicLabel);

            var lessonLabel = new Label();
            Grid.SetRow(lessonLabel, 1);
            Grid.SetColumn(lessonLabel, 1);
            lessonLabel.SetBinding(Label.TextProperty, "LessonLabel");
            lessonLabel.Style = (Style)FindResource("LabelSmall");
            lessonLabel.Padding = new Thickness(10, 0, 0, 0);
            lessonLabel.FontSize = 12;
            lessonLabel.HorizontalOptions = LayoutOptions.Start;
            lessonLabel.VerticalOptions = LayoutOptions.Start;
            grid.Children.Add(lessonLabel);

            var dateLabel = new Label();
            Grid.SetRow(dateLabel, 2);
            Grid.SetColumn(dateLabel, 1);
            // Binding paths are case-sensitive, so "lDate" must match the bound property's name
            // exactly.
            dateLabel.SetBinding(Label.TextProperty, "lDate");
            dateLabel.VerticalOptions = LayoutOptions.Start;
            dateLabel.Padding = new Thickness(10, 0, 0, 0);
            dateLabel.Style = (Style)FindResource("LabelMicro");
            grid.Children.Add(dateLabel);

            stack.Children.Add(grid);
            frame.Content = stack;

            return new ViewCell { View = frame };
        }

        /// <summary>
        /// Looks in the page's own resources first so a page-level entry overrides the
        /// application-wide one. A key missing from both makes the application dictionary's indexer
        /// throw, so every key used here must exist in one of them.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
