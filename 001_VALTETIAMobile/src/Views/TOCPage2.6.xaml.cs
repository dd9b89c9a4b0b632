using VALTETIA.Mobile.Services;
using VALTETIA.Mobile.ViewModels;
using VALTETIA.SharedLibrary.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    public partial class TOCPage2 : ContentPage
    {
        /// <summary>
        /// Builds one list row: a framed four-row grid with a theme-coloured bar in column 0 and
        /// the bound texts in column 1. Each label binds by property name, so renaming a row model
        /// property silently leaves that label empty.
        /// </summary>
        private ViewCell CreateLessonCell()
        {
            var grid = new Grid
            {
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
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

            var accentBar = new BoxView { WidthRequest = 3d };
            Grid.SetColumn(accentBar, 0);
            // The bar spans rows 0 to 2 only, so it stops short of the date row.
            Grid.SetRowSpan(accentBar, 3);
            // First colour applies in the light theme, second in the dark theme; both keys must
            // resolve to a Color or the cast throws.
            accentBar.SetOnAppThemeColor(VisualElement.BackgroundColorProperty,
                (Color)FindResource("SystemTeal"),
                (Color)FindResource("SystemWhite"));
            grid.Children.Add(accentBar);

            var lessonLabel = new Label
            {
                Style = (Style)FindResource("LabelSmall"),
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
                Style = (Style)FindResource("LabelSmall"),
                FontSize = 13d,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(topicLabel, 1);
            Grid.SetColumn(topicLabel, 1);
            topicLabel.SetBinding(Label.TextProperty, "Topic");
            grid.Children.Add(topicLabel);

            var aimLabel = new Label
            {
                Style = (Style)FindResource("LabelSmall"),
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
                Style = (Style)FindResource("LabelMicro")
            };
            Grid.SetRow(dateLabel, 3);
            Grid.SetColumn(dateLabel, 1);
            // Binds to "lDate" exactly as written, including its lowercase first letter.
            dateLabel.SetBinding(Label.TextProperty, "lDate");
            grid.Children.Add(dateLabel);

            // The transparent border hides any border colour the shared style sets; bottom padding
            // 0 keeps the rows close together.
            var frame = new Frame
            {
                Padding = new Thickness(6d, 5d, 6d, 0d),
                Style = (Style)FindResource("BaseFrame"),
                BorderColor = Color.Transparent,
                Content = grid
            };

            return new ViewCell { View = frame };
        }

        /// <summary>
        /// Page resources take precedence over application resources. A key found in neither throws
        /// from the application dictionary indexer.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
